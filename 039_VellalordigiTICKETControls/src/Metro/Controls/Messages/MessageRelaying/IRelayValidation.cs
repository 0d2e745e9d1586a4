/*
 * Forwards validation events to a component. The Validating method gets CancelEventArgs, so the
 * target can set Cancel for the caller to inspect.
 */
#region Using Directives

using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {

  internal interface IRelayValidation : IMetroComponent, IRelayThemeChanged {

    #region Methods

    void OnRelayCausesValidationChanged(EventArgs e);

    void OnRelayValidated(EventArgs e);

    void OnRelayValidating(CancelEventArgs e);

    #endregion

  }

}
