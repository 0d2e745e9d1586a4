/*
 * Runs as a form owned by Login, and the view's Args carry the user name at index 0 and the old
 * password at index 1. On Accepted it validates the new password, changes it on the server with
 * the device's application credentials, starts logging on again, and closes with OK without
 * waiting for that logon. A failure before the close leaves the form open, so the user can correct
 * the entry and try again.
 */
namespace Vellalor.digiTICKET.Modules.Security.Authenticator.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
    using Vellalor.digiTICKET.Data;
    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Modules.Security.Authenticator.Views;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Providers;

    /// <summary>
    /// Asked for when the server reports an expired password (args: user name, old password):
    /// takes a new password, changes it on the server and logs on again with it.
    /// </summary>
    public class ChangePassword : FormControllerBase<ChangePasswordView>
    {
        private readonly Login _Login;

        public ChangePassword([NotNull] Login login)
            : base(login)
        {
            _Login = login;
        }

        protected override bool TryCreateView(ViewContext context, out ChangePasswordView result)
        {
            // The requirements shown come from the same complexity rules that OnAccepted checks.
            result = new ChangePasswordView(context) { Caption = "Change Password", Requirements = _Login.PasswordComplexity.RequirementsDescription };
            result.Accepted += OnAccepted;
            return true;
        }

        protected override void DestroyView(ChangePasswordView value)
        {
            value.Accepted -= OnAccepted;
            base.DestroyView(value);
        }

        protected override bool TryCreateHeader(ViewContext context, out Control result)
        {
            result = null;
            return false;
        }

        protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            result = null;
            return false;
        }

        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            result = null;
            return false;
        }

        private void OnAccepted(object sender, EventArgs e)
        {
            var view = (ChangePasswordView)sender;
            try
            {
                // The match is checked before complexity, so a typo in the confirmation is
                // reported first; both checks throw into the handler below.
                if (view.NewPassword != view.ConfirmPassword)
                    throw new ValidationException("The new passwords do not match");
                if (!_Login.PasswordComplexity.MeetsRequirements(view.NewPassword))
                    throw new ValidationException(_Login.PasswordComplexity.RequirementsDescription);
                var userName = (string)view.Args[0];
                // The server call uses credentials for the current device, not the user's old
                // password.
                var credentials = new ApplicationCredentialsProvider().GetItem(null, (IDevice)_Login.Application.CurrentDevice);
                // The password is changed before authentication starts, so the new password is the
                // one the logon uses.
                DataAccess.Utilities.Authentication.ChangePassword(credentials, userName, (string)view.Args[1], view.NewPassword);
                // Authentication runs asynchronously and the form closes immediately; its outcome
                // arrives only in OnAuthenticateCallback.
                _Login.BeginAuthenticate(userName, view.NewPassword, OnAuthenticateCallback, null);
                Close(null, DialogResult.OK);
            }
            catch (Exception ex)
            {
                // Validation and server errors both end here, before Close, so the dialog stays
                // open.
                ExceptionHandler.Handle(ex);
            }
        }

        private void OnAuthenticateCallback(IAsyncResult ar)
        {
            Exception error;
            // EndAuthenticate reports failure through the out parameter instead of throwing, so
            // the error is passed on by hand.
            _Login.EndAuthenticate(ar, out error);
            if (error != null)
                ExceptionHandler.Handle(error);
        }
    }
}
