/*
 * Manages a controller's header control. A caller can set it directly, fetch the existing one, get
 * or create one for a view context, or destroy it, and HeaderChanged carries each change.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {

  public interface IHeaderController : IController {
    
    #region Events

    event EventHandler<ValueChangedEventArgs<Control>> HeaderChanged;

    #endregion

    #region Methods

    void SetHeader(Control value);

    bool TryDestroyHeader();

    bool TryGetExistingHeader(out Control result);

    bool TryGetOrCreateHeader(ViewContext context, out Control result);

    #endregion

  }

}
