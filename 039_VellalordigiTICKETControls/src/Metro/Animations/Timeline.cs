/*
 * Holds the timing settings shared by animations, together with the Completed event. BeginTime and
 * Duration call their virtual change hooks only when the value really changes. AutoReverse,
 * RepeatBehavior and SpeedRatio are stored without any hook. OnCompleted is where the event is
 * raised, for subclasses to call.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Animations {
    internal abstract class Timeline : ITimeline {
        private Nullable<TimeSpan> _BeginTime;
        private TimeSpan _Duration;
        private EventHandler _EventHandler;

        public event EventHandler Completed {
            // Lock-free add: the handler is combined with a snapshot and swapped in only if the
            // field still holds that snapshot. Otherwise the loop retries with the value another
            // thread stored, so concurrent subscriptions are not lost.
            add {
                EventHandler oldHandler = _EventHandler;
                EventHandler newHandler;
                do {
                    newHandler = oldHandler;
                    EventHandler combinedHandler = (EventHandler)Delegate.Combine(newHandler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler, combinedHandler, newHandler);
                } while(oldHandler != newHandler);
            }
            // Uses the same retry loop as add, but with Delegate.Remove; removing a handler that
            // was never subscribed leaves the list as it was.
            remove {
                EventHandler oldHandler = _EventHandler;
                EventHandler newHandler;
                do {
                    newHandler = oldHandler;
                    EventHandler removedHandler = (EventHandler)Delegate.Remove(newHandler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler, removedHandler, newHandler);
                } while(oldHandler != newHandler);
            }
        }

        public bool AutoReverse { get; set; }

        public Nullable<TimeSpan> BeginTime {
            get {
                return _BeginTime;
            }
            set {
                // The lifted comparison on Nullable treats null-to-null as no change, so no hook
                // fires in that case.
                if(_BeginTime != value) {
                    _BeginTime = value;
                    OnBeginTimeChanged(value);
                }
            }
        }

        public TimeSpan Duration {
            get {
                return _Duration;
            }
            set {
                if(_Duration != value) {
                    _Duration = value;
                    OnDurationChanged(value);
                }
            }
        }

        public RepeatBehavior RepeatBehavior { get; set; }
        public double SpeedRatio { get; set; }

        protected virtual void OnBeginTimeChanged(Nullable<TimeSpan> value) {
        }

        protected virtual void OnCompleted() {
            // The handler is copied to a local so that a concurrent unsubscribe cannot null the
            // field between the check and the call.
            EventHandler handler = _EventHandler;
            if(handler != null) handler(this, EventArgs.Empty);
        }
        
        protected virtual void OnDurationChanged(TimeSpan value) {
        }
    }
}
