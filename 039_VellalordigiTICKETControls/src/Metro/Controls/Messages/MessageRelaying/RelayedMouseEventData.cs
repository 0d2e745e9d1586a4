/*
 * Delivers a relayed mouse event to its target. The generic class maps each RelayedMouseEventType
 * to one or two abstract relay calls, passing the HandledMouseEventArgs where the event carries
 * mouse data. The non-generic class implements those calls for IRelayMouse by forwarding to the
 * matching OnRelay methods. The args object is the one stored in the data, so anything a handler
 * changes on it is visible to the caller after InvokeRelay.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
    internal abstract class RelayedMouseEventData<TTarget> : RelayedEventData<TTarget, RelayedMouseEventType, HandledMouseEventArgs> where TTarget : class, Internal.IMetroComponent {
        /// <summary>
        /// Sealed, so every subclass shares this dispatch and only supplies the per-event calls.
        /// </summary>
        public sealed override void InvokeRelay() {
            TTarget target = Target;
            // Enter, leave and hover carry no args; every other event type passes the stored
            // HandledMouseEventArgs.
            switch(EventType) {
            case RelayedMouseEventType.Enter:
                RelayMouseEnter(target);
                break;
            case RelayedMouseEventType.Leave:
                RelayMouseLeave(target);
                break;
            case RelayedMouseEventType.Down:
                RelayMouseDown(target, EventArgs);
                break;
            case RelayedMouseEventType.Up:
                RelayMouseUp(target, EventArgs);
                break;
            case RelayedMouseEventType.Hover:
                RelayMouseHover(target);
                break;
            case RelayedMouseEventType.Move:
                RelayMouseMove(target, EventArgs);
                break;
            case RelayedMouseEventType.Wheel:
                RelayMouseWheel(target, EventArgs);
                break;
            // A click raises the args-carrying call before the plain one, and a double click
            // follows the same order.
            case RelayedMouseEventType.Click:
                RelayMouseClick(target, EventArgs);
                RelayClick(target);
                break;
            case RelayedMouseEventType.DoubleClick:
                RelayMouseDoubleClick(target, EventArgs);
                RelayDoubleClick(target);
                break;
            // None and any undefined value end up here, so invoking data whose type is None throws
            // ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// There is one hook per delivered call, so a target gets separate Click and MouseClick
        /// notifications, and likewise for double clicks.
        /// </summary>
        protected abstract void RelayClick(TTarget target);
        protected abstract void RelayDoubleClick(TTarget target);
        protected abstract void RelayMouseClick(TTarget target, HandledMouseEventArgs eventArgs);
        protected abstract void RelayMouseDoubleClick(TTarget target, HandledMouseEventArgs eventArgs);
        protected abstract void RelayMouseDown(TTarget target, HandledMouseEventArgs eventArgs);
        protected abstract void RelayMouseEnter(TTarget target);
        protected abstract void RelayMouseHover(TTarget target);
        protected abstract void RelayMouseLeave(TTarget target);
        protected abstract void RelayMouseMove(TTarget target, HandledMouseEventArgs eventArgs);
        protected abstract void RelayMouseUp(TTarget target, HandledMouseEventArgs eventArgs);
        protected abstract void RelayMouseWheel(TTarget target, HandledMouseEventArgs eventArgs);

        protected RelayedMouseEventData(int messageId, RelayedMouseEventType relayedMouseEventType, HandledMouseEventArgs eventArgs, [NotNull] TTarget target) : base(messageId, relayedMouseEventType, eventArgs, target) {
        }
    }

    internal class RelayedMouseEventData : RelayedMouseEventData<IRelayMouse> {
        public RelayedMouseEventData(int messageId, RelayedMouseEventType relayedMouseEventType, HandledMouseEventArgs eventArgs, [NotNull] IRelayMouse target) : base(messageId, relayedMouseEventType, eventArgs, target) {
            // The null check repeats the one already made in RelayedEventData for the same
            // argument.
            if(target == null) throw new ArgumentNullException("target");
        }

        /// <summary>
        /// Each override rejects a null target and then forwards to the IRelayMouse method for the
        /// same event, passing the args along unchanged where there are any.
        /// </summary>
        protected override void RelayClick([NotNull] IRelayMouse target) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayClick();
        }

        protected override void RelayDoubleClick([NotNull] IRelayMouse target) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayDoubleClick();
        }

        protected override void RelayMouseClick([NotNull] IRelayMouse target, HandledMouseEventArgs eventArgs) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseClick(eventArgs);
        }
        
        protected override void RelayMouseDoubleClick([NotNull] IRelayMouse target, HandledMouseEventArgs eventArgs) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseDoubleClick(eventArgs);
        }

        protected override void RelayMouseDown([NotNull] IRelayMouse target, HandledMouseEventArgs eventArgs) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseDown(eventArgs);
        }

        protected override void RelayMouseEnter([NotNull] IRelayMouse target) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseEnter();
        }

        protected override void RelayMouseHover([NotNull] IRelayMouse target) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseHover();
        }

        protected override void RelayMouseLeave([NotNull] IRelayMouse target) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseLeave();
        }

        protected override void RelayMouseMove([NotNull] IRelayMouse target, HandledMouseEventArgs eventArgs) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseMove(eventArgs);
        }

        protected override void RelayMouseUp([NotNull] IRelayMouse target, HandledMouseEventArgs eventArgs) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseUp(eventArgs);
        }

        protected override void RelayMouseWheel([NotNull] IRelayMouse target, HandledMouseEventArgs eventArgs) {
            if(target == null) throw new ArgumentNullException("target");
            target.OnRelayMouseWheel(eventArgs);
        }
    }
}
