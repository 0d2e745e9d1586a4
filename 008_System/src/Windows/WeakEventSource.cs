/*
 * Base for listeners to an event on a source held only through a weak reference, so listening does
 * not keep the source alive. The constructor builds one delegate of the event's handler type bound
 * to the derived class's OnEvent, and StartListening and StopListening attach and detach that same
 * delegate. A null source stands for a static event: IsAlive then stays true, and TryGetSource
 * succeeds with null, which EventInfo accepts as the target of a static event.
 */
using System;
using System.Reflection;

namespace System.Windows
{
    internal abstract class WeakEventSource
    {
        private Delegate _EventHandler;
        private WeakReference _WeakSource;
        private EventInfo _EventInfo;

        public abstract void OnEvent(object sender, EventArgs e);

        public string EventName
        {
            get { return this.EventInfo.Name; }
        }

        public Type SourceType
        {
            get { return this.EventInfo.DeclaringType; }
        }

        protected EventInfo EventInfo
        {
            get { return this._EventInfo; }
            private set { this._EventInfo = value; }
        }

        public bool IsAlive
        {
            get { return this._WeakSource == null || this._WeakSource.IsAlive; }
        }

        protected WeakEventSource(object source, EventInfo eventInfo)
        {
            if (source != null)
            {
                this._WeakSource = new WeakReference(source);
            }
            this.EventInfo = eventInfo;
            // The binding requires OnEvent's signature to be compatible with the event's delegate
            // type; otherwise CreateDelegate throws.
            this._EventHandler = Delegate.CreateDelegate(
                eventInfo.EventHandlerType,
                this,
                this.GetType().GetMethod("OnEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
        }

        protected void StartListening(object source)
        {
            this.EventInfo.AddEventHandler(source, this._EventHandler);
        }

        protected void StopListening(object source)
        {
            this.EventInfo.RemoveEventHandler(source, this._EventHandler);
        }

        public bool TryGetSource(out object result)
        {
            bool found;
            if (this._WeakSource == null)
            {
                found = true;
                result = null;
            }
            else if ((result = this._WeakSource.Target) != null)
            {
                found = true;
            }
            else
            {
                found = false;
                result = null;
            }
            return found;
        }
    }
}
