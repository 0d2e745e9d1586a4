/*
 * A login controller validates the user ID and password, then authenticates. It uses the server
 * when the network monitor reports a connection, and otherwise the officer record saved locally,
 * if configuration permits. The connected path logs in, resolves user-level credentials, allocates
 * a ticket book, reloads the officer with ticket books, and requires remaining ticket numbers. It
 * then saves the officer locally, which the disconnected path later reads back. A VersionException
 * on the connected path falls back to the disconnected path. The authenticated officer is turned
 * into a ModulesSession, and a password-expired error from asynchronous authentication starts a
 * change-password flow.
 */
namespace Vellalor.digiTICKET.Modules.Security.Authenticator.Controllers
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Vellalor.digiTICKET.Communications;
    using Vellalor.digiTICKET.Configuration;
    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
    using Vellalor.digiTICKET.Data;
    using Vellalor.digiTICKET.Data.Client;
    using static Vellalor.digiTICKET.Data.DataAccess.Utilities;
    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
    using Vellalor.digiTICKET.Modules.Security.Authenticator.Views;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Net;
    using Vellalor.digiTICKET.Utilities.Providers;
    using Vellalor.digiTICKET.Utilities.Versioning;

    public class Login : AuthenticatorBase<LoginView>
    {
        #region Constants

        private const string CANNOT_LOGON_DISCONNECTED_MESSAGE =
            "Unable to login in a disconnected state.  Please establish a connection and try again.";

        private const string MUST_CHECKOUT_TICKET_BOOKS_MESSAGE =
            "You are required to check out at least one ticket book to this device before logging in.";

        private const string NO_TICKET_BOOKS_MESSAGE =
            "You currently do not have ticket books assigned to this device.";

        private const string INVALID_USER_ID_PASSWORD_MESSAGE =
            "Invalid User ID or Password.  Please verify your login information and try again.";

        private const string LOGON_DISCONNECTED_MESSAGE =
            "You are logging into the application in a disconnected state. Court dates, ordinances, and available citation numbers may be incorrect.";

        private const string MUST_CONNECT_BEFORE_LOGON_DISCONNECTED_MESSAGE =
            "No internet connection detected.  Please verify your network status and try again.";

        #endregion

        #region Properties

        /// <summary>
        /// Configuration is read on every access, so a configuration change applies to the next
        /// login attempt.
        /// </summary>
        private static bool CanLogOnDisconnected
        {
            [DebuggerStepThrough]
            get { return Configuration.Current.ClientShared.Login.CanLogInDisconnected; }
        }

        #endregion

        #region Protected Properties

        protected IDevice CurrentDevice
        {
            [DebuggerStepThrough]
            get { return (IDevice) this.Application.CurrentDevice; }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Throws ValidationException for business-rule failures such as having no usable ticket
        /// books or being unable to log in disconnected. Returns the officer on success.
        /// </summary>
        private static IOfficer Authenticate([NotNull] IApplicationDeviceCredentials credentials, string userName,
                                             string password, bool connected)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }

            IOfficer result;
            try
            {
                if (connected)
                {
                    var user = Authentication.Login(credentials, userName, password);
                    // The server-returned user's id turns the device-only credentials into
                    // user-device credentials for every later server call.
                    var credentials2 =
                        (IApplicationUserDeviceCredentials)
                        new ApplicationCredentialsProvider().GetItem(user.UserId, credentials.Device);
                    // This first lookup includes no ticket books and only supplies the OfficerId
                    // that the allocation needs.
                    var officerId = ModulesSession.GetServerOfficer(credentials2, user, TicketBookInclusion.None).OfficerId;

                    // The allocation happens before the officer is fetched again with books, so a
                    // newly allocated book can appear in the result.
                    TicketBooks.AllocateTicketBook(credentials2, credentials2.Device.DeviceId, officerId);

                    if (Configuration.Current.ClientShared.TicketBooks.CanPromptCheckoutFromDevice)
                    {
                        result = ModulesSession.GetServerOfficer(credentials2, user, TicketBookInclusion.ForAnyDevice);

                        // A non-null result from the checkout is used as it is. Otherwise books
                        // are filtered to this device: with books on devices 7, 9 and none while
                        // the current device is 7, only the device-7 book is kept.
                        var verificationResult = ModulesSession.CheckoutEmptyTicketBooks(credentials2, result);
                        if (verificationResult != null)
                        {
                            result = verificationResult;
                        }
                        else
                        {
                            result.TicketBooks.RemoveAll(x => x.DeviceId != credentials.Device.DeviceId || !x.DeviceId.HasValue);
                        }
                    }
                    else
                    {
                        result = ModulesSession.GetServerOfficer(credentials2, user, TicketBookInclusion.ForThisDevice);
                    }

                    // Having books is not enough. At least one book must still have ticket numbers
                    // remaining, or login fails even when connected.
                    if (result.TicketBooks.Any(x => x.TicketNumbersRemaining > 0) == false)
                    {
                        throw new ValidationException(NO_TICKET_BOOKS_MESSAGE);
                    }

                    // Only the concrete Officer type can carry the password that is saved locally.
                    // Any other IOfficer implementation makes the login fail.
                    var officer = result as Officer;
                    if (officer != null)
                    {
                        officer.PlainTextPassword = password;
                    }
                    else
                    {
                        throw new InvalidCastException();
                    }

                    LocalDataAccess.Save(result.AsEnumerable());
                }
                else if (Login.CanLogOnDisconnected)
                {
                    result = Login.GetLocalOfficer(userName, password);
                }
                else
                {
                    throw new ValidationException(CANNOT_LOGON_DISCONNECTED_MESSAGE);
                }
            }
            catch (VersionException)
            {
                // A VersionException raised while connected is retried once through the
                // disconnected path, which is still subject to CanLogOnDisconnected. Raised during
                // a disconnected attempt, it propagates.
                if (connected == false)
                {
                    throw;
                }

                result = Authenticate(credentials, userName, password, false);
            }
            return result;
        }

        private static IOfficer GetLocalOfficer(string userName, string password)
        {
            // The query is by example, matching an active officer with this user name.
            // SingleOrDefault yields null when no record matches, so a user who never logged in
            // while connected is told to connect first.
            IOfficer officer = new Officer { UserName = userName, Active = true };

            var queryResult = LocalDataAccess.Select(officer.AsEnumerable()).SingleOrDefault();
            if (queryResult == null)
            {
                throw new ValidationException(MUST_CONNECT_BEFORE_LOGON_DISCONNECTED_MESSAGE);
            }

            // The comparison is ordinal and case-sensitive.
            if (queryResult.PlainTextPassword != password)
            {
                throw new ValidationException(INVALID_USER_ID_PASSWORD_MESSAGE);
            }

            // Mirrors the connected path's rule that some book must have ticket numbers left.
            if (queryResult.TicketBooks.Any(x => x.TicketNumbersRemaining > 0) == false)
            {
                throw new ValidationException(MUST_CHECKOUT_TICKET_BOOKS_MESSAGE);
            }

            return queryResult;
        }

        #endregion

        #region Private Methods

        private void AuthenticateInvoke()
        {
            LoginView value;
            if (TryGetExistingView(out value) == false)
            {
                throw new InvalidOperationException("View does not exist");
            }

            this.BeginAuthenticate(value.UserName, value.Password, OnAuthenticateCallback, null);
        }

        /// <summary>
        /// Only a password-expired error is handled here, by starting a password change with the
        /// same user name and password. Other errors are rethrown into the catch and passed to
        /// ExceptionHandler, since the callback has no caller to receive them.
        /// </summary>
        private void OnAuthenticateCallback(IAsyncResult ar)
        {
            try
            {
                Exception error;
                this.EndAuthenticate(ar, out error);
                if (error != null)
                {
                    if (IsPasswordExpiredError(error) == false)
                    {
                        throw error;
                    }

                    LoginView value;
                    if (TryGetExistingView(out value) == false)
                    {
                        throw new InvalidOperationException("View does not exist");
                    }

                    this.BeginChangePassword(value.UserName, value.Password, this.OnChangePasswordCallback, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        private void OnChangePasswordCallback(IAsyncResult ar)
        {
            Exception error;

            this.EndChangePassword(ar, out error);
            // A cancelled password change, presumably dismissed by the user, is not reported.
            if (error != null && error is OperationCanceledException == false)
            {
                ExceptionHandler.Handle(error);
            }
        }

        #endregion

        #region Protected Methods

        protected override object Authenticate(string userName, string password)
        {
            // The emptiness checks run in order, so when both values are empty only the combined
            // message is shown.
            if (string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(password))
            {
                throw new ValidationException("Both User ID and password must have values");
            }

            if (string.IsNullOrEmpty(userName))
            {
                throw new ValidationException("User ID must have a value");
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ValidationException("Password must have a value");
            }

            // These are device-only credentials with a null user id, because the user is not known
            // until the server login succeeds.
            var credentials =
                (IApplicationDeviceCredentials) new ApplicationCredentialsProvider().GetItem(null, this.CurrentDevice);

            var result = Authenticate(credentials, userName, password, NetworkMonitor.Default.IsConnected());
            if (result == null)
            {
                throw new InvalidOperationException("Login error");
            }

            // Connectivity is checked again here, so the warning reflects the state after
            // authentication rather than the path that was actually taken.
            if (NetworkMonitor.Default.IsConnected() == false)
            {
                MessageHandler.ShowWarning(LOGON_DISCONNECTED_MESSAGE, "Disconnected Login");
            }

            return result;
        }

        protected override IApplicationUserDeviceCredentials GetUserCredentials(object user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            var value = user as IUser;

            if (value == null)
            {
                throw new ArgumentException(string.Format("Value is not of type {0}", typeof (IUser).Name), "user");
            }

            return (IApplicationUserDeviceCredentials)
                   new ApplicationCredentialsProvider().GetItem(value.UserId, (IDevice) this.Application.CurrentDevice);
        }

        /// <summary>
        /// BeginEnsure and EndEnsure run back to back, so the session is ensured synchronously. On
        /// any failure the error is handled at Normal importance, the session is disposed, and null
        /// is returned. The previous user names and the login log entry are updated only on
        /// success.
        /// </summary>
        protected override IAuthenticatedSession CreateAuthenticatedController(IApplicationUserDeviceCredentials credentials, object user)
        {
            var officer = (IOfficer) user;
            ModulesSession result = new ModulesSession(this.Application, credentials, officer);
            try
            {
                Exception exception;
                var async = result.BeginEnsure(credentials, null, null);
                result.EndEnsure(async, out exception);
                if (exception != null)
                {
                    throw exception;
                }

                UpdatePreviousUserNames(officer.UserName);

                Log.AddNormal("Logged in: {0}", officer.UserName);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, ErrorImportance.Normal);
                result.Dispose();
                result = null;
            }

            return result;
        }

        #endregion

        #region AuthenticatorBase<LoginView> Overrides

        /// <summary>
        /// Applies the same validation as Authenticate but reports failures through error instead
        /// of throwing. The ChangePassword controller is owned by the existing login view when
        /// there is one, and it is disposed after the single invocation.
        /// </summary>
        protected override bool TryChangePassword(string userName, string password, out Exception error, out object user)
        {
            bool result = false;
            error = null;
            user = null;

            if (string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(password))
            {
                error = new ValidationException("Both User ID and password must have values");
            }
            else if (string.IsNullOrEmpty(userName))
            {
                error = new ValidationException("User ID must have a value");
            }
            else if (string.IsNullOrEmpty(password))
            {
                error = new ValidationException("Password must have a value");
            }
            else
            {
                LoginView existingView;
                var invokeContext = this.TryGetExistingView(out existingView)
                                        ? ViewContext.FromOwner(existingView)
                                        : ViewContext.Empty;
                using (var c = new ChangePassword(this))
                {
                    result = c.TryInvoke(invokeContext, new object[] {userName, password}, out error, out user);
                }
            }
            return result;
        }

        /// <summary>
        /// The login screen shows no header.
        /// </summary>
        protected override bool TryCreateHeader(ViewContext context, out System.Windows.Forms.Control result)
        {
            result = null;
            return false;
        }

        /// <summary>
        /// The login screen shows no toolbar items.
        /// </summary>
        protected override bool TryCreateToolBarItems(ViewContext context, out System.Collections.Generic.IEnumerable<Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem> result)
        {
            result = null;
            return false;
        }

        /// <summary>
        /// Always succeeds, branding the view with the application logo and with the customer
        /// department and logo from configuration.
        /// </summary>
        protected override bool TryCreateView(ViewContext context, out LoginView result)
        {
            result = new LoginView(context)
                     {
                         ApplicationLogo = this.Application.Logo,
                         CustomerName = Configuration.Current.Customer.Department,
                         CustomerLogo = this.Application.CustomerLogo
                     };

            return true;
        }

        #endregion
    }
}
