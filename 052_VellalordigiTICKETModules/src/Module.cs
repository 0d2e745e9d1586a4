/*
 * Provides the abstract base for a data-entry module over a record of type T. It builds tabbed
 * pages of input elements from a per-user setting, runs the Load, New or Edit, Finish, Pause,
 * Cancel and Hide lifecycle, and routes scanner and GPS results into hooks the derived class
 * implements. Load must come first: it lays out the pages and subscribes to the main form's
 * closing and the shared scanner's completion, and Unload removes those subscriptions and clears
 * the cache. New and Edit reset module state and pages before calling their hooks, then make the
 * data-entry control current. A call that arrives while the same operation is already running is
 * dropped rather than queued.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Hardware.Configurer.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.MenuedControl;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Configuration;
using Vellalor.digiTICKET.Decoding.Configuration.Printer;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Utils;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Caching;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules
{
    /// <summary>
    /// Core module that is the base of all implementable modules
    /// </summary>
    /// <typeparam name="T">Type of data framework object that this module implements.</typeparam>
    public abstract class Module<T> : Disposable, IModuleInternal<T> where T : IDataFramework
    {
        #region Private fields

        /// <summary>
        /// Keys into ModuleCache for the three lazily computed values. Unload clears the cache, so
        /// each value is computed again after the next Load.
        /// </summary>
        private const string ALL_INPUT_ELEMENTS = "AllInputElements";
        private const string CONFIG_SETTINGS = "ConfigSettings";
        private const string CURRENT_LOCK_STATE = "CurrentLockState";

        /// <summary>
        /// Changed only through the CurrentControl setter, so the changing and changed hooks run
        /// around every switch.
        /// </summary>
        private MenuedUserControlBase _CurrentControl;
        /// <summary>
        /// Null until LoadInputElements runs and set back to null by UnloadInputElements, so
        /// CurrentPage, GetPage, Reset and the validation helpers need the module to be loaded.
        /// </summary>
        private IList<Page> _Pages;
        private CultureInfo _OutputLocale;
        private T _ImplementedObject;

        /// <summary>
        /// Static fields of a generic class, so all instances of the same closed Module&lt;T&gt;
        /// share them, and each distinct T gets its own copy.
        /// </summary>
        private static ILocationProvider _LocationProvider;
        private static ScannerManager _ScannerManager;

        /// <summary>
        /// Reentrancy guards, one per public operation. While a flag is set, a nested call to that
        /// operation returns without doing anything.
        /// </summary>
        private volatile bool _IsUnloading;
        private volatile bool _IsShowing;
        private volatile bool _IsHiding;
        private volatile bool _InNew;
        private volatile bool _IsFinishing;
        private volatile bool _IsLoading;
        private volatile bool _InEdit;
        private volatile bool _InPause;

        #endregion

        #region Protected fields

        /// <summary>
        /// Keys are compared ignoring case under the current culture. The cache holds the flattened
        /// input elements, the config settings and the current lock state.
        /// </summary>
        protected readonly LazyValueCache<string> ModuleCache = new LazyValueCache<string>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Set by Print only after the printer call returns, and cleared by ResetModuleState, so it
        /// reports whether the current record printed since the last New or Edit.
        /// </summary>
        protected bool HasPrinted { get; set; }

        #endregion

        #region Protected properties

        /// <summary>
        /// Gets current module locale
        /// </summary>
        protected CultureInfo OutputLocale { get { return _OutputLocale; } set { _OutputLocale = value; } }

        /// <summary>
        /// Gets value containing all input elements used by the module
        /// </summary>
        protected IEnumerable<InputElement> AllInputElements
        {
            get
            {
                // The first read flattens Pages and caches the result until Unload, so the pages
                // must already be loaded.
                return ModuleCache.GetValue(ALL_INPUT_ELEMENTS, GetAllInputElements);
            }
        }

        protected IList<Page> Pages { get { return _Pages; } private set { _Pages = value; } }

        /// <summary>
        /// The page index is the tab control's selected index, so page navigation and tab selection
        /// are the same state.
        /// </summary>
        protected int CurrentPageIndex { get { return TabControl.SelectedIndex; } set { TabControl.SelectedIndex = value; } }

        /// <summary>
        /// The setter uses IndexOf, so a page that is not in Pages yields index -1.
        /// </summary>
        protected Page CurrentPage { get { return Pages[CurrentPageIndex]; } set { CurrentPageIndex = Pages.IndexOf(value); } }

        /// <summary>
        /// OnScanCompletedUIThread uses this to choose between scanning into the open record and
        /// starting a new one.
        /// </summary>
        protected bool IsInDataEntryControl { get { return CurrentControl is DataEntryControlBase; } }

        protected IList<Controls.digiToolStrip.digiToolStripItem> MenuItems
        {
            get
            {
                // The menu items belong to the data-entry control, not to whatever CurrentControl
                // shows at the moment.
                return ((MenuedUserControlBase)DataEntryControl).MenuItems;
            }
        }

        protected NotifyingTabControl TabControl
        {
            get { return DataEntryControl.TabControl; }
        }

        /// <summary>
        /// Gets current <see cref="T"/> being implemented by the module.
        /// </summary>
        protected T ImplementedObject { get { return _ImplementedObject; } set { _ImplementedObject = value; } }

        /// <summary>
        /// GetConfigSettings runs once per load; later reads return the cached object.
        /// </summary>
        protected ConfigSettings ConfigSettings { get { return ModuleCache.GetValue(CONFIG_SETTINGS, GetConfigSettings); } }

        /// <summary>
        /// Gets or sets the control currently shown by the module.
        /// </summary>
        protected MenuedUserControlBase CurrentControl
        {
            get
            {
                return _CurrentControl;
            }

            set
            {
                // Assigning the control that is already current does nothing. Otherwise the
                // changing hook runs while the old control is still current, then the field
                // changes, then the changed hook raises CurrentControlChanged.
                if (_CurrentControl != value)
                {
                    MenuedUserControlBase oldControl = _CurrentControl;

                    OnCurrentControlChanging(oldControl, value);

                    _CurrentControl = value;

                    OnCurrentControlChanged(oldControl, value);
                }
            }
        }

        /// <summary>
        /// The factory returns null, so the lock state reads null before the first assignment and
        /// after Unload clears the cache.
        /// </summary>
        private Object LockState { get { return ModuleCache.GetValue(CURRENT_LOCK_STATE, () => default(object)); } }

        /// <summary>
        /// Gets or sets whether the module is in a locked state. Setting this property invokes the 
        /// <see cref="OnCurrentLockStateChanged"/> method.
        /// </summary>
        protected object CurrentLockState
        {
            get
            {
                return LockState;
            }
            set
            {
                Object oldValue = LockState;

                // The comparison is between object references, so only a different instance counts
                // as a change, and setting null twice does nothing.
                if (oldValue != value)
                {
                    // The new value is stored before the hook runs, so the hook reads the new
                    // state through CurrentLockState.
                    ModuleCache[CURRENT_LOCK_STATE] = value;

                    OnCurrentLockStateChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets <see cref="User"/> object for the currently logged in user.
        /// </summary>
        protected User User { get { return User.Current; } }

        /// <summary>
        /// Exposes the lazily created static ScannerManager.
        /// </summary>
        protected IScannerManager Scanner { get { return ScannerManager; } }

        #endregion

        #region Interface properties

        /// <summary>
        /// Toggles the tab control's Enabled flag and calls OnIsEnabledChanged only when the value
        /// actually changes.
        /// </summary>
        public bool IsEnabled { get { return TabControl.Enabled; } set { if (TabControl.Enabled != value) { TabControl.Enabled = value; OnIsEnabledChanged(value); } } }

        /// <summary>
        /// Set at the end of Load only after OnLoading and the subscriptions succeed, and cleared
        /// at the end of Unload. Dispose checks it before unloading.
        /// </summary>
        public bool IsLoaded { get; private set; }

        #endregion

        #region Explicit interface properties

        /// <summary>
        /// These explicit IModule members forward to protected members, so outside callers reach
        /// them only through the interface.
        /// </summary>
        IEnumerable<IDataFramework> IModule.RequiredRecordTemplates { get { return RequiredRecordTemplates; } }

        string IModule.Name { get { return Name; } }

        MenuedUserControlBase IModule.CurrentControl { get { return CurrentControl; } }

        IScannerManager IModule.Scanner { get { return Scanner; } }

        ConfigSettings IModule.ConfigSettings { get { return ConfigSettings; } }

        #endregion

        #region Events

        /// <summary>
        /// Raised by Hide after OnHide, carrying the NavArea that requested the hide.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<NavArea>> Hidden;

        /// <summary>
        /// Raised by OnCurrentControlChanged. The event args carry only the new control.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<MenuedUserControlBase>> CurrentControlChanged;

        #endregion

        #region Implementable properties

        /// <summary>
        /// Gets the used card entry control.
        /// </summary>
        protected abstract DataEntryControlBase DataEntryControl { get; }

        /// <summary>
        /// Exposed to callers through IModule.RequiredRecordTemplates.
        /// </summary>
        protected abstract IEnumerable<IDataFramework> RequiredRecordTemplates { get; }

        /// <summary>
        /// Gets the name for the module prompts in resource file.
        /// </summary>
        protected abstract string ModuleSettingName { get; }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        protected abstract string Name { get; }

        #endregion

        #region Implementable methods

        /// <summary>
        /// Occurs when module has logout confirmed
        /// </summary>
        /// <returns></returns>
        public abstract Boolean ConfirmLogout();

        /// <summary>
        /// Reached by callers through IModuleInternal.GetComplexControl.
        /// </summary>
        protected abstract Control GetComplexControl(InputElement type);

        /// <summary>
        /// Gets config settings.
        /// </summary>
        /// <returns></returns>
        protected abstract ConfigSettings GetConfigSettings();

        /// <summary>
        /// Occurs after <see cref="CurrentLockState"/> has changed
        /// </summary>
        protected abstract void OnCurrentLockStateChanged(Object oldStatus, Object newStatus);

        /// <summary>
        /// Returns the control that OnCloseUiThread makes current when the module closes.
        /// </summary>
        public abstract MenuedUserControlBase GetPreviousItemsControl();

        /// <summary>
        /// Receives the page index passed to IModuleInternal.OnBack and returns the index to
        /// select, which goes straight into CurrentPageIndex.
        /// </summary>
        public abstract int GetBackIndex(int pageIndex);

        /// <summary>
        /// Receives the page index passed to IModuleInternal.OnNext and returns the index to
        /// select.
        /// </summary>
        public abstract int GetNextIndex(int pageIndex);

        /// <summary>
        /// The binding and custom hooks below are called through the IModuleInternal wrappers,
        /// keyed by a method string.
        /// </summary>
        public abstract void SetBindingValue(T boundObject, string method);

        public abstract string GetBindingValue(T boundObject, string method);

        public abstract object CallCustomFunction(string method, params object[] parameters);

        public abstract string GetDefaultValue(string method);

        public abstract IEnumerable<KeyValuePair<string, string>> GetPossibleValues(string method);

        public abstract string TriggerFired(string method, string checkValue);

        public abstract void Validate(string method, string checkValue);

        #endregion

        #region Protected methods

        /// <summary>
        /// Gets a page by its description.
        /// </summary>
        protected Page GetPage(string pageDescription)
        {
            // Returns the first page whose description matches ignoring case under the current
            // culture, or null when none matches.
            return Pages.FirstOrDefault(x => x.PageDesc.Equals(pageDescription, StringComparison.CurrentCultureIgnoreCase));
        }

        protected bool TryGetInputElement(string controlName, out InputElement result)
        {
            // Searches the cached AllInputElements ignoring case. When nothing matches it returns
            // false and sets result to null.
            result = AllInputElements.FirstOrDefault(x => controlName.Equals(x.Name, StringComparison.CurrentCultureIgnoreCase));
            return result != null;
        }

        #endregion

        #region Private methods

        private void OnIsEnabledChanged(Boolean value)
        {
            if (MenuItems.Count > 0)
            {
            }
        }

        /// <summary>
        /// Acts only while a control is shown. FormClosing passes FormClosingEventArgs, which is
        /// why the cast holds. For system or programmatic close reasons the module disposes itself,
        /// which unloads it. For a user close the form close is cancelled and Hide(ExitApp) asks
        /// GetCanExit instead, and the close stays cancelled whatever Hide returns.
        /// </summary>
        private void OnMainFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (CurrentControl != null)
            {
                switch (((FormClosingEventArgs)e).CloseReason)
                {
                    case CloseReason.None:
                    case CloseReason.ApplicationExitCall:
                    case CloseReason.FormOwnerClosing:
                    case CloseReason.TaskManagerClosing:
                    case CloseReason.MdiFormClosing:
                    case CloseReason.WindowsShutDown:
                        Dispose();
                        break;
                    case CloseReason.UserClosing:
                        e.Cancel = true;
                        Hide(NavArea.ExitApp);
                        break;
                    default:
                        // Enum values outside the listed reasons throw.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #region Events

        private void OnHidden(NavArea navArea)
        {
            // Checks for subscribers before raising the event, so a module with no listeners skips
            // it.
            if (Hidden != null)
            {
                Hidden(this, new ValueChangedEventArgs<NavArea>(navArea));
            }
        }

        #endregion

        #region Reset

        /// <summary>
        /// Used by New and Edit before their hooks. Module state is cleared first, then each page
        /// is reset, then the first tab is selected, and OnReset runs last so the derived class
        /// sees a clean module.
        /// </summary>
        private void Reset()
        {
            ResetModuleState();
            ResetPages();
            CurrentPageIndex = 0;
            OnReset();
        }

        private void ResetModuleState()
        {
            // Setting null fires OnCurrentLockStateChanged only if a lock state was set, for
            // example "New" or "Edit" from the previous record.
            CurrentLockState = null;
            HasPrinted = false;
            // Stops polling scans between records.
            Scanner.Stop(ScannerTypes.Polling);

            // The output locale goes back to the current culture and the record back to
            // default(T), which is null for reference types.
            OutputLocale = CultureInfo.CurrentCulture;
            ImplementedObject = default(T);
            DeviceHelper.GetCurrentDateTime();
        }

        private void ResetPages()
        {
            // Each page clears its own inputs.
            foreach (Page page in Pages)
            {
                (page).Reset();
            }
        }

        #endregion

        #region Current Module loading and unloading.

        /// <summary>
        /// The base implementation builds the pages. An override must call it, or Pages stays null
        /// and most members fail.
        /// </summary>
        protected virtual void OnLoading()
        {
            LoadInputElements();
        }

        /// <summary>
        /// The base implementation tears down the tab pages. An override must call it to release
        /// them.
        /// </summary>
        protected virtual void OnUnloading()
        {
            UnloadInputElements();
        }

        /// <summary>
        /// Scans the provided decodable objects.
        /// </summary>
        private void Scan(IEnumerable<IDecodedObject> decodedObjects)
        {
            // OnScan decides whether the scan was consumed. Only then does the module navigate,
            // and only to the target page of the first decoded object. A null target leaves the
            // page unchanged. Both callers check Any first, so First does not throw.
            if (OnScan(decodedObjects))
            {
                Page targetPage = GetScanTargetPage(decodedObjects.First());

                if (targetPage != null)
                {
                    CurrentPage = targetPage;
                }
            }
        }

        #endregion

        /// <summary>
        /// Occurs when there is a scan conducted, based on scanner settings.
        /// </summary>
        private void OnScanCompleted(object sender, ResultEventArgs<IEnumerable<IDecodedObject>> e)
        {
            // Errors go straight to the handler. Results are marshalled with UiThread.Invoke
            // before anything touches controls.
            if (e.Error == null)
            {
                UiThread.Invoke(() => OnScanCompletedUIThread(e));
            }
            else
            {
                ExceptionHandler.Handle(e.Error);
            }
        }

        /// <summary>
        /// Configuration objects are applied and stripped first. If nothing remains, for example
        /// when the scan held only a printer configuration, nothing else happens. For a scan of one
        /// ticket and one printer configuration, the printer is configured and the ticket goes on
        /// to Scan when a record is open, to New when CanCreateNewFromScan allows it, and otherwise
        /// a validation exception is raised.
        /// </summary>
        private void OnScanCompletedUIThread(ResultEventArgs<IEnumerable<IDecodedObject>> e)
        {
            Exception exception = e.Error;

            if (exception == null)
            {
                try
                {
                    IEnumerable<IDecodedObject> decodedObjects = e.Result;

                    decodedObjects = ProcessConfigurations(decodedObjects);

                    if (decodedObjects.Any())
                    {
                        if (IsInDataEntryControl)
                        {
                            Scan(decodedObjects);
                        }
                        else if (CanCreateNewFromScan(decodedObjects))
                        {
                            New(decodedObjects);
                        }
                        else
                        {
                            exception = new System.ComponentModel.DataAnnotations.ValidationException("You have no remaining tickets. From web app, check out more tickets and re-sync your device before proceeding.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from configuration, scanning or New are collected here and
                    // reported once below, so they do not escape the UI-thread callback.
                    exception = ex;
                }
            }

            if (exception != null)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        #endregion

        #region Implementable methods

        /// <summary>
        /// Occurs when module is about to be hidden.
        /// </summary>
        protected abstract bool GetCanExit();

        /// <summary>
        /// Called after Hide decides the module may hide, before the Hidden event is raised.
        /// </summary>
        protected abstract void OnHide();

        /// <summary>
        /// Occurs when module is about to request new
        /// </summary>
        protected abstract void OnNew();

        /// <summary>
        /// Occurs when module is about to load a card for edit
        /// </summary>
        /// <param name="dataObject">Card to load for edit.</param>
        protected abstract void OnEdit(T dataObject);

        protected abstract void OnReset();

        /// <summary>
        /// Consulted only when no data-entry control is shown.
        /// </summary>
        protected abstract bool CanCreateNewFromScan(IEnumerable<IDecodedObject> decodedObjects);

        /// <summary>
        /// Chooses the page to select after a consumed scan. Returning null keeps the current page.
        /// </summary>
        protected abstract Page GetScanTargetPage(IDecodedObject decodedObject);

        /// <summary>
        /// Return true to have the module navigate to the scan's target page.
        /// </summary>
        protected abstract bool OnScan(IEnumerable<IDecodedObject> decodedObjects);

        /// <summary>
        /// Occurs when module is shown.
        /// </summary>
        protected abstract void OnShow();

        /// <summary>
        /// Return false to veto the pause. On true, OnPause runs and the module closes.
        /// </summary>
        protected abstract bool OnRequestPause();

        protected abstract void OnPause();

        /// <summary>
        /// Occurs when module is about to finish.
        /// </summary>
        protected abstract bool OnFinish();

        /// <summary>
        /// Called by Save. An exception thrown here is reported and skips Close, so the module
        /// stays open.
        /// </summary>
        protected abstract void OnSave();

        /// <summary>
        /// Occurs when user wants to cancel the module and exit.
        /// </summary>
        protected abstract bool OnCancel();

        /// <summary>
        /// Return true to move focus to the first control of the current page after a tab change.
        /// </summary>
        protected abstract bool OnPageChanging(Page newPage, Page oldPage);

        /// <summary>
        /// Occurs when a GPS position has been acquired.
        /// </summary>
        protected abstract void OnLocationAcquired(ICoordinates coordinates);

        #endregion

        #region Public methods

        /// <summary>
        /// Loads the module for initial consumption.
        /// </summary>
        /// <exception cref="InvalidOperationException">At the time of the call, an module is already loaded.</exception>
        public void Load()
        {
            // Throws when already loaded. A nested call during loading returns silently. OnLoading
            // runs first so the pages exist before scan or closing events can arrive, and if it
            // throws, IsLoaded stays false and no subscriptions are made.
            Log.Add("Module.Load");

            if (IsLoaded)
            {
                throw new InvalidOperationException("Module already loaded");
            }

            if (!_IsLoading)
            {
                _IsLoading = true;

                try
                {
                    OnLoading();

                    // The main form is looked up by name. If it is not open, no closing handler is
                    // attached.
                    Form mainForm = Application.OpenForms["digiTICKETForm"];

                    if (mainForm != null)
                    {
                        mainForm.FormClosing += OnMainFormClosing;
                    }

                    // The scanner is static per closed Module<T>, so every loaded instance of the
                    // same type subscribes to the same ScannerManager.
                    Scanner.ScanCompleted += OnScanCompleted;

                    IsLoaded = true;
                }
                finally
                {
                    _IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Unloads the module for final exit of the module.
        /// </summary>
        /// <exception cref="InvalidOperationException">Module isn't currently loaded.</exception>
        public void Unload()
        {
            // Throws when the module is not loaded. The throw sits inside the try, so the finally
            // still clears the reentrancy flag.
            DebugX.WriteLine(string.Format("{0}.Unload()", GetType().FriendlyName()));
            Log.Add("Module.Unload");

            if (!_IsUnloading)
            {
                _IsUnloading = true;

                try
                {
                    if (!IsLoaded)
                    {
                        throw new InvalidOperationException("Module is not loaded");
                    }

                    // Subscriptions are removed before OnUnloading, so no scan or closing event
                    // arrives while the pages are torn down.
                    Form mainForm = Application.OpenForms["digiTICKETForm"];

                    if (mainForm != null)
                    {
                        mainForm.FormClosing -= OnMainFormClosing;
                    }

                    Scanner.ScanCompleted -= OnScanCompleted;

                    OnUnloading();

                    // Clearing drops the cached input elements, the config settings and the lock
                    // state. The lock state then reads null without OnCurrentLockStateChanged
                    // firing.
                    ModuleCache.Clear();

                    IsLoaded = false;
                }
                finally
                {
                    _IsUnloading = false;
                }
            }

            DebugX.WriteLine(string.Format("{0}.Unload() - Completed", GetType().FriendlyName()));
        }

        /// <summary>
        /// Shows the module with default settings.
        /// </summary>
        public void Show()
        {
            // Only the derived OnShow runs here, guarded against nested calls.
            if (!_IsShowing)
            {
                _IsShowing = true;

                try
                {
                    OnShow();
                }
                finally
                {
                    _IsShowing = false;
                }
            }
        }

        #endregion

        #region Explicit interface method definitions

        /// <summary>
        /// The explicit IModuleInternal members forward to the protected and abstract members,
        /// adapting their names.
        /// </summary>
        Control IModuleInternal.GetComplexControl(InputElement type)
        {
            return GetComplexControl(type);
        }

        bool IModuleInternal.TryGetInputElement(string controlName, out InputElement result)
        {
            return TryGetInputElement(controlName, out result);
        }

        /// <summary>
        /// Hides the current module and prepares it to be unloaded.
        /// </summary>
        /// <param name="value">The nav area requesting module hide.</param>
        /// <returns></returns>
        public bool Hide(NavArea value)
        {
            // ExitApp asks GetCanExit, LogOut asks ConfirmLogout, and Profile always hides. Any
            // other area throws, and the finally still clears the guard. A nested call while
            // hiding returns false. Only when hidden is true do OnHide and the Hidden event run.
            bool hidden = false;

            if (!_IsHiding)
            {
                _IsHiding = true;

                try
                {
                    switch (value)
                    {
                        case NavArea.ExitApp:
                            hidden = GetCanExit();
                            break;
                        case NavArea.LogOut:
                            hidden = ConfirmLogout();
                            break;
                        case NavArea.Profile:
                            hidden = true;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("value");
                    }

                    if (hidden)
                    {
                        OnHide();
                        OnHidden(value);
                    }
                }
                finally
                {
                    _IsHiding = false;
                }
            }

            return hidden;
        }

        string IModuleInternal.GetCustomDefaultValue(string method)
        {
            return GetDefaultValue(method);
        }

        string IModuleInternal.InvokeCustomTrigger(string method, string checkValue)
        {
            return TriggerFired(method, checkValue);
        }

        void IModuleInternal.InvokeCustomValidation(string method, string checkValue)
        {
            Validate(method, checkValue);
        }

        IEnumerable<KeyValuePair<string, string>> IModuleInternal.GetCustomPossibleValues(string method)
        {
            return GetPossibleValues(method);
        }

        object IModuleInternal.InvokeCustomFunction(string method, params object[] parameters)
        {
            return CallCustomFunction(method, parameters);
        }

        void IModuleInternal.SetCustomValue(IDataFramework boundObject, string method)
        {
            // The bound object is cast to T, so an object of another framework type throws
            // InvalidCastException.
            SetBindingValue((T)boundObject, method);
        }

        void IModuleInternal<T>.SetCustomValue(T boundObject, string method)
        {
            SetBindingValue(boundObject, method);
        }

        string IModuleInternal.GetCustomValue(IDataFramework boundObject, string method)
        {
            return GetBindingValue((T)boundObject, method);
        }

        string IModuleInternal<T>.GetCustomValue(T boundObject, string method)
        {
            return GetBindingValue(boundObject, method);
        }

        void IModuleInternal.OnBack(int pageIndex)
        {
            // The derived class maps the current index to the previous page, which may skip pages.
            CurrentPageIndex = GetBackIndex(pageIndex);
        }

        void IModuleInternal.OnNext(int pageIndex)
        {
            CurrentPageIndex = GetNextIndex(pageIndex);
        }

        /// <summary>
        /// Occurs when module requested a new card.
        /// </summary>
        public void New()
        {
            // Starts a new record with no scanned data.
            New(null);
        }

        /// <summary>
        /// Occurs when module requested a new card.
        /// </summary>
        /// <param name="decodedObjects">Decoded objects to initialize new <see cref="T"/> with.</param>
        public void New(IEnumerable<IDecodedObject> decodedObjects)
        {
            // A nested call while a new record is being set up returns without doing anything.
            if (!_InNew)
            {
                _InNew = true;

                try
                {
                    // Reset comes first so nothing from the previous record leaks into OnNew. The
                    // lock state is then set to "New", the data-entry control is shown, and the
                    // menu is rebuilt for the current page, which is index 0 after Reset.
                    Reset();

                    OnNew();

                    CurrentLockState = "New";
                    CurrentControl = DataEntryControl;

                    SetMainMenu();

                    // Scanned objects are applied only after the form is showing, so Scan can
                    // navigate to a target page. Focus is set last, on whatever page is current by
                    // then.
                    if (decodedObjects != null && decodedObjects.Any())
                    {
                        Scan(decodedObjects);
                    }

                    SetFocusToFirstControl();
                }
                finally
                {
                    _InNew = false;
                }
            }
        }

        /// <summary>
        /// The cast requires the value to be a T.
        /// </summary>
        void IModule.Edit(IDataFramework value)
        {
            Edit((T)value);
        }

        /// <summary>
        /// Occurs when a card is request for edit
        /// </summary>
        /// <param name="value">The card to edit.</param>
        public void Edit(T value)
        {
            // Follows the same order as New, but passes the record to OnEdit, sets the lock state
            // to "Edit" and does no scanning.
            if (!_InEdit)
            {
                _InEdit = true;

                try
                {
                    Reset();

                    OnEdit(value);

                    CurrentLockState = "Edit";
                    CurrentControl = DataEntryControl;

                    SetMainMenu();

                    SetFocusToFirstControl();
                }
                finally
                {
                    _InEdit = false;
                }
            }
        }

        /// <summary>
        /// Occurs when module cancel is requested.
        /// </summary>
        public void Cancel()
        {
            // Not guarded against reentrancy. OnCancel can veto the cancel, and on true the module
            // closes.
            if (OnCancel())
            {
                Close();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Unloads only when loaded, so disposing an unloaded module only writes the debug lines.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DebugX.WriteLine(string.Format("{0}.Dispose({1})", GetType().FriendlyName(), disposing));

            if (IsLoaded)
            {
                Unload();
            }

            DebugX.WriteLine(string.Format("{0}.Dispose({1}) - Completed", GetType().FriendlyName(), disposing));
        }

        /// <summary>
        /// Occurs when module is requested to be paused.
        /// </summary>
        public void Pause()
        {
            if (!_InPause)
            {
                _InPause = true;

                try
                {
                    // OnRequestPause can veto the pause. Otherwise OnPause saves whatever the
                    // derived class needs before the module closes.
                    if (OnRequestPause())
                    {
                        OnPause();
                        Close();
                    }
                }
                finally
                {
                    _InPause = false;
                }
            }
        }

        /// <summary>
        /// Occurs when module is requested to be finished.
        /// </summary>
        public void Finish()
        {
            // A second Finish while one is running is logged and ignored. OnFinish can veto, and
            // on true Save runs, which closes the module on success.
            if (!_IsFinishing)
            {
                _IsFinishing = true;

                DebugX.WriteLine("finish started");

                try
                {
                    if (OnFinish())
                    {
                        Save();
                    }
                }
                finally
                {
                    _IsFinishing = false;
                }

                DebugX.WriteLine("finish ended");
            }
            else
            {
                DebugX.WriteLine("double finish filtered out");
            }
        }

        private void Save()
        {
            // Any exception from OnSave or Close is reported here rather than thrown, so Finish
            // returns normally and the module stays open after a failed save.
            try
            {
                OnSave();
                Close();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Shows the current configured menu choices module screen.
        /// </summary>
        private void Close()
        {
            OnClose();
        }

        /// <summary>
        /// Closes the location provider if there is one, then switches the control on the UI
        /// thread. An override should call the base method to keep both steps.
        /// </summary>
        protected virtual void OnClose()
        {
            if (LocationProvider != null)
            {
                LocationProvider.Close();
            }

            UiThread.Invoke(OnCloseUiThread);
        }

        private void OnCloseUiThread()
        {
            // Assigning CurrentControl runs the changing and changed hooks and raises
            // CurrentControlChanged.
            CurrentControl = GetPreviousItemsControl();
        }

        /// <summary>
        /// Loads the module setting for the current user.
        /// </summary>
        /// <param name="name">The module name to load.</param>
        /// <returns></returns>
        protected Setting LoadModuleSetting(string name)
        {
            // Looks up the named setting for the current user. Single throws unless exactly one
            // setting matches.
            return DataAccessLocal.Select<Setting>(User.CurrentUserId, new Setting { Name = name }).Single();
        }

        protected void LoadInputsFromObject(T loadObject)
        {
            // Pages must be loaded. UpdateObjectFromInputs below runs in the other direction, from
            // the inputs into the record.
            Pages.LoadFrom(loadObject);
        }

        protected void UpdateObjectFromInputs(T updateObject)
        {
            Pages.SaveTo(updateObject);
        }

        /// <summary>
        /// Validates the specified input elements individually.
        /// </summary>
        protected void ValidateElementsWithSetFocus(IEnumerable<InputElement> elements)
        {
            // Tracks the element being validated. If its Validate throws, the finally still sees
            // that element, selects its page and focuses its control before the exception
            // propagates. For elements A, B and C where B fails, A has passed, B is shown and
            // focused, and C is not checked.
            InputElement validationError = null;

            try
            {
                foreach (InputElement inputElement in elements)
                {
                    validationError = inputElement;
                    validationError.Validate();
                }

                // Cleared after the loop so a fully valid set moves no focus.
                validationError = null;
            }
            finally
            {
                if (validationError != null)
                {
                    CurrentPageIndex = Pages.IndexOf(validationError.Page);
                    FocusManager.SetFocus(validationError.Control);
                }
            }
        }

        protected void ValidatePageRange(int pageStartIndex, int pageEndIndex)
        {
            // Both ends are inclusive. The first failing page stops the loop because the exception
            // propagates.
            for (int i = pageStartIndex; i <= pageEndIndex; i++)
            {
                ValidateElementsWithSetFocus(Pages[i].InputElementsWithChildren);
            }
        }

        protected void ValidateAllPages()
        {
            // Covers every page. An empty page list runs no iterations.
            ValidatePageRange(0, Pages.Count - 1);
        }

        protected void Print(T dataObject)
        {
            // Shows a busy indicator for the duration of printing. HasPrinted becomes true only if
            // Print returns without throwing.
            using (BusyManager.CreateHandler("Printing"))
            {
                Printing.Printer.Print(dataObject);
                HasPrinted = true;
            }
        }

        protected void GetGpsPositionAsync()
        {
            // Does nothing when no location provider is registered. Otherwise the request runs on
            // a background thread.
            if (LocationProvider != null)
            {
                BackgroundThread.Invoke<ILocationProvider>(GetGpsPositionAsyncThread, LocationProvider);
            }
        }

        private void GetGpsPositionAsyncThread(ILocationProvider locationProvider)
        {
            try
            {
                locationProvider.Open();

                // The handler is removed before it is added, so repeated requests attach it only
                // once.
                locationProvider.GetLocationCompleted -= OnGetLocationCompleted;
                locationProvider.GetLocationCompleted += OnGetLocationCompleted;

                locationProvider.GetLocationAsync();
            }
            catch (Exception e)
            {
                // Errors are reported here because this runs on a background thread with no caller
                // to receive them.
                ExceptionHandler.Handle(e);
            }
        }

        private void OnGetLocationCompleted(object sender, ResultEventArgs<ICoordinates> e)
        {
            Exception exception = e.Error;

            ILocationProvider locationProvider = (ILocationProvider)sender;

            try
            {
                // Detaches the handler and closes the provider before reporting, so each request
                // leaves the provider closed. OnLocationAcquired runs only on success.
                locationProvider.GetLocationCompleted -= OnGetLocationCompleted;
                locationProvider.Close();

                if (exception == null)
                {
                    Log.Add(string.Format("Acquired GPS position: {0}, {1}", e.Result.Latitude, e.Result.Longitude));
                    OnLocationAcquired(e.Result);
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            if (exception != null)
            {
                // Location errors are reported with the ApplicationInitialization importance.
                ExceptionHandler.Handle(exception, importance: ErrorImportance.ApplicationInitialization);
            }
        }

        #endregion

        #region Event triggers

        /// <summary>
        /// Empty by default. Runs before the field changes, while the old control is still current.
        /// </summary>
        protected virtual void OnCurrentControlChanging(MenuedUserControlBase oldControl, MenuedUserControlBase newControl)
        {
        }

        protected virtual void OnCurrentControlChanged(MenuedUserControlBase oldControl, MenuedUserControlBase newControl)
        {
            if (CurrentControlChanged != null)
            {
                // By this point _CurrentControl already holds the new control.
                CurrentControlChanged(this, new ValueChangedEventArgs<MenuedUserControlBase>(_CurrentControl));
            }
        }


        #endregion

        private void LoadInputElements()
        {
            // The module's page layout is read from the user setting named by ModuleSettingName.
            Setting modulePage = LoadModuleSetting(ModuleSettingName);

            if (modulePage == null)
            {
                throw new InvalidOperationException("Unable to locate UI setting");
            }

            // Pages are deserialized from the setting text and sorted by Sequence, so pages with
            // sequences 3, 1 and 2 are laid out as 1, 2, 3, and index 0 is sequence 1.
            Pages = modulePage.ValueAsTextReader.DeserializeEnumerable<Page>().OrderBy(x => x.Sequence).ToList();

            LayoutHelper.LayoutPages(this, TabControl, Pages);
            SetMainMenu();

            // These subscriptions are removed in UnloadInputElements.
            SystemColorMonitor.Default.SystemColorsChanged += OnSystemColorsChanged;
            TabControl.SelectedIndexChanging += OnSelectedIndexChanging;
        }

        private void OnSystemColorsChanged(object sender, EventArgs e)
        {
            // Each page refreshes its own colours.
            foreach (Page page in Pages)
            {
                page.OnSystemColorsChanged();
            }
        }

        private void UnloadInputElements()
        {
            // Handlers are detached first so tearing down tabs cannot raise page-change callbacks.
            TabControl.SelectedIndexChanging -= OnSelectedIndexChanging;
            SystemColorMonitor.Default.SystemColorsChanged -= OnSystemColorsChanged;

            if (!TabControl.IsDisposed)
            {
                try
                {
                    // Removes and disposes each tab page in turn. If a removal fails, the
                    // remaining pages are cleared without being disposed.
                    while (TabControl.TabPages.Count > 0)
                    {
                        using (TabControl.TabPages[0])
                        {
                            TabControl.TabPages.RemoveAt(0);
                        }
                    }
                }
                catch
                {
                    TabControl.TabPages.Clear();
                }
            }

            Pages = null;
        }

        private void SetMainMenu()
        {
            // Uses CurrentPage, so it needs loaded pages and a valid selected index.
            LayoutHelper.SetMainMenu(CurrentPage, MenuItems);
        }

        private void SetFocusToFirstControl()
        {
            CurrentPage.SetFocusToFirstControl();
        }

        private IEnumerable<InputElement> GetAllInputElements()
        {
            // Flattens every page's elements, including children, into an array, so the cache
            // holds a fixed snapshot.
            return Pages.SelectMany(x => x.InputElementsWithChildren).ToArray();
        }

        private void OnSelectedIndexChanging(object sender, SelectedIndexChangingEventArgs e)
        {
            // An index of -1 maps to a null page. When OnPageChanging returns true, the first
            // control of the current page gets focus. Exceptions are reported here and do not
            // propagate into the tab control.
            try
            {
                if (CurrentPage != null)
                {
                    SetMainMenu();

                    Page newPage = e.NewIndex > -1 ? Pages[e.NewIndex] : null;
                    Page oldPage = e.OldIndex > -1 ? Pages[e.OldIndex] : null;

                    if (OnPageChanging(newPage, oldPage))
                    {
                        CurrentPage.SetFocusToFirstControl();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        #region Static

        /// <summary>
        /// Once a provider is found in the store it is cached. While the store has none, the field
        /// stays null and the lookup is retried on every access.
        /// </summary>
        protected static ILocationProvider LocationProvider { get { return _LocationProvider ?? (LocationProviderStore.Default.TryGetItem(out _LocationProvider) ? _LocationProvider : _LocationProvider = null); } }

        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        private static ScannerManager ScannerManager { get { return _ScannerManager ?? (_ScannerManager = new ScannerManager()); } }

        #region Deprecated

        /// <summary>
        /// Marked as an error, so any reference to this property fails to compile.
        /// </summary>
        [Obsolete("Use ModuleManager.CurrentModule", true)]
        public static IModule Current { get; protected set; }

        #endregion

        protected static void EnsureConfiguredPrinterExists()
        {
            // Throws a validation exception when the printer store has no devices.
            if (!Vellalor.digiTICKET.Controls.Hardware.Printer.PrinterStore.Default.Devices.Any())
            {
                throw new System.ComponentModel.DataAnnotations.ValidationException("There are currently no printers setup on your device");
            }
        }

        private static IEnumerable<IDecodedObject> ProcessConfigurations(IEnumerable<IDecodedObject> decodedObjects)
        {
            // Removals are made on a copy while the loop enumerates the original sequence, so
            // enumeration is not disturbed. Only printer configurations are accepted; any other
            // configuration type, or a printer that fails to configure, throws. The remaining
            // non-configuration objects are returned in their original order, so [ticket, printer
            // configuration] becomes [ticket].
            List<IDecodedObject> processedObjects = new List<IDecodedObject>(decodedObjects);

            IDecodedPrinterConfiguration printerConfiguration;

            foreach (IDecodedConfiguration decodedConfiguration in decodedObjects.OfType<IDecodedConfiguration>())
            {
                //Try printer
                if ((printerConfiguration = decodedConfiguration as IDecodedPrinterConfiguration) != null)
                {
                    if (!PrinterConfigurerStore.Default.TryConfigure(printerConfiguration))
                    {
                        throw new InvalidOperationException("There was a problem configuring your printer");
                    }

                    processedObjects.Remove(decodedConfiguration);
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Unexpected configuration type \"{0}\"", decodedConfiguration.GetType().FriendlyName()));
                }
            }

            return processedObjects;
        }

        #endregion
    }
}
