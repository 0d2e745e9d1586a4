/*
 * Lets a controller supply shared toolbar items for a view context, returning them through an out
 * parameter alongside a success flag.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {
  public interface ICommonToolBarController : IController {
    bool TryGetOrCreateCommonToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result);
  }

}
