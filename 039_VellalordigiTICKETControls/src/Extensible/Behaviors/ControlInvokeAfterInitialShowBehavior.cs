/*
 * Delays the base class's initial-show action: when the control is first shown, a timer is started
 * instead, and its callback disposes the timer and hands the base action to the component's
 * InvokeSync. Disposing the behavior first releases a pending timer.
 */
using System;
using System.Native;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;

using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors {
    internal class ControlInvokeAfterInitialShowBehavior<TComponent> : ControlInvokeOnInitialShowBehavior<TComponent>, IDisposable where TComponent : System.Windows.Forms.Control, ISynchronizable, IExtensibleObject<TComponent> {
        public ControlInvokeAfterInitialShowBehavior(Action parameterlessAction, WM checkIsShownOnMessage) : base(parameterlessAction, checkIsShownOnMessage) {}

        public ControlInvokeAfterInitialShowBehavior(Action<TComponent> action, WM checkIsShownOnMessage) : base(action, checkIsShownOnMessage) {}

        public void Dispose() {
            Dispose(true); // Finalizerless single-pass disposal, according to http://msdn.microsoft.com/en-us/library/b1yfkh5e(v=VS.100).aspx
            GC.SuppressFinalize(this);
        }

        protected override void OnInitialShow(TComponent component) {
            // Overriding here stops the base action running at once; the component is passed as
            // timer state for the callback to cast back.
            _InitialShowDelayTimer = new SafeTimer(OnInitialShowDelayed, component, _Delay, TimeSpan.FromMilliseconds(-1));
        }

        private void OnInitialShowDelayed(object value) {
            // Cleared first so a later Dispose(bool) finds null and skips the timer.
            _InitialShowDelayTimer.Dispose();
            _InitialShowDelayTimer = null;

            TComponent component = (TComponent)value;
            // InvokeSync runs the base handler through the component's own synchronization rather
            // than directly in the timer callback.
            component.InvokeSync(new Action<TComponent>(OnInitialShowDelayedSynced), component);
        }

        private void OnInitialShowDelayedSynced(TComponent component) {
            base.OnInitialShow(component);
        }
        
        private static readonly TimeSpan _Delay = TimeSpan.FromSeconds(300); // Wait five minutes after the control first becomes visible before invoking the action.

        private SafeTimer _InitialShowDelayTimer;

        ~ControlInvokeAfterInitialShowBehavior() {
            Dispose(false); // Basic finalizer pattern
        }

        /// <summary>
        /// Only explicit disposal touches the timer; the finalizer path releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // Disposable types implemented by CLR are listed below.
                if (_InitialShowDelayTimer != null) { _InitialShowDelayTimer.Dispose(); }
            }
        }
    }
}
