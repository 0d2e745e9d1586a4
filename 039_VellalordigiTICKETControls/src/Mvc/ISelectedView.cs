/*
 * Lets a caller get or create the selected view for a view context as a control, with
 * SelectedViewChanged announcing when it changes.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc {

  public interface ISelectedView {

    #region Events

    event EventHandler<ValueChangedEventArgs<Control>> SelectedViewChanged;

    #endregion

    #region Methods

    bool TryGetOrCreateSelectedView(ViewContext context, out Control result);

    #endregion

  }

}
