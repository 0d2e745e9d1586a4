using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Threading {
    /// <summary>
    /// A timer implementation wrapping a <see cref="System.Threading.Timer"/>
    /// </summary>
    public sealed class SafeTimer : IDisposable {
        /// <summary>
        /// Gets or sets the exception handling flag; defaults to <c>true</c>
        /// </summary>
        public Boolean HandleExceptions { get; set; }
        #region Infinite

        /// <summary>
        /// Represents Infinite duration
        /// </summary>
        public static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);

        #endregion Infinite

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="SafeTimer"/> wrapping a <see cref="System.Threading.Timer"/>
        /// </summary>
        /// <param name="callback">Callback to invoke after the <see cref="dueTime"/></param>
        public SafeTimer(TimerCallback callback)
            : this(callback, null, Timeout.Infinite, Timeout.Infinite) { }
        /// <summary>
        /// Creates a new instance of <see cref="SafeTimer"/> wrapping a <see cref="System.Threading.Timer"/>
        /// </summary>
        /// <param name="callback">Callback to invoke after the <see cref="dueTime"/></param>
        /// <param name="state">State to pass to the <paramref name="callback"/></param>
        public SafeTimer(TimerCallback callback, Object state)
            : this(callback, state, Timeout.Infinite, Timeout.Infinite) { }
        /// <summary>
        /// Creates a new instance of <see cref="SafeTimer"/> wrapping a <see cref="System.Threading.Timer"/>
        /// </summary>
        /// <param name="callback">Callback to invoke after the <see cref="dueTime"/></param>
        /// <param name="state">State to pass to the <paramref name="callback"/></param>
        /// <param name="dueTime">Amount of milliseconds to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of milliseconds to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public SafeTimer(TimerCallback callback, Object state, Int64 dueTime, Int64 period) {
            HandleExceptions = true;
            _Callback = callback ?? throw new ArgumentNullException(nameof(callback));
            _Timer = new Timer(OnTimerCallback, state, dueTime, period);
        }
        /// <summary>
        /// Creates a new instance of <see cref="SafeTimer"/> wrapping a <see cref="System.Threading.Timer"/>
        /// </summary>
        /// <param name="callback">Callback to invoke after the <see cref="dueTime"/></param>
        /// <param name="state">State to pass to the <paramref name="callback"/></param>
        /// <param name="dueTime">Amount of milliseconds to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of milliseconds to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public SafeTimer(TimerCallback callback, Object state, Int32 dueTime, Int32 period)
            : this(callback, state, (Int64)dueTime, (Int64)period) { }
        /// <summary>
        /// Creates a new instance of <see cref="SafeTimer"/> wrapping a <see cref="System.Threading.Timer"/>
        /// </summary>
        /// <param name="callback">Callback to invoke after the <see cref="dueTime"/></param>
        /// <param name="state">State to pass to the <paramref name="callback"/></param>
        /// <param name="dueTime">Amount of time to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of time to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public SafeTimer(TimerCallback callback, Object state, TimeSpan dueTime, TimeSpan period)
            : this(callback, state, (Int64)dueTime.TotalMilliseconds, (Int64)period.TotalMilliseconds) { }
        /// <summary>
        /// Creates a new instance of <see cref="SafeTimer"/> wrapping a <see cref="System.Threading.Timer"/>
        /// </summary>
        /// <param name="callback">Callback to invoke after the <see cref="dueTime"/></param>
        /// <param name="state">State to pass to the <paramref name="callback"/></param>
        /// <param name="dueTime">Amount of milliseconds to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of milliseconds to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public SafeTimer(TimerCallback callback, Object state, UInt32 dueTime, UInt32 period)
            : this(callback, state, (Int64)dueTime, (Int64)period) { }

        /// <summary>
        /// Releases resources occupied by this <see cref="SafeTimer"/> instance
        /// </summary>
        ~SafeTimer() {
            Dispose(false);
        }
        /// <summary>
        /// Releases resources occupied by this <see cref="SafeTimer"/> instance
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(Boolean disposing) {
            if (disposing && _Timer != null) {
                _Timer.Dispose();
                _Timer = null;
            }
            _Callback = null;
        }

        #endregion Constructor
        #region Change
        /// <summary>
        /// Changes the time fields for the timer
        /// </summary>
        /// <param name="dueTime">Amount of milliseconds to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of milliseconds to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public Boolean Change(Int64 dueTime, Int64 period) {
            if (_Timer == null)
                return false;
            return _Timer.Change((UInt32)dueTime, (UInt32)period);
        }
        /// <summary>
        /// Changes the time fields for the timer
        /// </summary>
        /// <param name="dueTime">Amount of milliseconds to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of milliseconds to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public Boolean Change(Int32 dueTime, Int32 period)
            => Change((Int64)dueTime, (Int64)period);
        /// <summary>
        /// Changes the time fields for the timer
        /// </summary>
        /// <param name="dueTime">Amount of time to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of time to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public Boolean Change(TimeSpan dueTime, TimeSpan period)
            => Change((Int64)dueTime.TotalMilliseconds, (Int64)period.TotalMilliseconds);
        /// <summary>
        /// Changes the time fields for the timer
        /// </summary>
        /// <param name="dueTime">Amount of milliseconds to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <param name="period">Amount of milliseconds to left of the <paramref name="callback"/> until each subsequent invocation</param>
        public Boolean Change(UInt32 dueTime, UInt32 period)
            => Change((Int64)dueTime, (Int64)period);
        /// <summary>
        /// Fires the callback once, after <paramref name="dueTime"/> (the field app's callers start and stop the timer)
        /// </summary>
        public Boolean StartSingle(TimeSpan dueTime) => Change(dueTime, Infinite);
        /// <summary>
        /// Fires the callback every <paramref name="period"/>, the first time after one period
        /// </summary>
        public Boolean StartRecurring(TimeSpan period) => Change(period, period);
        /// <summary>
        /// Stops the timer until it is started or changed again
        /// </summary>
        public Boolean Stop() => Change(Infinite, Infinite);
        #endregion Change

        #region Event Handling

        /// <summary>
        /// Timer callback
        /// </summary>
        /// <param name="state"></param>
        private void OnTimerCallback(Object state) {
            TimerCallback callback = _Callback;
            if (callback != null) {
#if DEBUG
                Debug.WriteLine("{0}.OnTimerCallback({1}) {2}", GetType().Name, state, _Callback.Method.Name);
#endif
                try {
                    callback(state);
                } catch (Exception ex) when (HandleExceptions) {
                    Debug.WriteLine("{0}.OnTimerCallback({1}) {2}", GetType().Name, state, ex);
                }
            }
        }

        #endregion Event Handling

        #region Fields
        private TimerCallback _Callback;
        private Timer _Timer;
        #endregion Fields
        #region InvokeSingle

        private static IList<SafeTimerWrapper> _Wrappers = new List<SafeTimerWrapper>();

        /// <summary>
        /// Wraps a singular instance of callback similar to the use of JavaScript's setTimeout callback
        /// </summary>
        /// <param name="action">Callback to invoke after the <see cref="dueTime"/></param>
        /// <param name="dueTime">Amount of time to left of the <paramref name="callback"/> until the the first invocation</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="dueTime"/> must have a value of greater than <seealso cref="TimeSpan.Zero"/> or it is thrown</exception>
        public static void InvokeSingle(Action action, TimeSpan dueTime) {
            if (dueTime < TimeSpan.Zero) {
                throw new ArgumentOutOfRangeException("dueTime");
            }
            new SafeTimerWrapper().Invoke(action, dueTime);
        }

        #region SafeTimerWrapper
        private class SafeTimerWrapper : IDisposable {
            private SafeTimer _Timer;

            public void Dispose() {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            public void Invoke(Action action, TimeSpan dueTime) {
                lock (_Wrappers) _Wrappers.Add(this);
                _Timer = new SafeTimer(OnAlert, action, dueTime, Infinite);
            }
            private void OnAlert(Object state) {
                Dispose();
                Action action = (Action)state;
                action();
            }

            ~SafeTimerWrapper() {
                Dispose(false);
            }
            private void Dispose(Boolean disposing) {
                if (_Timer != null) {
                    _Timer.Dispose();
                    _Timer = null;
                }
                lock (_Wrappers) _Wrappers.Remove(this);
            }
        }
        #endregion SafeTimerWrapper
        #endregion InvokeSingle

    }
    }
