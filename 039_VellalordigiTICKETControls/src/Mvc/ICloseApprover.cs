/*
 * Declares close approval. CanClose tells a caller whether closing is allowed, Close performs it,
 * and Closed lets listeners learn that it happened, so callers can check CanClose before calling
 * Close.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data;

namespace Vellalor.digiTICKET.Controls.Mvc {
  public interface ICloseApprover {

    #region Events

    event EventHandler Closed;

    #endregion

    #region Properties

    bool CanClose {
      get;
    }
    #endregion

    #region Methods

    void Close();

    #endregion

  }

}
