/*
 * Keeps a themed component's look in step with the current theme. It resolves a chain of cached
 * lookups: the theme manager's theme, then the object theme found by style name, then the object
 * status found by the current interaction status, then the display state found by the current
 * control state. It pushes that display state to the owner through MetroComponentSynchronization.
 * Every change to name, statuses, control states or owner properties bumps a dirty counter and
 * clears the affected caches, and Synchronize repeats passes until no change arrives during a
 * pass. Synchronization and repainting can each be deferred by nested counters that act only at
 * the outermost resume. When the owner raises Disposed, the style unhooks its handlers, leaves the
 * manager's monitored set and drops its theme caches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Windows;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal sealed class MetroStyle
    {
        #region Constants

        public const string ALIAS_INDICATOR = "$";
        
        /// <summary>
        /// Bit flags ORed into _CurrentInvalidTypes to record which border messages InvalidateOwner
        /// must send. Each uses its own bit so several can be pending together; for example, a
        /// border color change plus a selected border thickness change gives 0x0009.
        /// </summary>
        private const int INVALIDATE_BORDER_COLOR = 0x0001;
        private const int INVALIDATE_BORDER_THICKNESS = 0x0002;
        private const int INVALIDATE_SELECTED_BORDER_COLOR = 0x0004;
        private const int INVALIDATE_SELECTED_BORDER_THICKNESS = 0x0008;

        public const string PARENT_NAME_INDICATOR = "*";

        /// <summary>
        /// Values of _SynchronizeState. Synchronize swaps NONE to ACTIVE before entering its loop,
        /// so a nested call cannot start a second pass.
        /// </summary>
        private const int STATE_ACTIVE = 0x0001;
        
        private const int STATE_NONE = 0x0000;

        #endregion

        #region Fields

        /// <summary>
        /// Flag set of requested control states, already masked by SupportedControlStates;
        /// CurrentControlState is the single state derived from it.
        /// </summary>
        private MetroControlStates _ControlStates;
        private MetroControlState _CurrentControlState;
        private MetroDisplayState _CurrentDisplayState;
        /// <summary>
        /// Pending border-message bits. InvalidateOwner consumes them and resets them to zero, and
        /// ResumeValidation(false) discards them.
        /// </summary>
        private int _CurrentInvalidTypes;
        private MetroInteractionStatus _CurrentStatus;
        /// <summary>
        /// Dirty counter: any nonzero value means the owner needs synchronizing. Change
        /// notifications increment it and each synchronization pass resets it to zero before
        /// applying, so increments that arrive during a pass force another pass.
        /// </summary>
        private int _IsDirtyCount;
        /// <summary>
        /// 0/1 flags switched by CompareExchange, so each event handler is attached at most once
        /// and removed only if it is attached.
        /// </summary>
        private int _ListeningForVisibleChanged;
        private int _ListeningToDisposed;
        private string _Name;
        /// <summary>
        /// Cached lookups forming a chain: the object theme comes from _Theme by name, the object
        /// status from the object theme by _CurrentStatus, and the display state from the status by
        /// _CurrentControlState. Each invalidate step clears its own cache and those after it.
        /// </summary>
        private MetroObjectStatus _ObjectStatus;
        private MetroObjectTheme _ObjectTheme;
        /// <summary>
        /// Nesting depth of PauseSynchronize; synchronization requests made while it is above zero
        /// are deferred to the outermost resume.
        /// </summary>
        private int _PauseSynchronize;
        /// <summary>
        /// Visibility check used when the deferred synchronization finally runs. It starts true on
        /// the first pause and becomes false if any deferred request asked for no check.
        /// </summary>
        private bool _ResumeSynchronizeCheckVisibility;
        /// <summary>
        /// Number of owner invalidations requested while validation was suspended; the
        /// parameterless ResumeValidation repaints only if it is above zero.
        /// </summary>
        private int _SkippedInvalidateOwnerCount;
        private int _SkippedSynchronizeCount;
        private InteractionStatuses _Statuses;
        /// <summary>
        /// Nesting depth of SuspendValidation; while it is nonzero, owner repaints and border
        /// messages are held back.
        /// </summary>
        private int _SuspendValidationCount;
        private int _SynchronizeState;
        private MetroTheme _Theme;
        private MetroThemeManager _ThemeManager;
        /// <summary>
        /// A WeakReference, so the style does not keep its owner alive; CleanUp sets it to null.
        /// </summary>
        private WeakReference _WeakOwner;
        /// <summary>
        /// Latest values reported by the On...Changed methods, sent to the owner's window by
        /// InvalidateOwner when the matching bit is pending.
        /// </summary>
        private BorderColors _InvalidateBorderColor;
        private Padding _InvalidateBorderThickness;
        private BorderColors _InvalidateSelectedBorderColor;
        private Padding _InvalidateSelectedBorderThickness;

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are checked before Initialize registers the owner with the theme manager.
        /// </summary>
        public MetroStyle([NotNull] IMetroComponent owner, [NotNull] MetroThemeManager themeManager)
        {
            if ((object)(owner) == null)
            {
                throw new ArgumentNullException("owner");
            }
            if ((object)(themeManager) == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            Initialize(owner, themeManager);
        }
        
        /// <summary>
        /// Uses MetroThemeManager.Default as the theme source.
        /// </summary>
        public MetroStyle([NotNull] IMetroComponent owner)
            : this(owner, MetroThemeManager.Default)
        {
        }

        public MetroStyle([NotNull] IMetroComponent owner, [NotNull] String name)
            : this(owner, name, MetroThemeManager.Default)
        {
        }
        
        /// <summary>
        /// The name is stored straight into _Name rather than through the Name setter, so no reset
        /// runs here; Initialize has already marked the style dirty, so the first synchronization
        /// applies the name.
        /// </summary>
        public MetroStyle([NotNull] IMetroComponent owner, [NotNull] String name, [NotNull] MetroThemeManager themeManager)
            : this(owner, themeManager)
        {
            if ((object)(name) == null)
            {
                throw new ArgumentNullException("name");
            }

            _Name = name;
        }

        #endregion

        #region Properties

        public MetroControlStates ControlStates
        {
            get
            {
                return _ControlStates;
            }
            // Masks the request by SupportedControlStates, so unsupported states are dropped
            // without error. For example, on a tablet a request of Hover|Press is stored as Press.
            // A real change then derives a new CurrentControlState.
            private set
            {
                value &= SupportedControlStates;

                if (_ControlStates != value)
                {
                    _ControlStates = value;

                    OnControlStatesChanged(value);
                }
            }
        }

        public MetroControlState CurrentControlState
        {
            get
            {
                return _CurrentControlState;
            }
            // A real change drops the cached display state and synchronizes if the style is dirty
            // and enabled.
            private set
            {
                if (_CurrentControlState != value)
                {
                    _CurrentControlState = value;

                    OnCurrentControlStateChanged();
                }
            }
        }

        /// <summary>
        /// Resolves the display state lazily from ObjectStatus indexed by the current control
        /// state. Throws if the style is not enabled or its theme entries cannot be found.
        /// </summary>
        public MetroDisplayState CurrentDisplayState
        {
            get
            {
                EnsureCurrentDisplayState();
                
                return _CurrentDisplayState;
            }
        }

        public MetroInteractionStatus CurrentStatus
        {
            get
            {
                return _CurrentStatus;
            }
            private set
            {
                if (_CurrentStatus != value)
                {
                    _CurrentStatus = value;

                    OnCurrentStatusChanged();
                }
            }
        }

        /// <summary>
        /// True only when the flag is set and a name exists; the internal methods test _Enabled
        /// directly, so they see the flag alone.
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                return _Enabled && !String.IsNullOrEmpty(_Name);
            }
            set
            {
                // Any real change resets the style through OnEnabledChanged.
                if (_Enabled != value)
                {
                    _Enabled = value;

                    OnEnabledChanged();
                }
            }
        }
        /// <summary>
        /// Starts enabled, so a style becomes usable as soon as it has a name.
        /// </summary>
        private Boolean _Enabled = true;

        public Boolean IsDirty
        {
            get
            {
                // CompareExchange with equal comparand and value acts as an atomic read of the
                // counter; the same pattern is used for the other counters.
                return (Interlocked.CompareExchange(ref _IsDirtyCount, 0, 0) != 0);
            }
        }

        public Boolean IsSynchronizing
        {
            get
            {
                return (Interlocked.CompareExchange(ref _SynchronizeState, STATE_ACTIVE, STATE_ACTIVE) == STATE_ACTIVE);
            }
        }

        /// <summary>
        /// Reading fills in the owner's default name when none is set, which goes through the
        /// setter and can reset the style. Throws InvalidOperationException if no name can be
        /// found.
        /// </summary>
        public String Name
        {
            get
            {
                EnsureStyleName();
                
                return _Name;
            }
            set
            {
                String theStyleName;

                // A null or empty value is replaced by the owner's default style name when the
                // resolver provides one; otherwise the empty value is stored.
                if (String.IsNullOrEmpty(value) && TryGetDefaultStyleName(out theStyleName))
                {
                    value = theStyleName;
                }

                if (_Name != value)
                {
                    String theOldValue = _Name;

                    _Name = value;

                    OnNameChanged(theOldValue, value);
                }
            }
        }

        public MetroObjectStatus ObjectStatus
        {
            get
            {
                EnsureObjectStatus();

                return _ObjectStatus;
            }
        }

        public MetroObjectTheme ObjectTheme
        {
            get
            {
                EnsureObjectTheme();

                return _ObjectTheme;
            }
        }

        /// <summary>
        /// Returns null once CleanUp has cleared the reference, but throws ObjectDisposedException
        /// while the reference exists and its target has been collected.
        /// </summary>
        public IMetroComponent Owner
        {
            get
            {
                IMetroComponent theOwner = null;

                if ((object)(_WeakOwner) != null)
                {
                    theOwner = _WeakOwner.Target as IMetroComponent;
                    if ((object)(theOwner) == null)
                    {
                        throw new ObjectDisposedException(typeof(IMetroComponent).Name);
                    }
                }

                return theOwner;
            }
        }

        public InteractionStatuses Statuses
        {
            get
            {
                return _Statuses;
            }
            set
            {
                // Ensure supported statuses...
                value &= SupportedInteractionStatuses;

                if (_Statuses != value)
                {
                    _Statuses = value;

                    OnStatusesChanged(value);
                }
            }
        }

        /// <summary>
        /// When the style is not enabled, every state is allowed. Otherwise the object status's
        /// applied support is intersected with the platform states, with All used when no support
        /// is defined. A lookup error is rethrown, and a failure without an error leaves only
        /// Normal.
        /// </summary>
        private MetroControlStates SupportedControlStates
        {
            get
            {
                MetroControlStates theSupportedStates = MetroControlStates.All;

                if (Enabled)
                {
                    ParsedValueContext<MetroObjectStatus> theObjectStatusContext;

                    // Get object status for default style...
                    if (TryGetObjectStatus(out theObjectStatusContext))
                    {
                        MetroControlStates thePlatformSupportedStates = PlatformSupportedStates;
                        Object theAppliedSupport;

                        if ((theObjectStatusContext.Result).TryGetAppliedSupport(out theAppliedSupport))
                        {
                            theSupportedStates = ((MetroControlStates)theAppliedSupport) & thePlatformSupportedStates;
                        }
                        else
                        {
                            // No state specific support defined, assume all state supported...
                            theSupportedStates = MetroControlStates.All & thePlatformSupportedStates;
                        }
                    }
                    else if ((object)(theObjectStatusContext.Error) != null)
                    {
                        throw theObjectStatusContext.Error;
                    }
                    else
                    {
                        theSupportedStates = MetroControlStates.Normal;
                    }
                }

                return theSupportedStates;
            }
        }

        /// <summary>
        /// Returns All unless the object theme defines applied support. Lookup failures are not
        /// thrown here; they also fall back to All.
        /// </summary>
        private InteractionStatuses SupportedInteractionStatuses
        {
            get
            {
                if (Enabled)
                {
                    ParsedValueContext<MetroObjectTheme> theObjectThemeContext;

                    // Get object theme for default style...
                    if (TryGetObjectTheme(out theObjectThemeContext))
                    {
                        Object theAppliedSupport;

                        if ((theObjectThemeContext.Result).TryGetAppliedSupport(out theAppliedSupport))
                        {
                            return ((InteractionStatuses)theAppliedSupport);
                        }
                        
                        // No state specific support defined, assume all state supported...
                        return InteractionStatuses.All;
                    }
                }

                return InteractionStatuses.All;
                
            }
        }

        /// <summary>
        /// Throws ObjectDisposedException when no theme can be obtained, which is the case after
        /// CleanUp has cleared the theme manager.
        /// </summary>
        public MetroTheme Theme
        {
            get
            {
                MetroTheme theTheme;

                if (!TryGetTheme(out theTheme))
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                return theTheme;
            }
        }

        public Boolean ValidationSuspended
        {
            get
            {
                return (Interlocked.CompareExchange(ref _SuspendValidationCount, 0, 0) != 0);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Subscribes once; the flag stays 1 until OnOwnerVisibleChanged or CleanUp removes the
        /// handler.
        /// </summary>
        private void AddVisibleChangedHandler([NotNull] IMetroComponent owner)
        {
            if (Interlocked.CompareExchange(ref _ListeningForVisibleChanged, 1, 0) == 0)
            {
                WeakEventManager.AddHandler<IMetroComponent, EventHandler>(owner, "VisibleChanged", OnOwnerVisibleChanged);
            }
        }

        /// <summary>
        /// Runs when the owner is disposed. Handlers are removed before the owner reference and the
        /// manager are cleared, and the theme caches are dropped without synchronizing because
        /// there is no owner left to update.
        /// </summary>
        private void CleanUp(IMetroComponent owner)
        {
            // Remove all event handlers...
            RemoveDisposedHandler(owner);
            RemoveVisibleChangedHandler(owner);

            // Clear all references...
            Interlocked.Exchange(ref _WeakOwner, null);

            MetroThemeManager theThemeManager = Interlocked.Exchange(ref _ThemeManager, null);
            if ((object)(theThemeManager) != null)
            {
                theThemeManager.MonitoredComponents.Remove(owner);
            }

            // Invalidate theme without synchronizing...
            InvalidateTheme(false);
        }

        /// <summary>
        /// Synchronizes only if dirty, and without waiting for visibility, so a hidden owner is
        /// updated at once.
        /// </summary>
        public void Ensure()
        {
            Synchronize(false);
        }

        private void EnsureCurrentDisplayState()
        {
            EnsureEnabled();
            
            if (_CurrentDisplayState == null)
            {
                // Throws through ObjectStatus if the status cannot be resolved.
                _CurrentDisplayState = ObjectStatus[_CurrentControlState];
            }
        }

        /// <summary>
        /// Precondition for every lookup: throws when disabled, and fills in a default name when
        /// none is set, which itself throws if no name can be resolved.
        /// </summary>
        private void EnsureEnabled()
        {
            if (_Enabled == false)
            {
                throw new InvalidOperationException("Style is not enabled");
            }

            if (String.IsNullOrEmpty(_Name))
            {
                EnsureStyleName();
            }
        }

        /// <summary>
        /// Caches the object status on first use; otherwise it throws the error reported by the
        /// lookup.
        /// </summary>
        private void EnsureObjectStatus()
        {
            EnsureEnabled();

            if (_ObjectStatus == null)
            {
                ParsedValueContext<MetroObjectStatus> theObjectStatusContext;

                if (!TryGetObjectStatus(out theObjectStatusContext))
                {
                    throw theObjectStatusContext.Error;
                }

                _ObjectStatus = theObjectStatusContext.Result;
            }
        }

        private void EnsureObjectTheme()
        {
            EnsureEnabled();

            if (_ObjectTheme == null)
            {
                ParsedValueContext<MetroObjectTheme> theObjectThemeContext;

                if (!TryGetObjectTheme(out theObjectThemeContext))
                {
                    throw theObjectThemeContext.Error;
                }

                _ObjectTheme = theObjectThemeContext.Result;
            }
        }

        /// <summary>
        /// Assigns through the Name setter, so on an enabled style this also runs OnNameChanged and
        /// resets the style.
        /// </summary>
        private void EnsureStyleName()
        {
            if (String.IsNullOrEmpty(_Name))
            {
                String theStyleName;

                if (!TryGetDefaultStyleName(out theStyleName))
                {
                    throw new InvalidOperationException("Unable to determine style name");
                }

                Name = theStyleName;
            }
        }

        /// <summary>
        /// Shared by all constructors. It registers the owner with the manager and subscribes to
        /// the owner's Disposed event, so CleanUp can undo both.
        /// </summary>
        private void Initialize(IMetroComponent owner, MetroThemeManager themeManager)
        {
            _WeakOwner = new WeakReference(owner);
            _ThemeManager = themeManager;

            // Make all components aware of theme changes...
            themeManager.MonitoredComponents.Add(owner);

            // Make dirty in the case that a style name was assigned before attaching the style to the component...
            Interlocked.Increment(ref _IsDirtyCount);

            // Hook up Disposed event...
            AddDisposedHandler(owner);
        }

        /// <summary>
        /// Each invalidate step clears its cache atomically and counts as dirty only if something
        /// was cached, so invalidating an empty cache adds no work.
        /// </summary>
        private void InvalidateCurrentDisplayState()
        {
            if (Interlocked.Exchange(ref _CurrentDisplayState, null) != null)
            {
                Interlocked.Increment(ref _IsDirtyCount);
            }
        }

        private void InvalidateObjectStatus()
        {
            if (Interlocked.Exchange(ref _ObjectStatus, null) != null)
            {
                // Display state depends on status...
                InvalidateCurrentDisplayState();

                Interlocked.Increment(ref _IsDirtyCount);
            }
        }

        private void InvalidateObjectTheme()
        {
            InvalidateObjectTheme(true);
        }

        /// <summary>
        /// Clears the object theme and, through InvalidateObjectStatus, everything derived from it.
        /// It synchronizes only when a cached object theme was actually cleared, and only if
        /// requested and enabled. While synchronization is paused, that request is deferred.
        /// </summary>
        private void InvalidateObjectTheme(bool synchronize)
        {
            if (Interlocked.Exchange(ref _ObjectTheme, null) != null)
            {
                // Object status depends on theme...
                InvalidateObjectStatus();

                Interlocked.Increment(ref _IsDirtyCount);

                if (synchronize && Enabled)
                {
                    Synchronize(true);
                }
            }
        }

        /// <summary>
        /// Does nothing while validation is suspended, and unlike TryInvalidateOwner it does not
        /// count the skip. Otherwise it takes the pending bits and resets them in one step, sends
        /// one message per bit when the owner is a Control with a created handle, and repaints the
        /// owner. Bits taken when no handle exists are dropped. For example, pending 0x0005 sends
        /// the border color and selected border color messages.
        /// </summary>
        private void InvalidateOwner([NotNull] IMetroComponent owner)
        {
            if ((object)(owner) == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (!ValidationSuspended)
            {
                int theInvalidTypes = Interlocked.Exchange(ref _CurrentInvalidTypes, 0);

                if (theInvalidTypes != 0)
                {
                    IntPtr theHandle;

                    if (TryGetOwnerHandle(owner, out theHandle))
                    {
                        if ((theInvalidTypes & INVALIDATE_BORDER_COLOR) == INVALIDATE_BORDER_COLOR)
                        {
                            MetroMessageHelper.SendBorderColorChanged(theHandle, _InvalidateBorderColor);
                        }

                        if ((theInvalidTypes & INVALIDATE_BORDER_THICKNESS) == INVALIDATE_BORDER_THICKNESS)
                        {
                            MetroMessageHelper.SendBorderThicknessChanged(theHandle, _InvalidateBorderThickness);
                        }

                        if ((theInvalidTypes & INVALIDATE_SELECTED_BORDER_COLOR) == INVALIDATE_SELECTED_BORDER_COLOR)
                        {
                            MetroMessageHelper.SendSelectedBorderColorChanged(theHandle, _InvalidateSelectedBorderColor);
                        }

                        if ((theInvalidTypes & INVALIDATE_SELECTED_BORDER_THICKNESS) == INVALIDATE_SELECTED_BORDER_THICKNESS)
                        {
                            MetroMessageHelper.SendSelectedBorderThicknessChanged(theHandle, _InvalidateSelectedBorderThickness);
                        }
                    }
                }

                owner.Invalidate();
            }
        }

        /// <summary>
        /// Public entry for theme changes: drops the cached theme and its dependants, then
        /// synchronizes with a visibility check if enabled, even when nothing was cached.
        /// </summary>
        public void InvalidateTheme()
        {
            InvalidateTheme(true);
        }

        private void InvalidateTheme(bool synchronize)
        {
            if (Interlocked.Exchange(ref _Theme, null) != null)
            {
                InvalidateObjectTheme(false);
            }

            if (synchronize && Enabled)
            {
                Synchronize(true);
            }
        }

        /// <summary>
        /// Derives the single applied state from the flags by priority: Disabled, Press, Hover,
        /// then Normal.
        /// </summary>
        private void OnControlStatesChanged(MetroControlStates value)
        {
            CurrentControlState = MetroStyle.GetAppliedControlState(value);
        }

        private void OnCurrentControlStateChanged()
        {
            InvalidateCurrentDisplayState();

            if (IsDirty && Enabled)
            {
                Synchronize(true);
            }
        }

        /// <summary>
        /// A new interaction status selects a different object status, so that cache and the
        /// display state are cleared before synchronizing.
        /// </summary>
        private void OnCurrentStatusChanged()
        {
            InvalidateObjectStatus();

            if (IsDirty && Enabled)
            {
                Synchronize(true);
            }
        }

        private void OnEnabledChanged()
        {
            ResetStyle();
        }

        /// <summary>
        /// theNewIsNull holds true when the style is enabled and the new name is non-empty. Traced
        /// through both branches: while enabled, the style is reset whenever the old or the new
        /// name is non-empty. Nothing happens when both names are empty or when the style is
        /// disabled.
        /// </summary>
        private void OnNameChanged(String oldValue, String newValue)
        {
            Boolean theNewIsNull = (_Enabled && !String.IsNullOrEmpty(newValue));

            // Valid name has new value, no current value or vice versa...
            if (_Enabled && (!String.IsNullOrEmpty(oldValue) != theNewIsNull))
            {
                OnEnabledChanged();
            }
            else if (theNewIsNull)
            {
                ResetStyle();
            }
        }

        /// <summary>
        /// Fires once: the handler removes itself, then runs the synchronization that was deferred
        /// because the owner was hidden.
        /// </summary>
        private void OnOwnerVisibleChanged(object sender, EventArgs e)
        {
            RemoveVisibleChangedHandler((IMetroComponent)sender);

            if (IsDirty && Enabled)
            {
                Synchronize(true);
            }
        }

        private void OnStatusesChanged(InteractionStatuses value)
        {
            CurrentStatus = GetAppliedInteractionStatus(value);
        }

        /// <summary>
        /// Nestable. The first pause sets the deferred visibility flag to true, and later skipped
        /// requests can only lower it.
        /// </summary>
        private void PauseSynchronize()
        {
            if (Interlocked.Increment(ref _PauseSynchronize) == 1)
            {
                _ResumeSynchronizeCheckVisibility = true;
            }
        }

        private void RemoveVisibleChangedHandler(IMetroComponent owner)
        {
            if (Interlocked.CompareExchange(ref _ListeningForVisibleChanged, 0, 1) == 1)
            {
                WeakEventManager.RemoveHandler<IMetroComponent, EventHandler>(owner, "VisibleChanged", OnOwnerVisibleChanged);
            }
        }

        /// <summary>
        /// Rebuilds the style while keeping the requested statuses and control states. Fields are
        /// reset directly so no change handlers run, and the object theme cache is cleared. The
        /// saved values are then reapplied through the setters, so they are re-masked against the
        /// theme's support and derive fresh current states. Synchronization is paused around this
        /// so all resulting requests collapse into one at ResumeSynchrnonize. Throws if the owner
        /// is gone.
        /// </summary>
        private void ResetStyle()
        {
            IMetroComponent theOwner;

            if (!TryGetOwner(out theOwner))
            {
                throw new InvalidOperationException("Unable to get owner");
            }

            if (_Enabled)
            {
                InteractionStatuses theStatuses = _Statuses;
                MetroControlStates theControlStates = _ControlStates;

                PauseSynchronize();
                {
                    // Default values...
                    _Statuses = InteractionStatuses.None;
                    _ControlStates = MetroControlStates.Normal;
                    _CurrentStatus = MetroInteractionStatus.None;
                    _CurrentControlState = MetroControlState.Normal;

                    // Reset Theme (dirties required objects) and restore states...
                    InvalidateObjectTheme();

                    // The setter compares against None, so a saved None raises no change; any
                    // other value re-derives CurrentStatus.
                    Statuses = theStatuses;
                    // ORed onto Normal and then masked by SupportedControlStates. For example, a
                    // saved Hover on a tablet keeps at most Normal, because the platform mask
                    // excludes Hover.
                    SetControlStates(theControlStates, true);
                }
                ResumeSynchrnonize();
            }
            else
            {
                // A disabled style only clears its object caches; InvalidateObjectTheme does not
                // synchronize when the style is not enabled.
                InvalidateObjectTheme();
            }
        }

        /// <summary>
        /// Throws when called more times than PauseSynchronize. At the outermost resume, a deferred
        /// synchronization runs if the style is still dirty, using the combined visibility flag.
        /// </summary>
        private void ResumeSynchrnonize()
        {
            int theReceivedState = Interlocked.Decrement(ref _PauseSynchronize);

            if (theReceivedState < 0)
            {
                throw new InvalidOperationException("Synchronization not paused");
            }

            if (theReceivedState == 0)
            {
                if (IsDirty && Enabled)
                {
                    Synchronize(_ResumeSynchronizeCheckVisibility);
                }
            }
        }

        /// <summary>
        /// Asks for a repaint only if an invalidation was skipped during the suspension. The count
        /// is read before the decrement, so nested inner calls read it but only the outermost call
        /// acts.
        /// </summary>
        public void ResumeValidation()
        {
            ResumeValidation(_SkippedInvalidateOwnerCount > 0);
        }

        /// <summary>
        /// Only the call that brings the counter to zero acts. Passing false discards pending
        /// border bits instead of sending them.
        /// </summary>
        public void ResumeValidation(bool invalidateOwner)
        {
            if (Interlocked.Decrement(ref _SuspendValidationCount) == 0)
            {
                Interlocked.Exchange(ref _SkippedInvalidateOwnerCount, 0);

                if (invalidateOwner)
                {
                    TryInvalidateOwner();
                }
                else
                {
                    // Throw away current invalid types...
                    Interlocked.Exchange(ref _CurrentInvalidTypes, 0);
                }
            }
        }

        /// <summary>
        /// When add is true the given flags are set, otherwise they are cleared; either way the
        /// setter masks the result. For example, adding Press to Normal gives Normal|Press, and
        /// CurrentControlState becomes Press.
        /// </summary>
        public void SetControlStates(MetroControlStates value, Boolean add)
        {
            if (add)
            {
                ControlStates |= value;
            }
            else
            {
                ControlStates &= ~value;
            }
        }

        /// <summary>
        /// Nestable; entering the outermost suspension restarts the skipped-invalidation count.
        /// </summary>
        public void SuspendValidation()
        {
            int theReceivedState = Interlocked.Increment(ref _SuspendValidationCount);

            if (theReceivedState == 1)
            {
                Interlocked.Exchange(ref _SkippedInvalidateOwnerCount, 0);
            }
        }

        private void Synchronize(bool checkVisibility)
        {
            Synchronize(null, checkVisibility);
        }

        /// <summary>
        /// Applies the current display state to the owner when the style is dirty. It returns early
        /// while paused (remembering the request), when there is no owner, or when checkVisibility
        /// is set and the owner is hidden; in the last case it waits for VisibleChanged. A
        /// reentrant call during an active pass only marks the style dirty, so the running loop
        /// picks the change up.
        /// </summary>
        private void Synchronize([CanBeNull] IMetroComponent owner, bool checkVisibility)
        {
            ParsedValueContext<MetroObjectStatus> theObjectStatusContext;

            // Tree nodes are always synchronized...
            if (TryGetObjectStatus(out theObjectStatusContext) && theObjectStatusContext != null && theObjectStatusContext.Result.AbsolutePath.Contains("TreeNode"))
            {
                _IsDirtyCount++;
            }

            if (Interlocked.CompareExchange(ref _IsDirtyCount, 0, 0) != 0)
            {
                // Throws if the style is not enabled, before any deferral.
                EnsureEnabled();

                if (Interlocked.CompareExchange(ref _PauseSynchronize, 0, 0) != 0)
                {
                    // Preserve visibility checks when multiple pauses are occurring...
                    _ResumeSynchronizeCheckVisibility = (_ResumeSynchronizeCheckVisibility ? checkVisibility : false);

                    // Example: during a pause, Synchronize(true) and then Synchronize(false) are
                    // skipped; the flag ends false, so the resumed call does not wait for
                    // visibility.
                    Interlocked.Increment(ref _SkippedSynchronizeCount);
                    return;
                }

                if ((owner != null) || TryGetOwner(out owner))
                {
                    if ((checkVisibility) && (!owner.Visible))
                    {
                        AddVisibleChangedHandler(owner);
                        return;
                    }

                    // Only the caller that moves the state from NONE to ACTIVE runs the loop.
                    if (Interlocked.CompareExchange(ref _SynchronizeState, STATE_ACTIVE, STATE_NONE) == STATE_NONE)
                    {
                        bool theIsValidationSuspended = false;

                        try
                        {
                            // Validation is suspended and layout paused for the whole loop, so
                            // repaints caused by applying properties collect into one invalidation
                            // at the end.
                            SuspendValidation();
                            owner.SuspendLayout();

                            try
                            {
                                do
                                {
                                    // The display state is resolved before the counter is cleared.
                                    // Changes raised while resolving therefore cause no extra
                                    // pass, but changes raised while applying it do.
                                    MetroDisplayState theCurrentDisplayState = CurrentDisplayState;

                                    // Reset count...
                                    Interlocked.Exchange(ref _IsDirtyCount, 0);

                                    // A true result marks that the owner needs repainting once
                                    // validation resumes.
                                    if (MetroComponentSynchronization.Synchronize(owner, theCurrentDisplayState))
                                    {
                                        theIsValidationSuspended = true;
                                    }
                                }
                                while (Interlocked.CompareExchange(ref _IsDirtyCount, 0, 0) != 0);
                            }
                            finally
                            {
                                owner.ResumeLayout();
                                // Passes whether any pass asked for a repaint; false discards
                                // pending border bits.
                                ResumeValidation(theIsValidationSuspended);
                            }
                        }
                        finally
                        {
                            // Released in finally, so an exception in a pass does not block later
                            // synchronizations.
                            Interlocked.Exchange(ref _SynchronizeState, STATE_NONE);
                        }
                    }
                    else
                    {
                        // Another pass is active, so this only marks the style dirty; the active
                        // loop's while check then repeats the pass.
                        Interlocked.Increment(ref _IsDirtyCount);
                    }
                }
            }
        }

        /// <summary>
        /// Yields null when the owner is gone or the resolver finds no name.
        /// </summary>
        private Boolean TryGetDefaultStyleName(out String result)
        {
            string theStyleName;
            IMetroComponent theOwner;

            result = ((!TryGetOwner(out theOwner) || !MetroStyleNameResolver.TryGetStyleName(theOwner, out theStyleName)) ? null : theStyleName);
            return ((object)(result) != null);
        }

        /// <summary>
        /// Looks up the object status in the object theme by the current interaction status and
        /// caches it. Success needs both no error and a non-null result. A missing key puts a
        /// KeyNotFoundException in Error rather than throwing it.
        /// </summary>
        private Boolean TryGetObjectStatus(out ParsedValueContext<MetroObjectStatus> result)
        {
            result = new ParsedValueContext<MetroObjectStatus>();

            if (_Enabled == false)
            {
                result.Error = new InvalidOperationException("Style not enabled");
            }
            else if (_ObjectStatus != null)
            {
                result.Result = _ObjectStatus;
            }
            else
            {
                ParsedValueContext<MetroObjectTheme> theObjectThemeContext;

                if (TryGetObjectTheme(out theObjectThemeContext))
                {
                    MetroObjectStatus theObjectStatus;

                    if ((theObjectThemeContext.Result).TryGetValue(_CurrentStatus, out theObjectStatus))
                    {
                        result.Result = _ObjectStatus = theObjectStatus;
                    }
                    else
                    {
                        result.Error = new KeyNotFoundException(String.Format("Key '{0}' does not exist", _CurrentStatus));
                    }
                }
                else if ((object)(theObjectThemeContext.Error) != null)
                {
                    result.Error = theObjectThemeContext.Error;
                }
            }

            return ((object)(result.Error) == null && (object)(result.Result) != null);
        }

        /// <summary>
        /// Looks up the object theme in the theme by style name and caches it. Reading Theme here
        /// throws ObjectDisposedException after CleanUp instead of reporting an error.
        /// </summary>
        private Boolean TryGetObjectTheme(out ParsedValueContext<MetroObjectTheme> result)
        {
            result = new ParsedValueContext<MetroObjectTheme>();

            if (_Enabled == false)
            {
                result.Error = new InvalidOperationException("Style not enabled");
            }
            else if (_ObjectTheme != null)
            {
                result.Result = _ObjectTheme;
            }
            else if (String.IsNullOrEmpty(_Name))
            {
                result.Error = new InvalidOperationException("Style name not set");
            }
            else
            {
                MetroObjectTheme theObjectTheme;

                if (Theme.TryGetValue(_Name, out theObjectTheme))
                {
                    result.Result = _ObjectTheme = theObjectTheme;
                }
                else
                {
                    result.Error = new KeyNotFoundException(String.Format("Key '{0}' does not exist", _Name));
                }
            }

            return ((object)(result.Error) == null && (object)(result.Result) != null);
        }

        /// <summary>
        /// Returns false both after CleanUp and once the owner has been collected, unlike Owner,
        /// which throws in the latter case.
        /// </summary>
        private bool TryGetOwner(out IMetroComponent owner)
        {
            owner = (_WeakOwner != null ? _WeakOwner.Target as IMetroComponent : null);

            return (owner != null);
        }

        /// <summary>
        /// Caches the manager's theme on first use; InvalidateTheme clears the cache so the next
        /// read picks up the manager's current theme.
        /// </summary>
        private Boolean TryGetTheme(out MetroTheme result)
        {
            result = _Theme;

            if (result == null)
            {
                MetroThemeManager theThemeManager;

                if (TryGetThemeManager(out theThemeManager))
                {
                    result = _Theme = theThemeManager.Theme;
                }
            }

            return ((object)(result) != null);
        }

        private Boolean TryGetThemeManager(out MetroThemeManager result)
        {
            result = _ThemeManager;

            return ((object)(result) != null);
        }

        /// <summary>
        /// While validation is suspended it counts the request instead of repainting, so
        /// ResumeValidation knows a repaint is owed.
        /// </summary>
        private void TryInvalidateOwner()
        {
            IMetroComponent theOwner;

            if (ValidationSuspended)
            {
                Interlocked.Increment(ref _SkippedInvalidateOwnerCount);
            }
            else if (TryGetOwner(out theOwner))
            {
                InvalidateOwner(theOwner);
            }
        }

        #endregion

        #region Handlers/Appliers

        /// <summary>
        /// The flag ensures a single subscription; RemoveDisposedHandler resets it.
        /// </summary>
        private void AddDisposedHandler(IMetroComponent owner)
        {
            if (Interlocked.CompareExchange(ref _ListeningToDisposed, 1, 0) == 0)
            {
                WeakEventManager.AddHandler<IMetroComponent, EventHandler>(owner, "Disposed", OnOwnerDisposed);
            }
        }
        
        private void RemoveDisposedHandler(IMetroComponent owner)
        {
            if (Interlocked.CompareExchange(ref _ListeningToDisposed, 0, 1) == 1)
            {
                WeakEventManager.RemoveHandler<IMetroComponent, EventHandler>(owner, "Disposed", OnOwnerDisposed);
            }
        }

        /// <summary>
        /// The sender is passed on so CleanUp can unhook handlers from it and remove it from the
        /// manager's monitored set.
        /// </summary>
        private void OnOwnerDisposed(object sender, EventArgs e)
        {
            IMetroComponent theOwner = (IMetroComponent)sender;

            CleanUp(theOwner);
        }

        #endregion

        #region Static members

        /// <summary>
        /// On tablets Hover is excluded, leaving Normal, Press and Disabled; elsewhere all states
        /// are allowed.
        /// </summary>
        private static MetroControlStates PlatformSupportedStates
        {
            get
            {
                return (AppConfig.IsTablet ? (MetroControlStates.Normal | MetroControlStates.Press | MetroControlStates.Disabled) : (MetroControlStates.All));
            }
        }

        /// <summary>
        /// Picks one state by priority: Disabled, Press, Hover, Normal. For example, Hover|Press
        /// gives Press and Disabled|Press gives Disabled.
        /// </summary>
        private static MetroControlState GetAppliedControlState(MetroControlStates value)
        {
            MetroControlState theAppliedState;

            if ((value & MetroControlStates.Disabled) == MetroControlStates.Disabled)
            {
                theAppliedState = MetroControlState.Disabled;
            }
            else if ((value & MetroControlStates.Press) == MetroControlStates.Press)
            {
                theAppliedState = MetroControlState.Press;
            }
            else if ((value & MetroControlStates.Hover) == MetroControlStates.Hover)
            {
                theAppliedState = MetroControlState.Hover;
            }
            else
            {
                theAppliedState = MetroControlState.Normal;
            }

            return theAppliedState;
        }

        /// <summary>
        /// Returns None for None. Otherwise the first group hit among errors, warnings and
        /// highlights wins, and within that group the highest-numbered flag set wins. For example,
        /// Warning2|Warning6|Highlight1 gives Warning6, and Error1|Warning8 gives Error1. A mask
        /// hit with no numbered flag throws InvalidOperationException, and a nonzero value outside
        /// all three masks throws NotSupportedException.
        /// </summary>
        private static MetroInteractionStatus GetAppliedInteractionStatus(InteractionStatuses value)
        {
            MetroInteractionStatus theAppliedStatus;

            if (value == InteractionStatuses.None)
            {
                theAppliedStatus = MetroInteractionStatus.None;
            }
            else if ((value & InteractionStatuses.ErrorMask) != 0)
            {
                if ((value & InteractionStatuses.Error8) == InteractionStatuses.Error8)
                {
                    theAppliedStatus = MetroInteractionStatus.Error8;
                }
                else if ((value & InteractionStatuses.Error7) == InteractionStatuses.Error7)
                {
                    theAppliedStatus = MetroInteractionStatus.Error7;
                }
                else if ((value & InteractionStatuses.Error6) == InteractionStatuses.Error6)
                {
                    theAppliedStatus = MetroInteractionStatus.Error6;
                }
                else if ((value & InteractionStatuses.Error5) == InteractionStatuses.Error5)
                {
                    theAppliedStatus = MetroInteractionStatus.Error5;
                }
                else if ((value & InteractionStatuses.Error4) == InteractionStatuses.Error4)
                {
                    theAppliedStatus = MetroInteractionStatus.Error4;
                }
                else if ((value & InteractionStatuses.Error3) == InteractionStatuses.Error3)
                {
                    theAppliedStatus = MetroInteractionStatus.Error3;
                }
                else if ((value & InteractionStatuses.Error2) == InteractionStatuses.Error2)
                {
                    theAppliedStatus = MetroInteractionStatus.Error2;
                }
                else if ((value & InteractionStatuses.Error1) == InteractionStatuses.Error1)
                {
                    theAppliedStatus = MetroInteractionStatus.Error1;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            else if ((value & InteractionStatuses.WarningMask) != 0)
            {
                if ((value & InteractionStatuses.Warning8) == InteractionStatuses.Warning8)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning8;
                }
                else if ((value & InteractionStatuses.Warning7) == InteractionStatuses.Warning7)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning7;
                }
                else if ((value & InteractionStatuses.Warning6) == InteractionStatuses.Warning6)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning6;
                }
                else if ((value & InteractionStatuses.Warning5) == InteractionStatuses.Warning5)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning5;
                }
                else if ((value & InteractionStatuses.Warning4) == InteractionStatuses.Warning4)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning4;
                }
                else if ((value & InteractionStatuses.Warning3) == InteractionStatuses.Warning3)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning3;
                }
                else if ((value & InteractionStatuses.Warning2) == InteractionStatuses.Warning2)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning2;
                }
                else if ((value & InteractionStatuses.Warning1) == InteractionStatuses.Warning1)
                {
                    theAppliedStatus = MetroInteractionStatus.Warning1;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            else if ((value & InteractionStatuses.HighlightMask) != 0)
            {
                if ((value & InteractionStatuses.Highlight8) == InteractionStatuses.Highlight8)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight8;
                }
                else if ((value & InteractionStatuses.Highlight7) == InteractionStatuses.Highlight7)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight7;
                }
                else if ((value & InteractionStatuses.Highlight6) == InteractionStatuses.Highlight6)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight6;
                }
                else if ((value & InteractionStatuses.Highlight5) == InteractionStatuses.Highlight5)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight5;
                }
                else if ((value & InteractionStatuses.Highlight4) == InteractionStatuses.Highlight4)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight4;
                }
                else if ((value & InteractionStatuses.Highlight3) == InteractionStatuses.Highlight3)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight3;
                }
                else if ((value & InteractionStatuses.Highlight2) == InteractionStatuses.Highlight2)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight2;
                }
                else if ((value & InteractionStatuses.Highlight1) == InteractionStatuses.Highlight1)
                {
                    theAppliedStatus = MetroInteractionStatus.Highlight1;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            else
            {
                throw new NotSupportedException();
            }

            return theAppliedStatus;
        }

        /// <summary>
        /// Only Controls whose window handle already exists qualify. IsHandleCreated is checked
        /// first because reading Handle would create the window.
        /// </summary>
        private static Boolean TryGetOwnerHandle(IMetroComponent owner, out IntPtr handle)
        {
            handle = IntPtr.Zero;

            Control theOwnerControl = owner as Control;

            if ((object)(theOwnerControl) != null)
            {
                if (theOwnerControl.IsHandleCreated)
                {
                    handle = theOwnerControl.Handle;
                }
            }

            return (handle != IntPtr.Zero);
        }

        #endregion

        #region Abstraction

        /// <summary>
        /// Marks dirty even when disabled, but records the pending border bit and value only when
        /// enabled. The message goes out now, or after validation resumes.
        /// </summary>
        public void OnBorderColorChanged(BorderColors value)
        {
            Interlocked.Increment(ref _IsDirtyCount);

            if (Enabled)
            {
                _CurrentInvalidTypes |= INVALIDATE_BORDER_COLOR;
                _InvalidateBorderColor = value;

                TryInvalidateOwner();
            }
        }

        public void OnBorderThicknessChanged(Padding value)
        {
            Interlocked.Increment(ref _IsDirtyCount);

            if (Enabled)
            {
                _CurrentInvalidTypes |= INVALIDATE_BORDER_THICKNESS;
                _InvalidateBorderThickness = value;

                TryInvalidateOwner();
            }
        }

        /// <summary>
        /// Repaints only when the owner currently has focus. Unlike TryInvalidateOwner, a repaint
        /// blocked by suspended validation is not counted for later.
        /// </summary>
        public void OnDisplayFocusChanged()
        {
            Interlocked.Increment(ref _IsDirtyCount);

            IMetroComponent theOwner;

            if (Enabled && TryGetOwner(out theOwner))
            {
                if (theOwner.Focused)
                {
                    InvalidateOwner(theOwner);
                }
            }
        }

        /// <summary>
        /// Marks dirty and requests a repaint, which is deferred while validation is suspended.
        /// </summary>
        public void OnPropertyChanged()
        {
            Interlocked.Increment(ref _IsDirtyCount);

            if (Enabled)
            {
                TryInvalidateOwner();
            }
        }

        /// <summary>
        /// Works like OnBorderColorChanged, using the selected border color bit and value.
        /// </summary>
        public void OnSelectedBorderColorChanged(BorderColors value)
        {
            Interlocked.Increment(ref _IsDirtyCount);

            if (Enabled)
            {
                _CurrentInvalidTypes |= INVALIDATE_SELECTED_BORDER_COLOR;
                _InvalidateSelectedBorderColor = value;

                TryInvalidateOwner();
            }
        }

        /// <summary>
        /// Works like OnBorderThicknessChanged, using the selected border thickness bit and value.
        /// </summary>
        public void OnSelectedBorderThicknessChanged(Padding value)
        {
            Interlocked.Increment(ref _IsDirtyCount);

            if (Enabled)
            {
                _CurrentInvalidTypes |= INVALIDATE_SELECTED_BORDER_THICKNESS;
                _InvalidateSelectedBorderThickness = value;

                TryInvalidateOwner();
            }
        }

        /// <summary>
        /// Requires the owner to implement IMetroText, since the cast throws otherwise; it repaints
        /// only when the text is null or empty.
        /// </summary>
        public void OnWatermarkPropertyChanged()
        {
            Interlocked.Increment(ref _IsDirtyCount);

            IMetroComponent theOwner;

            if (Enabled && TryGetOwner(out theOwner))
            {
                if (String.IsNullOrEmpty(((IMetroText)(theOwner)).Text))
                {
                    InvalidateOwner(theOwner);
                }
            }
        }

        #endregion
    }
}
