/*
 * Drives a log-on view. It mirrors the user name and password between the view and its own fields,
 * and it runs authentication asynchronously when the view's log-on command fires. On success it
 * creates an authenticated controller on the UI thread and makes it the application's selected
 * controller. When authentication fails with the password-expired message, it starts a password
 * change with the same values, and a successful change ends the same way. Previous user names are
 * read lazily from local settings, and the first one seeds the initial user name. Subclasses
 * supply authentication, password change, credential lookup and the authenticated controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Views;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Threading;

using ArgumentNullException=System.ArgumentNullException;

namespace Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers
{
    public abstract class AuthenticatorBase<TView> : HeaderVisualController<TView>, IAuthenticator, INestedController, System.ServiceModel.IExtension<IApp>
        where TView : System.Windows.Forms.Control, IAuthenticatorView
    {
        private enum CommandType { Authenticate }

        /// <summary>
        /// Local-settings key holding a comma-separated list of recent user names, most recent
        /// first, as written by UpdatePreviousUserNames.
        /// </summary>
        private const string LAST_LOGONS_KEY = "LastLogins";

        private SynchronizedCommandDictionary<CommandType> _Commands;
        private string _Password;
        private string[] _PreviousUserNames;
        /// <summary>
        /// Nonzero while SetPassword writes into the view, so OnPasswordChanged ignores the event
        /// that write raises. It is read and changed only through Interlocked.
        /// </summary>
        private int _SuppressPasswordViewValueChanged;
        /// <summary>
        /// Same role as the password counter, for writes made by SetUserName.
        /// </summary>
        private int _SuppressUserNameViewValueChanged;
        private string _UserName;
        /// <summary>
        /// Once true, the user name is never reseeded from previous names, even if it was
        /// explicitly set to null or empty.
        /// </summary>
        private bool _UserNameInitialized;
        private System.IDisposable _Handler;

        protected AuthenticatorBase()
        {
            // The view receives this command in OnViewCreated. Invoking it starts authentication
            // with the current UserName and Password.
            _Commands = new SynchronizedCommandDictionary<CommandType>
            {
                { CommandType.Authenticate, () => new DelegateCommand(AuthenticateInvoke) },
            };
        }

        protected abstract object Authenticate(string userName, string password);
        protected abstract IAuthenticatedSession CreateAuthenticatedController(IApplicationUserDeviceCredentials credentials, object user);
        protected abstract IApplicationUserDeviceCredentials GetUserCredentials([NotNull]object user);
        protected abstract bool TryChangePassword(string userName, string password, out Exception error, out object user);
        /// <summary>
        /// Gets the application to which the authentication controller belongs.
        /// </summary>
        public IApp Application
        {
            get { return (IApp)Owner; }
        }

        /// <summary>
        /// Provides password requirements to an authentication view.
        /// </summary>
        public PasswordComplexity PasswordComplexity
        {
            // A new instance is built on every read, so it reflects the configuration current at
            // that moment.
            get { return new PasswordComplexity(Configuration.Current.Customer.Security.Password.ComplexityExpression, Configuration.Current.Customer.Security.Password.ComplexityExpressionMessage); }
        }
        protected string Password
        {
            get { return _Password; }
            // Code assignments count as external, so a changed value is also pushed into an
            // existing view.
            set { SetPassword(value, true); }
        }
        protected string[] PreviousUserNames
        {
            get
            {
                EnsurePreviousUserNames();
                return _PreviousUserNames;
            }
        }
        protected string UserName
        {
            get
            {
                EnsureUserName();

                return _UserName;
            }
            set { SetUserName(value, true); }
        }

        public System.IAsyncResult BeginAuthenticate(string userName, string password, AsyncCallback callback, object state)
        {
            // Kept until EndAuthenticate disposes it; a second call before then overwrites the
            // handle without disposing it.
            _Handler = BusyHandler.Default.CreateHandler("AuthenticationHandler");

            // Authenticate receives the two strings. Its return value is the user object that End
            // reads back.
            return AsyncResult.Begin(callback, state, new Func<string, string, object>(Authenticate), new object[] { userName, password });
        }

        public System.IAsyncResult BeginChangePassword(string userName, string password, AsyncCallback callback, object state)
        {
            // The out error and out user of TryChangePassword become the async error and result
            // that EndChangePassword receives.
            return AsyncResult.Begin<string, string, object>(callback, state, new TryGetValueOrErrorDelegate<string, string, object>(TryChangePassword), userName, password);
        }


        public void EndAuthenticate(System.IAsyncResult ar, out Exception error)
        {
            End(ar, out error);

            // Disposed before the error is handled, so the busy state ends even when log-on
            // fails, whichever callback ends the authentication.
            if (_Handler != null)
                _Handler.Dispose();
        }

        public void EndChangePassword(System.IAsyncResult ar, out Exception error)
        {
            End(ar, out error);
        }

        void System.ServiceModel.IExtension<IApp>.Attach(IApp owner)
        {
            // The explicit interface members forward to the virtual Attach and Detach, so
            // subclasses can extend both.
            Attach(owner);
        }

        void System.ServiceModel.IExtension<IApp>.Detach(IApp owner)
        {
            Detach(owner);
        }

        /// <summary>
        /// Configures the authentication controller instance for its use in the supplied
        /// application controller.
        /// </summary>
        protected virtual void Attach(IApp owner)
        {
            SetParent(owner);
        }

        private void AuthenticateInvoke()
        {
            // Reading UserName seeds it from the previous names if it was never set, so log-on
            // works before the user types anything.
            BeginAuthenticate(UserName, Password, OnAuthenticateCallback, null);
        }

        protected virtual void AuthenticatorViewDestroy(TView value)
        {
            if (value != null)
            {
                // Handlers are removed before the base destroys the view, so a destroyed view no
                // longer drives this controller.
                value.UserNameChanged -= OnUserNameChanged;
                value.PasswordChanged -= OnPasswordChanged;
            }

            base.DestroyView(value);
        }

        /// <summary>
        /// Sealed so subclasses override AuthenticatorViewDestroy instead and cannot skip the event
        /// unsubscription.
        /// </summary>
        protected sealed override void DestroyView(TView value)
        {
            AuthenticatorViewDestroy(value);
        }
        
        /// <summary>
        /// Resets all state originally set in <see cref="Attach"/>.
        /// </summary>
        protected virtual void Detach(IApp owner)
        {
            SetParent(null);
        }

        private void End(System.IAsyncResult ar, out Exception error)
        {
            object user = AsyncResult.End<object>(ar, out error);
            // Only a non-null user with no error counts as success. In every other case nothing is
            // selected, and any error goes back to the caller through the out parameter.
            if (user != null && error == null)
            {
                var credentials = GetUserCredentials(user);

                // Selecting a controller touches UI state, so a call that completes on another
                // thread is marshalled to the UI thread.
                if (UiThread.InvokeRequired)
                    UiThread.Invoke<IApplicationUserDeviceCredentials, object>(OnUserAuthenticatedUiThread, credentials, user);
                else
                    OnUserAuthenticatedUiThread(credentials, user);
            }
        }

        private void EnsurePreviousUserNames()
        {
            if (_PreviousUserNames == null)
            {
                var names = LocalSettings.Default[LAST_LOGONS_KEY];
                // For example, a stored value of "USER1,USER2" yields two entries. A missing or
                // empty value yields an empty array rather than null.
                _PreviousUserNames = !string.IsNullOrEmpty(names) ? names.Split(',') : new string[0];
            }
        }

        private void EnsureUserName()
        {
            if (!_UserNameInitialized)
            {
                // With no previous names the user name becomes empty, not null.
                _UserName = PreviousUserNames.FirstOrDefault() ?? string.Empty;

                _UserNameInitialized = true;
            }
        }

        private void OnAuthenticateCallback(System.IAsyncResult ar)
        {
            try
            {
                Exception error;
                EndAuthenticate(ar, out error);

                if (error != null)
                {
                    // Any other error is rethrown into the catch below and handled there. An
                    // expired password instead starts a password change with the same user name
                    // and password.
                    if (!IsPasswordExpiredError(error))
                        throw error;
                    BeginChangePassword(UserName, Password, OnChangePasswordCallback, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        private void OnChangePasswordCallback(System.IAsyncResult ar)
        {
            Exception error;
            EndChangePassword(ar, out error);

            // A cancelled password change is ignored; any other failure is handled.
            if (error != null && !(error is OperationCanceledException))
                ExceptionHandler.Handle(error);
        }

        private void OnPasswordChanged(object sender, EventArgs e)
        {
            TView view = (TView)sender;

            // Assigning through the property counts as external, so a changed value is written
            // back into the view with the suppression counter raised. Any PasswordChanged event
            // raised by that write is therefore ignored.
            Password = view.Password;

            var isSuppressed = Interlocked.CompareExchange(ref _SuppressPasswordViewValueChanged, 0, 0) != 0;
            if (!isSuppressed)
                SetPassword(view.Password, false);
        }

        private void OnUserAuthenticatedUiThread(IApplicationUserDeviceCredentials credentials, object user)
        {
            ((ISelectableController)Application).SelectedController = CreateAuthenticatedController(credentials, user);
        }

        private void OnUserNameChanged(object sender, EventArgs e)
        {
            TView view = (TView)sender;

            int isSuppressed = Interlocked.CompareExchange(ref _SuppressUserNameViewValueChanged, 0, 0);
            if (isSuppressed == 0)
                SetUserName(view.UserName, false);
        }

        protected override void OnViewCreated(TView value)
        {
            // State is pushed into the view before the handlers are attached, so these initial
            // assignments do not call back into the setters.
            value.LogOnCommand = _Commands[CommandType.Authenticate];
            value.PreviousUserNames = PreviousUserNames;
            value.UserName = UserName;
            value.Password = Password;

            value.UserNameChanged += OnUserNameChanged;
            value.PasswordChanged += OnPasswordChanged;
            base.OnViewCreated(value);
        }

        private void SetPassword(string value, bool isExternal)
        {
            // An unchanged value is neither stored nor pushed to the view.
            if (_Password != value)
            {
                _Password = value;

                // A change that came from the view is not written back to it, so it does not echo.
                if (isExternal && TryGetExistingView(out var view))
                {
                    // The counter is raised before the write and lowered in finally, so an
                    // exception from the view cannot leave its events suppressed.
                    Interlocked.Increment(ref _SuppressPasswordViewValueChanged);
                    try
                    {
                        view.Password = value;
                    }
                    finally
                    {
                        Interlocked.Decrement(ref _SuppressPasswordViewValueChanged);
                    }
                }
            }
        }

        private void SetUserName(string value, bool isExternal)
        {
            if (_UserName != value)
            {
                _UserName = value;

                if (isExternal && TryGetExistingView(out var view))
                {
                    Interlocked.Increment(ref _SuppressUserNameViewValueChanged);
                    try
                    {
                        view.UserName = value;
                    }
                    finally
                    {
                        Interlocked.Decrement(ref _SuppressUserNameViewValueChanged);
                    }
                }
            }
            // The flag is set even when the value is unchanged, so the lazy default from previous
            // names never overrides an explicit assignment.
            _UserNameInitialized = true;
        }

        protected void UpdatePreviousUserNames([NotNull]string userName)
        {
            if (userName == null)
                throw new ArgumentNullException("userName");

            if (userName == string.Empty)
                throw new ArgumentEmptyException("userName");

            try
            {
                List<string> names = PreviousUserNames.ToList();

                // The lookup ignores case. Index 0 means the name is already the most recent, so
                // nothing is saved.
                var nameIndex = names.IndexOf(userName, StringComparer.OrdinalIgnoreCase);
                if (nameIndex != 0)
                {
                    if (nameIndex != -1)
                        names.RemoveAt(nameIndex);

                    // Names are stored upper-case and the list is capped at five. For example,
                    // with "A,B,C" stored and user "c", index 2 is removed and "C" is inserted
                    // first, giving "C,A,B".
                    names.Insert(0, userName.ToUpperInvariant());

                    while (names.Count > 5)
                    {
                        names.RemoveAt(names.Count - 1);
                    }

                    LocalSettings.Default[LAST_LOGONS_KEY] = string.Join(",", names.ToArray());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Exchange takes the dictionary exactly once, so a repeated Dispose finds null and
                // does not clear anything again.
                var commands = Interlocked.Exchange(ref _Commands, null);
                if (commands != null)
                    commands.Clear();
            }

            base.Dispose(disposing);
        }

        protected static bool IsPasswordExpiredError(Exception error)
        {
            if (error == null)
                throw new ArgumentNullException("error");

            // Detection relies on an exact, case-sensitive match with this message text.
            return error.Message == "Password has expired";
        }
    }
}
