/*
 * Gathers what a form's controller must provide: the typed form view, header, toolbar, status
 * strip and close approval.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {
  public interface IFormController : IVisualController<FormViewBase>, IVisualController, IHeaderController, IToolBarController, IStatusStripController, IController, ICloseApprover {
    /// <summary>
    /// Reports success as a bool, passing any exception through error and the typed result through
    /// result, so callers read both out parameters after the call.
    /// </summary>
    bool TryInvoke<TOut>(ViewContext context, object[] args, out Exception error, out TOut result);
  }
  
}
