/*
 * Runs a WinForms application shell as a controller. TryInvoke first attaches an
 * unhandled-exception handler. It then shows a splash dialog whose background step checks that no
 * matching process is already running, and if that succeeds it builds the main AppView and runs it
 * with Application.Run. The shell watches a collection of selected controllers and searches it
 * from its last entry backwards to pick the current visual, header and toolbar controllers,
 * pushing their view, header and toolbar items into the shell and moving its change subscriptions
 * as the collection changes. The first selected controller is an authenticator cloned from the
 * extensions, and when an authenticated session closes a fresh authenticator replaces it. A status
 * strip shows connection state from the shared network monitor, a busy label fed by the shared
 * busy handler, a web link, and a version button that opens support only while Ctrl and Alt are
 * held.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Mvc.App.Views;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Support.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Net;
using Vellalor.digiTICKET.Utilities.Threading;

#endregion

#region Using Directives

using System.Native;

#endregion

namespace Vellalor.digiTICKET.Controls.Mvc.App.Controllers
{
    /// <summary>
    /// Subclasses supply branding, links and the splash image through the abstract members; the
    /// base class owns startup, selection tracking and the status strip.
    /// </summary>
    public abstract class AppBase : 
        SelectableFormControllerBase<INestedController, AppView>, 
        IApp
    {
        #region Fields

        /// <summary>
        /// Shown in the busy label while the shared BusyHandler reports busy; UpdateBusyItem sets
        /// empty text otherwise.
        /// </summary>
        private const string BUSY_TEXT = "Please Wait...";
        private const string CONNECTED_TEXT = "Connected";
        private const string CONNECTION_STATUS_TOOL_TIP = "Connection Status";
        private const string DISCONNECTED_TEXT = "Not Connected";
        private const string ERROR_TEXT = "Server Error";
        private const string LIMITED_TEXT = "Limited Connection";
        private const string REFRESHING_TEXT = "Refreshing";
        /// <summary>
        /// Lazy-initialisation states for the selection fields. NONE means not yet looked up,
        /// SETTING means one caller has claimed the lookup through CompareExchange, and SET means
        /// the field holds a result that collection changes may update. Numerically the order is
        /// NONE, SETTING, SET, even though they are declared in a different order.
        /// </summary>
        private const int STATE_NONE = 0;
        private const int STATE_SET = 2;
        private const int STATE_SETTING = 1;
        /// <summary>
        /// Caption given to the main AppView in TryCreateView.
        /// </summary>
        private const string VIEW_CAPTION = "digiTICKET";
        /// <summary>
        /// Maps each state GetDisplayedConnectionState can return to the connection button's
        /// interaction status, image and tooltip. There is one entry for each of its five possible
        /// results, so the lookup in UpdateConnectionStatusItem finds a key for any input.
        /// </summary>
        private static readonly Dictionary<NetworkConnectionStates, Tuple<InteractionStatuses, object, string>> _ConnectionStateMessages = new Dictionary
            <NetworkConnectionStates, Tuple<InteractionStatuses, object, string>>
                                                                                                                     {
                                                                                                                         {
                                                                                                                             NetworkConnectionStates.Refreshing,
                                                                                                                             new Tuple
                                                                                                                                 <InteractionStatuses, object
                                                                                                                                 ,
                                                                                                                                 string>(
                                                                                                                                 InteractionStatuses.Highlight2, Images.UnknownConnected
                                                                                                                                 ,
                                                                                                                                 REFRESHING_TEXT)
                                                                                                                             },
                                                                                                                         {
                                                                                                                             NetworkConnectionStates
                                                                                                                             .Connected,
                                                                                                                             new Tuple
                                                                                                                                 <InteractionStatuses, object
                                                                                                                                 ,
                                                                                                                                 string>(
                                                                                                                                 InteractionStatuses.None, Images.Connected,
                                                                                                                                 "Connected")
                                                                                                                             },
                                                                                                                         {
                                                                                                                             NetworkConnectionStates
                                                                                                                             .LimitedConnection,
                                                                                                                             new Tuple
                                                                                                                                 <InteractionStatuses, object
                                                                                                                                 ,
                                                                                                                                 string>(
                                                                                                                                 InteractionStatuses.Error1,
                                                                                                                                 Images.NotConnected, "Limited Connection")
                                                                                                                             },
                                                                                                                         {
                                                                                                                             NetworkConnectionStates.Unknown,
                                                                                                                             new Tuple
                                                                                                                                 <InteractionStatuses, object
                                                                                                                                 ,
                                                                                                                                 string>(
                                                                                                                                 InteractionStatuses.Warning1,
                                                                                                                                 Images.UnknownConnected, "Limited Connection")
                                                                                                                             },
                                                                                                                         {
                                                                                                                             NetworkConnectionStates.Disconnected,
                                                                                                                             new Tuple
                                                                                                                                 <InteractionStatuses, object
                                                                                                                                 ,
                                                                                                                                 string>(
                                                                                                                                 InteractionStatuses.Error1,
                                                                                                                                 Images.NotConnected, "Not Connected")
                                                                                                                             }
                                                                                                                     };
        /// <summary>
        /// Command factories keyed by CommandType and looked up by the version and web-link items;
        /// Dispose takes it out and clears it.
        /// </summary>
        private SynchronizedCommandDictionary<CommandType> _Commands;
        /// <summary>
        /// Handler behind the busy label; TryCreateStatusStripItems assigns it through an out
        /// parameter and DestroyBusyItem unhooks it.
        /// </summary>
        private BusyHandler _BusyHandler;
        /// <summary>
        /// Status strip items that event handlers update; handlers read them into locals first and
        /// skip the update once teardown has set them to null.
        /// </summary>
        private IVisualToolItem _BusyItem;
        private IVisualToolItem _ConnectionStatusItem;
        private IExtensionCollection<IApp> _Extensions;
        /// <summary>
        /// Lazy-init state for _SelectedVisualController using the STATE_ constants; collection
        /// changes update that field only after this reaches STATE_SET.
        /// </summary>
        private int _InitialSelectedVisualControllerState;
        /// <summary>
        /// Kept so that the same monitor instance that was subscribed in
        /// CreateConnectionStatusVisualToolItem is the one unsubscribed in
        /// DestroyConnectionStatusItem.
        /// </summary>
        private INetworkMonitor _NetworkMonitor;
        /// <summary>
        /// Built on first access by EnsureSelectedControllers; its CollectionChanged event drives
        /// re-selection of the visual, header and toolbar controllers.
        /// </summary>
        private SelectedControllerCollection _SelectedControllers;
        private IVisualController _SelectedVisualController;
        /// <summary>
        /// Shared handler whose IsBusy is mirrored onto the view's IsBusy; this is a separate
        /// subscription from _BusyHandler, which feeds the status label.
        /// </summary>
        private BusyHandler _ViewBusyHandler;
        private IHeaderController _SelectedHeaderController;
        /// <summary>
        /// Lazy-init states for the header and toolbar controllers, with the same meaning as
        /// _InitialSelectedVisualControllerState.
        /// </summary>
        private int _SelectedHeaderControllerState;
        private IToolBarController _SelectedToolBarController;
        private int _SelectedToolBarControllerState;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        ///   Creates a new <see cref="AppBase" /> instance...
        /// 
        /// </summary>
        protected AppBase()
        {
            // Each command type gets a factory that produces a DelegateCommand bound to an
            // instance method; the dictionary is filled through a local and stored afterwards.
            var commands = new SynchronizedCommandDictionary<CommandType>();
            {
                commands.Add(CommandType.ShowSupport,
                             () => new DelegateCommand(OnShowSupport));
                commands.Add(CommandType.OpenAppWebLink,
                             () => new DelegateCommand(OpenAppUrl));
            }
            _Commands = commands;
        }

        /// <summary>
        /// Keys for _Commands; every value is registered in the constructor, and the
        /// Create*VisualToolItem methods look each one up by index.
        /// </summary>
        private enum CommandType
        {
            ShowSupport,
            OpenAppWebLink,
        }

        #endregion

        #region Events/Handlers

        /// <summary>
        ///   Fires when the selected view changes...
        /// 
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<Control>> SelectedViewChanged;

        /// <summary>
        ///   Fires when the theme has changed...
        /// 
        /// </summary>
        public event EventHandler ThemeChanged
        {
            // Handlers are attached to the process-wide MetroThemeManager.Default rather than to
            // this instance, so they stay attached until removed through this accessor.
            add { MetroThemeManager.Default.ThemeChanged += value; }
            remove { MetroThemeManager.Default.ThemeChanged -= value; }
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        /// Drawn centred on the maximised splash dialog in TryInitializeApplication.
        /// </summary>
        protected abstract Image SplashScreenImage { get; }

        public abstract Icon AppIcon { get; }

        public abstract string AppWebLinkText { get; }

        /// <summary>
        /// OpenAppUrl hands its AbsoluteUri to the shell.
        /// </summary>
        public abstract Uri AppWebLinkUri { get; }

        public abstract object CurrentDevice { get; }

        public abstract Image CustomerLogo { get; }

        public abstract string CustomerLogoFile { get; }

        public abstract string HelpFile { get; }

        public abstract Image Logo { get; }

        /// <summary>
        /// Reading through this getter rather than the field builds the collection and its change
        /// subscription on first use.
        /// </summary>
        private SelectedControllerCollection SelectedControllers
        {
            get
            {
                EnsureSelectedControllers();

                return _SelectedControllers;
            }
        }

        /// <summary>
        /// The first read runs the one-time lookup in EnsureSelectedVisualController; later reads
        /// return the field, which OnSelectedControllersCollectionChanged keeps current.
        /// </summary>
        private IVisualController SelectedVisualController
        {
            get
            {
                EnsureSelectedVisualController();

                return _SelectedVisualController;
            }
        }

        /// <summary>
        /// Same pattern as SelectedVisualController, except that the first lookup also subscribes
        /// to HeaderChanged; the toolbar property below subscribes to ToolBarItemsChanged the same
        /// way.
        /// </summary>
        private IHeaderController SelectedHeaderController
        {
            get
            {
                EnsureSelectedHeaderController();

                return _SelectedHeaderController;
            }
        }

        private IToolBarController SelectedToolBarController
        {
            get
            {
                EnsureSelectedToolBarController();

                return _SelectedToolBarController;
            }
        }

        public string Theme
        {
            get { return MetroThemeManager.Default.ThemeName; }
            set { MetroThemeManager.Default.ThemeName = value; }
        }
        public IEnumerable<string> Themes
        {
            // Yields the raw key of each theme the shared manager holds.
            get { return (from x in MetroThemeManager.Default.Themes select x.KeyRaw); }
        }
        public string VersionText
        {
            get
            {
                // In the live environment only the formatted version appears; elsewhere the
                // environment is appended in parentheses. For example, a formatted version of 2.1
                // in an environment named Test gives "v2.1 (Test)". Formatting uses the invariant
                // culture.
                string format = AppConfig.IsEnvironmentLive() ? "v{0}" : "v{0} ({1})";

                Version assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly()
                                                    .GetName()
                                                    .Version;

                return String.Format(CultureInfo.InvariantCulture,
                                     format,
                                     String.Format(ExtendedVersionFormatter.Default, "{0}", AppConfig.Version),

                                     AppConfig.Environment,
                                     assemblyVersion.Build,
                                     assemblyVersion.Revision);
            }
        }

        /// <summary>
        /// Asks the extension collection for a new IAuthenticator; throws InvalidOperationException
        /// when TryClone reports failure, and callers such as OnSessionClosed let that exception
        /// propagate.
        /// </summary>
        public IAuthenticator CreateAuthenticator()
        {
            IAuthenticator result;
            if (!Extensions.TryClone(out result))
                throw new InvalidOperationException("Unable to get authenticator");
            return result;
        }
        /// <summary>
        ///   Gets this object's extensions...
        /// 
        /// </summary>
        public IExtensionCollection<IApp> Extensions
        {
            get
            {
                EnsureExtensions();

                return _Extensions;
            }
        }

        /// <summary>
        ///   Invokes this object and returns its result...
        /// 
        /// </summary>
        /// <typeparam name="T">The result type.</typeparam>
        public override bool TryInvoke<T>(ViewContext context, Object[] args, out Exception error, out T result)
        {
            // Guard order matters: a disposing or disposed view reports ObjectDisposedException
            // before the creating/created checks, and the run proceeds only while no view exists
            // yet.
            error = null;
            result = default(T);
            if (IsViewDisposing || IsViewDisposed)
                error = new ObjectDisposedException("View");
            else if (IsViewCreating)
                error = new InvalidOperationException("View is currently being created");
            else if (IsViewCreated)
                error = new InvalidOperationException("View has already been created");
            else if (TryInitializeApplication(out error))
            {
                // Reached only when the splash ended with OK; any exception from creating the view
                // or from the message loop becomes the returned error instead of escaping.
                try
                {
                    AppView view;
                    if (TryGetOrCreateView(context, out view))
                    {
                        // Application.Run blocks until the main view closes; the using block then
                        // disposes the view after the loop exits.
                        using (view)
                        {
                            ApplyArgsToView(view, args);

                            Application.Run(view);
                        }
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }
            // Returns true only when no guard, initialisation step or run failure set error.
            return error == null;
        }

        public bool TryGetOrCreateSelectedView(ViewContext context, out Control result)
        {
            Control control;

            // Reading SelectedVisualController may trigger its first lookup; a null controller or
            // a failed creation yields a null result and false.
            result = SelectedVisualController != null && SelectedVisualController.TryGetOrCreateView(context, out control)
                         ? control
                         : null;

            return result != null;
        }

        /// <summary>
        /// begins an asynchronous process splash operation...
        /// </summary>
        /// <param name="callback">The completition callback.</param>
        /// <param name="state">The state.</param>
        /// <returns>The operation result.</returns>
        protected IAsyncResult BeginProcessSplash(AsyncCallback callback, Object state)
        {
            // Starts ProcessSpash through AsyncResult with the caller's callback and state; the
            // splash passes itself as the state so the callback can close it.
            return AsyncResult.Begin(callback, state, ProcessSpash);
        }

        /// <summary>
        /// Destroys this object by removing all event handlers...
        /// 
        /// </summary>
        protected override void DestroyView(AppView value)
        {
            // Exchange takes the handler out atomically, so between this method and Dispose it is
            // unsubscribed at most once.
            var viewBusyHandler = Interlocked.Exchange(ref _ViewBusyHandler, null);
            if (viewBusyHandler != null) viewBusyHandler.IsBusyChanged -= OnViewBusyHandlerIsBusyChanged;

            base.DestroyView(value);
        }

        protected DialogResult EndProcessSplash(IAsyncResult ar)
        {
            // Collects the DialogResult of ProcessSpash, passing DialogResult.Abort to
            // AsyncResult.End along with the operation.
            return AsyncResult.End(ar, DialogResult.Abort);
        }

        protected virtual void EnsureApplication()
        {
            // Startup check called from ProcessSpash, which turns a
            // MatchingProcessExecutingException into Abort; overrides that add checks stop startup
            // by throwing.
            ProcessHelper.EnsureProcessNotAlreadyRunning();
        }

        private void EnsureExtensions()
        {
            // EnsureNotDisposed runs on every access, but EnsureNotDisposing runs only when the
            // collection must be built. An existing collection therefore stays readable during
            // disposal, but no new one is built then; the other Ensure methods follow the same
            // pattern.
            EnsureNotDisposed();
            if (_Extensions == null)
            {
                EnsureNotDisposing();
                _Extensions = ExtensionManager.CreateExtensions<IApp>(this);
            }
        }

        private void EnsureSelectedControllers()
        {
            EnsureNotDisposed();
            if (_SelectedControllers == null)
            {
                EnsureNotDisposing();
                _SelectedControllers = new SelectedControllerCollection(this);
                // Subscribed at creation so collection changes reach
                // OnSelectedControllersCollectionChanged; Dispose removes this handler.
                _SelectedControllers.CollectionChanged += OnSelectedControllersCollectionChanged;
            }
        }

        private void EnsureSelectedVisualController()
        {
            EnsureNotDisposed();
            // CompareExchange lets only the first caller that finds STATE_NONE perform the lookup;
            // later calls return at once, including while the first caller is still at
            // STATE_SETTING.
            if (Interlocked.CompareExchange(ref _InitialSelectedVisualControllerState, STATE_SETTING, STATE_NONE) ==
                STATE_NONE)
            {
                EnsureNotDisposing();
                // Reverse makes the last entry win; for example, with entries A then B that both
                // implement IVisualController, B is chosen.
                _SelectedVisualController = SelectedControllers.Reverse()
                                                               .OfType<IVisualController>()
                                                               .FirstOrDefault();
                // STATE_SET is published before the view is updated, so collection changes from
                // here on keep the field current.
                Interlocked.Exchange(ref _InitialSelectedVisualControllerState, STATE_SET);

                AppView view;
                // If the main view already exists, the controller's view is pushed into it now;
                // otherwise TryCreateView sets it when the view is built.
                if (TryGetExistingView(out view) && _SelectedVisualController != null)
                {
                    Control control;
                    view.SelectedView = _SelectedVisualController.TryGetOrCreateView(ViewContext.Empty, out control)
                                            ? control
                                            : null;
                }
            }
        }

        /// <summary>
        /// Gets the initially selected controller...
        /// 
        /// </summary>
        /// <returns></returns>
        protected override INestedController GetInitiallySelectedController()
        {
            // The app starts at authentication: the first selected controller is a freshly cloned
            // authenticator.
            return CreateAuthenticator();
        }

        /// <summary>
        /// Called when the selected controller changes...
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">the new value.</param>
        protected override void OnSelectedControllerChanged(INestedController oldValue, INestedController newValue)
        {
            // Moves the Closed subscription from the outgoing session to the incoming one, so only
            // the current session can trigger the return to an authenticator in OnSessionClosed.
            var authenticatedSession = oldValue as IAuthenticatedSession;
            if (authenticatedSession != null)
                authenticatedSession.Closed -= OnSessionClosed;

            var newAuthenticatedSession = newValue as IAuthenticatedSession;
            if (newAuthenticatedSession != null)
                newAuthenticatedSession.Closed += OnSessionClosed;

            base.OnSelectedControllerChanged(oldValue, newValue);
        }

        /// <summary>
        /// Called when a selected controllers collection has changed...
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSelectedControllersCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Snapshot taken in reverse, so for each of the three controller kinds the last entry
            // in the collection is found first.
            var selectedControllers = _SelectedControllers.Reverse()
                                                          .ToArray();

            var selectedVisualControllerChanged = false;
            var selectedHeaderControllerChanged = false;
            var selectedToolBarControllerChanged = false;
            var previousSelectedVisualController = _SelectedVisualController;
            // CompareExchange with SET as both the value and the comparand never changes the
            // state; it acts as an atomic read. It skips kinds whose first lookup has not
            // completed, because that lookup will read the collection itself.
            if (Interlocked.CompareExchange(ref _InitialSelectedVisualControllerState, STATE_SET, STATE_SET) ==
                STATE_SET)
            {
                var newSelectedVisualController = selectedControllers.OfType<IVisualController>()
                                                                    .FirstOrDefault();
                if (!Equals(_SelectedVisualController, newSelectedVisualController))
                {
                    _SelectedVisualController = newSelectedVisualController;
                    selectedVisualControllerChanged = true;
                }
            }
            var previousSelectedHeaderController = _SelectedHeaderController;
            if (Interlocked.CompareExchange(ref _SelectedHeaderControllerState, STATE_SET, STATE_SET) == STATE_SET)
            {
                var newSelectedHeaderController = selectedControllers.OfType<IHeaderController>()
                                                                    .FirstOrDefault();
                if (!Equals(_SelectedHeaderController, newSelectedHeaderController))
                {
                    _SelectedHeaderController = newSelectedHeaderController;
                    selectedHeaderControllerChanged = true;
                }
            }
            var previousSelectedToolBarController = _SelectedToolBarController;
            if (Interlocked.CompareExchange(ref _SelectedToolBarControllerState, STATE_SET, STATE_SET) == STATE_SET)
            {
                var newSelectedToolBarController = selectedControllers.OfType<IToolBarController>()
                                                                     .FirstOrDefault();
                if (!Equals(_SelectedToolBarController, newSelectedToolBarController))
                {
                    _SelectedToolBarController = newSelectedToolBarController;
                    selectedToolBarControllerChanged = true;
                }
            }

            // Notifications are raised only after all three fields are updated, so a handler that
            // reads any selected controller already sees the new set.
            if (selectedVisualControllerChanged)
                OnSelectedVisualControllerChanged(previousSelectedVisualController, _SelectedVisualController);

            if (selectedHeaderControllerChanged)
                OnSelectedHeaderControllerChanged(previousSelectedHeaderController, _SelectedHeaderController);

            if (selectedToolBarControllerChanged)
                OnSelectedToolBarControllerChanged(previousSelectedToolBarController, _SelectedToolBarController);
        }

        protected virtual void OnSelectedViewChanged(ValueChangedEventArgs<Control> eventArgs)
        {
            // The delegate is copied first so a handler that unsubscribes between the null check
            // and the call cannot cause a null invocation.
            var handler = SelectedViewChanged;

            if (handler != null)
                handler(this, eventArgs);
        }

        protected virtual void OnSelectedVisualControllerChanged(
            IVisualController oldValue, IVisualController newValue)
        {
            AppView view;
            // Without an existing view there is nothing to update; TryCreateView picks up the
            // current controller when the view is built.
            if (TryGetExistingView(out view))
            {
                Control control;
                Control newSelectedView = newValue != null && newValue.TryGetOrCreateView(ViewContext.FromOwner(view), out control)
                                              ? control
                                              : null;
                view.SelectedView = newSelectedView;

                // The view is still updated during disposal, but SelectedViewChanged is not raised
                // once ControllerDisposeBegin is set.
                if (!IsControllerState(ControllerStates.ControllerDisposeBegin))
                    OnSelectedViewChanged(new ValueChangedEventArgs<Control>(newSelectedView));
            }
        }

        private void OnSessionClosed(object sender, EventArgs e)
        {
            // A session that closes while the app itself is closing leaves the selection alone;
            // otherwise a new authenticator replaces it, and OnSelectedControllerChanged then
            // drops the old Closed subscription.
            if (!IsClosing)
                SelectedController = CreateAuthenticator();
        }

        private void OnShowSupport()
        {
            AppView appView;
            // The support view is owned by the main view when one exists; otherwise an empty
            // context is used.
            var context = TryGetExistingView(out appView)
                              ? ViewContext.FromOwner(appView)
                              : ViewContext.Empty;

            ShowSupport(context);
        }

        private void OnSplashFormDisplayed(object sender, EventArgs e)
        {
            // The callback may run off the UI thread, so the DialogResult assignment is marshalled
            // through Invoke when needed. Assigning DialogResult to the modal splash closes it and
            // ends ShowDialog in TryInitializeApplication.
            AsyncCallback callback = ar =>
                                         {
                                             var splashView = ar.CastAsyncState<SplashView>();
                                             if (splashView.InvokeRequired)
                                                 splashView.Invoke(new Action(() => splashView.DialogResult = EndProcessSplash(ar)));
                                             else
                                                 splashView.DialogResult = EndProcessSplash(ar);
                                         };

            // sender is the splash view itself; it travels as the async state, and the callback
            // casts it back.
            BeginProcessSplash(callback, sender);
        }

        private void OnViewBusyHandlerIsBusyChanged(Object sender, EventArgs e)
        {
            AppView view;
            if (TryGetExistingView(out view))
            {
                // The sender is the BusyHandler whose state changed; its IsBusy is copied onto the
                // view only while the view exists.
                var busyHandler = (BusyHandler)sender;
                view.IsBusy = busyHandler.IsBusy;
            }
        }

        /// <summary>
        /// Processes the splash...
        /// </summary>
        /// <returns></returns>
        protected virtual DialogResult ProcessSpash()
        {
            // Maps startup to a dialog result. It gives OK when EnsureApplication succeeds. It
            // gives Abort when a matching process is already running, logged as fatal, or when any
            // other exception occurs, which is passed to ExceptionHandler as fatal.
            DialogResult result;
            try
            {
                EnsureApplication();
                result = DialogResult.OK;
            }
            catch (MatchingProcessExecutingException)
            {
                Log.Add("Closing Application - Process Already Running", LogMessageType.Fatal);
                result = DialogResult.Abort;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception, ErrorImportance.Fatal);
                result = DialogResult.Abort;
            }
            return result;
        }

        protected override bool TryCreateView(ViewContext context, out AppView result)
        {
            // Builds the main view, then fills in its selected view, status strip and busy wiring;
            // the method always returns true.
            result = new AppView(context)
                         {
                             Caption = VIEW_CAPTION,
                             Icon = AppIcon
                         };

            // Reading the property runs the one-time visual controller lookup if it has not yet
            // happened.
            var selectedVisualController = SelectedVisualController;
            Control selectedView;
            if (selectedVisualController != null && selectedVisualController.TryGetOrCreateView(ViewContext.FromOwner(result), out selectedView))
                result.SelectedView = selectedView;

            IEnumerable<IVisualToolItem> statusStripItems;
            // The status strip source is assigned only when the items were created.
            if (TryGetOrCreateStatusStripItems(context, out statusStripItems))
                result.StatusStripItemsSource = statusStripItems;

            //If there is no busy handler (there always should be, because this view WILL be created only once) create it...
            if (_ViewBusyHandler == null)
            {
                _ViewBusyHandler = BusyHandler.Default;
                _ViewBusyHandler.IsBusyChanged += OnViewBusyHandlerIsBusyChanged;
            }

            return true;
        }

        private bool TryInitializeApplication(out Exception error)
        {
            error = null;
            bool result;
            try
            {
                // The unhandled-exception handler is attached before the splash, so failures from
                // this point on reach OnUnhandledException.
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
                DebugX.WriteLine("Customer - {0} ({1}) {2}", AppConfig.CustomerName,
                                 AppConfig.Environment, String.Format(ExtendedVersionFormatter.Default, "{0}", AppConfig.Version));
                Log.AddNormal("Customer - {0} ({1}) {2}", AppConfig.CustomerName,
                              AppConfig.Environment, String.Format(ExtendedVersionFormatter.Default, "{0}", AppConfig.Version));
                Log.AddDebug("Memory Used({0})", Win32.GetVirtualMemoryUsed());
                // ShowDialog blocks until the callback from OnSplashFormDisplayed sets
                // DialogResult. Only OK counts as success; for example, Abort from an already
                // running process yields false with error left null.
                using (var splashView = new SplashView())
                {
                    splashView.WindowState = FormWindowState.Maximized;
                    splashView.BackgroundImageLayout = ImageLayout.Center;
                    splashView.BackgroundImage = SplashScreenImage;
                    splashView.FormDisplayed += OnSplashFormDisplayed;
                    result = splashView.ShowDialog() == DialogResult.OK;
                    // Removing the handler before disposal means the splash no longer holds a
                    // reference to this controller.
                    splashView.FormDisplayed -= OnSplashFormDisplayed;
                }
            }
            catch (Exception exception)
            {
                error = exception;
                result = false;
            }
            return result;
        }

        private static void OnUnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            // IsTerminating sets the importance: Fatal when the runtime is about to terminate,
            // High otherwise.
            ExceptionHandler.Handle((Exception)e.ExceptionObject, e.IsTerminating
                                                                      ? ErrorImportance.Fatal
                                                                      : ErrorImportance.High);
        }

        private IVisualToolItem CreateBusyVisualToolItem(ViewContext context, bool visible, out BusyHandler busyHandler)
        {
            // The label text is set from the current busy state before the handler is attached, so
            // it is correct even if no change event ever fires.
            var item = VisualToolItemFactory.CreateLabel(context, null, string.Empty, ContentAlignment.MiddleRight, true, visible);
            busyHandler = BusyHandler.Default;
            item.Statuses = InteractionStatuses.Highlight1;
            UpdateBusyItem(item, busyHandler.IsBusy);
            busyHandler.IsBusyChanged += OnIsBusyChanged;
            return item;
        }

        private IVisualToolItem CreateConnectionStatusVisualToolItem(ViewContext context, bool visible)
        {
            // The monitor is stored, the button shows the current state, and only then is the
            // change handler attached. Events that arrive before _ConnectionStatusItem is set are
            // skipped by OnConnectionStateChanged.
            var item = VisualToolItemFactory.CreateButton(context, null, string.Empty, CONNECTION_STATUS_TOOL_TIP, null, ContentAlignment.BottomCenter, visible);
            _NetworkMonitor = NetworkMonitor.Default;
            UpdateConnectionStatusItem(item, _NetworkMonitor.ConnectionState);
            _NetworkMonitor.ConnectionStateChanged += OnConnectionStateChanged;
            _ConnectionStatusItem = item;
            return item;
        }

        private IVisualToolItem CreateVersionVisualToolItem(ViewContext context, bool visible)
        {
            // Clicking the version text runs the ShowSupport command, which opens support only
            // while Ctrl and Alt are both held.
            return VisualToolItemFactory.CreateButton(context, null, VersionText, _Commands[CommandType.ShowSupport], ContentAlignment.BottomRight, visible);
        }

        private IVisualToolItem CreateWebAppLinkVisualToolItem(ViewContext context, bool visible)
        {
            var item = VisualToolItemFactory.CreateLinkLabel(context, null, AppWebLinkText, _Commands[CommandType.OpenAppWebLink], ContentAlignment.MiddleCenter, visible);
            item.Width = int.MaxValue;
            return item;
        }

        private void DestroyBusyItem()
        {
            // The item is cleared first so an event that arrives during teardown finds null and
            // skips; Exchange ensures the handler is removed only once.
            _BusyItem = null;
            var busyHandler = Interlocked.Exchange(ref _BusyHandler, null);
            if (busyHandler != null) busyHandler.IsBusyChanged -= OnIsBusyChanged;
        }

        private void DestroyConnectionStatusItem()
        {
            // Same teardown order as DestroyBusyItem, applied to the connection item and the
            // network monitor.
            _ConnectionStatusItem = null;
            var networkMonitor = Interlocked.Exchange(ref _NetworkMonitor, null);
            if (networkMonitor != null) networkMonitor.ConnectionStateChanged -= OnConnectionStateChanged;
        }

        protected override void DestroyStatusStripItems(IEnumerable<IVisualToolItem> values)
        {
            // This class's own items are detached from the shared monitor and busy handler before
            // the base class handles the collection.
            DestroyConnectionStatusItem();
            DestroyBusyItem();
            base.DestroyStatusStripItems(values);
        }

        private void OnConnectionStateChanged(object sender, ValueChangedEventArgs<NetworkConnectionStates> e)
        {
            // The item is read once into a local so a concurrent teardown that sets the field to
            // null cannot change it between the check and the update.
            var item = _ConnectionStatusItem;
            if (item != null)
                UpdateConnectionStatusItem(item, e.Value);
        }

        private void OnIsBusyChanged(object sender, EventArgs e)
        {
            // The sender is the BusyHandler that raised the change, the one stored in _BusyHandler
            // by TryCreateStatusStripItems.
            var busyHandler = (BusyHandler)sender;
            var item = _BusyItem;
            if (item != null)
                UpdateBusyItem(item, busyHandler.IsBusy);
        }

        private void OpenAppUrl()
        {
            try
            {
                // UseShellExecute hands the URI to the system's default handler; any failure, such
                // as a null AppWebLinkUri, goes to ExceptionHandler instead of leaving the
                // command.
                var startInfo = new ProcessStartInfo
                                    {
                                        UseShellExecute = true,
                                        FileName = AppWebLinkUri.AbsoluteUri
                                    };
                Process.Start(startInfo);
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        private void ShowSupport(ViewContext context)
        {
            // Both modifier bits must be set: the keys are masked with Control|Alt and compared to
            // the same value, so Ctrl alone gives Control, which does not match, and nothing
            // opens.
            if ((Control.ModifierKeys & (Keys.Control | Keys.Alt)) == (Keys.Control | Keys.Alt))
            {
                try
                {
                    // The support controller comes from the extension collection; any failure to
                    // find or show it goes to ExceptionHandler.
                    var supportController = Extensions.Find<SupportController>();
                    supportController.Show(context, new object[0]);
                }
                catch (Exception exception)
                {
                    ExceptionHandler.Handle(exception);
                }
            }
        }

        protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            // The list order is the order given to StatusStripItemsSource: connection, busy label,
            // web link, version. Building the list also stores the busy item in _BusyItem and its
            // handler in _BusyHandler.
            result = new List<IVisualToolItem>
                         {
                             CreateConnectionStatusVisualToolItem(context, true),
                             (_BusyItem = CreateBusyVisualToolItem(context, true, out _BusyHandler)),
                             CreateWebAppLinkVisualToolItem(context, true),
                             CreateVersionVisualToolItem(context, true)
                         };
            return result != null;
        }

        private static NetworkConnectionStates GetDisplayedConnectionState(NetworkConnectionStates statuses)
        {
            var result = NetworkConnectionStates.Disconnected;
            // Flags are checked in priority order Refreshing, Connected, LimitedConnection,
            // Unknown, and the first bit found wins; with none of them set the result is
            // Disconnected. For example, Connected|Refreshing shows Refreshing, and
            // Connected|LimitedConnection shows Connected.
            if ((statuses & NetworkConnectionStates.Refreshing) == NetworkConnectionStates.Refreshing)
                result = NetworkConnectionStates.Refreshing;
            else if ((statuses & NetworkConnectionStates.Connected) == NetworkConnectionStates.Connected)
                result = NetworkConnectionStates.Connected;
            else if ((statuses & NetworkConnectionStates.LimitedConnection) == NetworkConnectionStates.LimitedConnection)
                result = NetworkConnectionStates.LimitedConnection;
            else if ((statuses & NetworkConnectionStates.Unknown) == NetworkConnectionStates.Unknown)
                result = NetworkConnectionStates.Unknown;
            return result;
        }

        private static void UpdateBusyItem([NotNull] IVisualToolItem item, bool value)
        {
            if (item == null) throw new ArgumentNullException("item");

            // The label is blank when idle rather than hidden, so it keeps its place in the strip.
            item.Text = value ? BUSY_TEXT : string.Empty;
        }

        private static void UpdateConnectionStatusItem([NotNull] IVisualToolItem item, NetworkConnectionStates connectionState)
        {
            if (item == null) throw new ArgumentNullException("item");

            try
            {
                // Reducing the flags to one displayed state guarantees a dictionary key. Failures
                // while updating the item, including from message.Item2.ToString(), go to
                // ExceptionHandler instead of the code that raised the state change.
                var displayedState = GetDisplayedConnectionState(connectionState);
                var message = _ConnectionStateMessages[displayedState];
                DebugX.WriteLine(message.Item2.ToString());
                item.Statuses = message.Item1;
                item.Image = message.Item2;
                item.ToolTipText = message.Item3;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        protected override void DestroyHeader(object value)
        {
            // A null value is rejected first; after that only the HeaderChanged subscription on
            // the current header controller is removed.
            if (value == null) throw new ArgumentNullException("value");

            if (_SelectedHeaderController != null)
                _SelectedHeaderController.HeaderChanged -= OnHeaderChanged;
        }

        private void EnsureSelectedHeaderController()
        {
            EnsureNotDisposed();
            // Same claim-then-set protocol as the visual controller. Here a failure resets the
            // state to STATE_NONE without rethrowing, so the next access retries the lookup.
            if (Interlocked.CompareExchange(ref _SelectedHeaderControllerState, STATE_SETTING, STATE_NONE) == STATE_NONE)
            {
                try
                {
                    EnsureNotDisposing();
                    _SelectedHeaderController = SelectedControllers.Reverse()
                                                                   .OfType<IHeaderController>()
                                                                   .FirstOrDefault();
                    Interlocked.Exchange(ref _SelectedHeaderControllerState, STATE_SET);

                    // The first lookup also subscribes; TryCreateHeader later re-subscribes with a
                    // remove-then-add, so the handler stays attached only once.
                    if (_SelectedHeaderController != null)
                        _SelectedHeaderController.HeaderChanged += OnHeaderChanged;
                }
                catch
                {
                    Interlocked.Exchange(ref _SelectedHeaderControllerState, STATE_NONE);
                }
            }
        }

        private void OnHeaderChanged(object sender, ValueChangedEventArgs<Control> e)
        {
            // Forwards the header controller's new header control to the shell through SetHeader.
            SetHeader(e.Value);
        }

        protected void OnSelectedHeaderControllerChanged(IHeaderController oldValue, IHeaderController newValue)
        {
            // Moves the HeaderChanged subscription to the new controller and shows its header, or
            // clears the header when no header controller remains.
            if (oldValue != null)
                oldValue.HeaderChanged -= OnHeaderChanged;

            if (newValue != null)
            {
                Control header;
                SetHeader(newValue.TryGetOrCreateHeader(ViewContext.Empty, out header) ? header : null);
                newValue.HeaderChanged += OnHeaderChanged;
            }
            else
                SetHeader(null);
        }

        protected override bool TryCreateHeader(ViewContext context, out Control result)
        {
            result = null;
            // Removing before adding keeps a single OnHeaderChanged subscription even when
            // EnsureSelectedHeaderController has already added one.
            var selectedHeaderController = SelectedHeaderController;
            if (selectedHeaderController != null)
            {
                Control header;
                result = selectedHeaderController.TryGetOrCreateHeader(context, out header) ? header : null;
                selectedHeaderController.HeaderChanged -= OnHeaderChanged;
                selectedHeaderController.HeaderChanged += OnHeaderChanged;
            }
            return result != null;
        }

        protected override void DestroyToolBarItems(IEnumerable<IVisualToolItem> values)
        {
            // Mirrors DestroyHeader: rejects null, then removes only the ToolBarItemsChanged
            // subscription on the current toolbar controller.
            if (values == null) throw new ArgumentNullException("values");

            if (_SelectedToolBarController != null)
                _SelectedToolBarController.ToolBarItemsChanged -= OnToolbarItemsChanged;
        }

        private void EnsureSelectedToolBarController()
        {
            EnsureNotDisposed();
            // Same protocol as EnsureSelectedHeaderController: a failure resets the state to
            // STATE_NONE so the lookup is retried, and a successful lookup subscribes to
            // ToolBarItemsChanged.
            if (Interlocked.CompareExchange(ref _SelectedToolBarControllerState, STATE_SETTING, STATE_NONE) == STATE_NONE)
            {
                try
                {
                    EnsureNotDisposing();
                    _SelectedToolBarController = SelectedControllers.Reverse()
                                                                    .OfType<IToolBarController>()
                                                                    .FirstOrDefault();
                    Interlocked.Exchange(ref _SelectedToolBarControllerState, STATE_SET);

                    if (_SelectedToolBarController != null)
                        _SelectedToolBarController.ToolBarItemsChanged += OnToolbarItemsChanged;
                }
                catch
                {
                    Interlocked.Exchange(ref _SelectedToolBarControllerState, STATE_NONE);
                }
            }
        }

        protected void OnSelectedToolBarControllerChanged(IToolBarController oldValue, IToolBarController newValue)
        {
            // Moves the ToolBarItemsChanged subscription to the new controller and shows its
            // items, or clears the toolbar when no toolbar controller remains.
            if (oldValue != null)
                oldValue.ToolBarItemsChanged -= OnToolbarItemsChanged;

            if (newValue != null)
            {
                IEnumerable<IVisualToolItem> toolBarItems;
                SetToolBarItems(newValue.TryGetOrCreateToolBarItems(ViewContext.Empty, out toolBarItems) ? toolBarItems : null);
                newValue.ToolBarItemsChanged += OnToolbarItemsChanged;
            }
            else
                SetToolBarItems(null);
        }

        private void OnToolbarItemsChanged(object sender, ValueChangedEventArgs<IEnumerable<IVisualToolItem>> e)
        {
            // Forwards the toolbar controller's new item set to the shell through SetToolBarItems.
            SetToolBarItems(e.Value);
        }

        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            result = null;
            // The remove-then-add below keeps a single OnToolbarItemsChanged subscription, as in
            // TryCreateHeader.
            var selectedToolBarController = SelectedToolBarController;
            if (selectedToolBarController != null)
            {
                IEnumerable<IVisualToolItem> toolBarItems;
                result = selectedToolBarController.TryGetOrCreateToolBarItems(context, out toolBarItems) ? toolBarItems : null;
                selectedToolBarController.ToolBarItemsChanged -= OnToolbarItemsChanged;
                selectedToolBarController.ToolBarItemsChanged += OnToolbarItemsChanged;
            }
            return result != null;
        }

        /// <summary>
        ///   Disposes all resources acquired by this instance...
        /// 
        /// </summary>
        /// <param name="disposing">
        ///    <b>True</b> to dispose, <b>false</b> if finalizing...
        /// </param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Each field is taken out with Exchange, so a repeated Dispose finds null and
                // skips that step; the collection is disposed in finally even if unsubscribing
                // throws.
                var selectedControllers = Interlocked.Exchange(ref _SelectedControllers, null);
                try
                {
                    if (selectedControllers != null)
                    {
                        selectedControllers.CollectionChanged -= OnSelectedControllersCollectionChanged;
                    }
                }
                finally
                {
                    if (selectedControllers != null) ((IDisposable) selectedControllers).Dispose();
                }
                // After this, _Commands is null and its registrations are cleared.
                var commands = Interlocked.Exchange(ref _Commands, null);
                if (commands != null)
                {
                    commands.Clear();
                }
                // BusyHandler.Default outlives this object; a view not destroyed through
                // DestroyView left this handler on it.
                var viewBusyHandler = Interlocked.Exchange(ref _ViewBusyHandler, null);
                if (viewBusyHandler != null) viewBusyHandler.IsBusyChanged -= OnViewBusyHandlerIsBusyChanged;
                // The extensions are handed to ExtensionManager by reference for disposal.
                var extensions = Interlocked.Exchange(ref _Extensions, null);
                if (extensions != null)
                {
                    ExtensionManager.DisposeExtensions(ref extensions);
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
