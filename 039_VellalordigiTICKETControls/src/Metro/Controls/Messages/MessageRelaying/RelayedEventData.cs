/*
 * Describes one relayed event: the source message id, its EventArgs and a required target. A
 * generic layer adds an event-type value and typed views of the args and target. Subclasses
 * implement InvokeRelay to deliver the event to the target.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
    internal abstract class RelayedEventData {
        public abstract void InvokeRelay();

        public EventArgs EventArgs { get; private set; }
        public int MessageId { get; private set; }
        public object Target { get; private set; }

        protected RelayedEventData(int messageId, EventArgs eventArgs, [NotNull] object target) {
            // Every subclass passes through this check, so a null target fails here before any
            // type-specific constructor code runs.
            if(target == null) throw new ArgumentNullException("target");
            MessageId = messageId;
            EventArgs = eventArgs;
            Target = target;
        }
    }

    internal abstract class RelayedEventData<TTarget, TEventType, TEventArgs> : RelayedEventData where TTarget : class, Internal.IMetroComponent where TEventType : struct where TEventArgs : EventArgs {
        /// <summary>
        /// The typed views hide the base members and cast the stored values. The constructor
        /// accepts only TEventArgs and TTarget, so the casts hold; args passed as null stay null.
        /// </summary>
        public new TEventArgs EventArgs { get { return (TEventArgs)base.EventArgs; } }
        public TEventType EventType { get; private set; }
        public new TTarget Target { get { return (TTarget)base.Target; } }

        protected RelayedEventData(int messageId, TEventType eventType, TEventArgs eventArgs, [NotNull] TTarget target) : base(messageId, eventArgs, target) {
            EventType = eventType;
        }
    }
}
