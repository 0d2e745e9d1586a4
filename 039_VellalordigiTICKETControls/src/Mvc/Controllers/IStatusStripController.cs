/*
 * Manages the visual tool items of a controller's status strip with the same set, fetch,
 * get-or-create and destroy operations as the header controller. StatusStripItemsChanged is typed
 * over the whole item sequence.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {

  public interface IStatusStripController : IController {

    #region Events

    event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> StatusStripItemsChanged;

    #endregion

    #region Methods

    bool TryDestroyStatusStripItems();

    void SetStatusStripItems(IEnumerable<IVisualToolItem> values);

    bool TryGetExistingStatusStripItems(out IEnumerable<IVisualToolItem> result);

    bool TryGetOrCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result);

    #endregion

  }
}
