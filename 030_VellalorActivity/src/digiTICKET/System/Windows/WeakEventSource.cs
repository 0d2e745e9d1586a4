/*
 * Base for an object that listens to one event through a single delegate while holding the event
 * source only weakly. The constructor builds a delegate of the event's handler type that is bound
 * to this instance's InvokeEvent. StartListening and StopListening attach and detach that same
 * delegate, and each raised event reaches the derived OnEvent. With a null source, the object
 * counts as always alive.
 */
using System;
using Reflection = System.Reflection;

namespace Vellalor.Activity.digiTICKET.System.Windows
{
    internal abstract class WeakEventSource
    {
        private Delegate _EventHandler;
        private WeakReference _WeakSource;
        protected abstract void OnEvent(object sender, EventArgs e);

        protected Reflection.EventInfo EventInfo { get; private set; }
        public string EventName
        {
            get { return EventInfo.Name; }
        }
        public bool IsAlive
        {
            get { return _WeakSource == null || _WeakSource.IsAlive; }
        }
        public Type SourceType
        {
            get { return EventInfo.DeclaringType; }
        }

        protected WeakEventSource(object source, Reflection.EventInfo eventInfo)
        {
            if (source != null)
            {
                _WeakSource = new WeakReference(source);
            }
            EventInfo = eventInfo;

            // CreateDelegate throws if the event's handler type cannot bind to InvokeEvent's
            // (object, EventArgs) parameters. Once attached, this delegate lets the source keep
            // this instance alive, while this instance holds the source only weakly.
            _EventHandler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, _InvokeEventMethod);
        }

        public void InvokeEvent(object sender, EventArgs e)
        {
            OnEvent(sender, e);
        }

        protected void StartListening(object source)
        {
            EventInfo.AddEventHandler(source, _EventHandler);
        }

        protected void StopListening(object source)
        {
            EventInfo.RemoveEventHandler(source, _EventHandler);
        }

        public bool TryGetSource(out object result)
        {
            bool success;

            // There are three outcomes: no source gives true with null, a live source gives true
            // with its target, and a collected source gives false.
            if (_WeakSource == null)
            {
                success = true;
                result = null;
            }
            else if (_WeakSource.IsAlive)
            {
                success = true;
                result = _WeakSource.Target;
            }
            else
            {
                success = false;
                result = null;
            }

            return success;
        }

        private static Reflection.MethodInfo _InvokeEventMethod = typeof(WeakEventSource).GetMethod("InvokeEvent", Reflection.BindingFlags.Public | Reflection.BindingFlags.Instance);
    }
}
