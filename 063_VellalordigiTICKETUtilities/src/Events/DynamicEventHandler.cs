/*
 * Subscribes a caller's callback to an event found by reflection on any object, whatever the
 * event's delegate signature. The constructor resolves the EventInfo and builds a DynamicHandler
 * whose generic subclass is chosen by how many parameters the event delegate has, from zero to
 * five. Add then binds that handler's public callback into a delegate of the event's own type and
 * invokes the event's add accessor on the owner. When the event fires, the callback packs its
 * arguments into an object array and passes them to the stored Action. Each instance attaches at
 * most one callback, tracked by _Added, and Dispose detaches it.
 */
namespace Vellalor.digiTICKET.Utilities.Events
{
    using System;
    using System.Linq;
    using System.Reflection;

    public class DynamicEventHandler : Disposable
    {
        private DynamicHandler _Handler;
        /// <summary>
        /// True from a successful add until the next remove, so a second AddOnEventDelegate call is
        /// ignored rather than replacing or doubling the subscription.
        /// </summary>
        private bool _Added;

        /// <summary>
        /// GetEventInfo uses GetEvent with default binding, so only public events are found; an
        /// unknown name yields null, which the chained constructor rejects as a null eventInfo.
        /// </summary>
        public DynamicEventHandler(object owner, string eventName) : 
            this(owner, GetEventInfo(owner, eventName))
        {
        }

        public DynamicEventHandler(object owner, EventInfo eventInfo)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (eventInfo == null)
            {
                throw new ArgumentNullException("eventInfo");
            }

            this._Handler = DynamicHandler.Create(owner, eventInfo);
        }

        public void AddOnEventDelegate(Action onEventDelegate)
        {
            // The argument array is discarded, so the same subscription path serves callbacks that
            // ignore event data.
            this.AddOnEventDelegate(
                x => onEventDelegate());
        }

        public void AddOnEventDelegate(Action<object[]> onEventDelegate)
        {
            if (this._Added == false)
            {
                // _Added is set only after Add returns, so if Add throws the flag stays false and
                // a later call can try again.
                this._Handler.Add(onEventDelegate);
                this._Added = true;
            }
        }

        public void RemoveOnEventDelegate()
        {
            if (this._Added == true)
            {
                this._Handler.Remove();
                this._Added = false;
            }
        }

        /// <summary>
        /// The disposing flag is not consulted; the subscription is removed whenever this runs with
        /// a callback attached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this._Added == true)
            {
                this.RemoveOnEventDelegate();
            }
        }

        private static EventInfo GetEventInfo(object owner, string eventName)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Type ownerType = owner.GetType();
            return ownerType.GetEvent(eventName);
        }

        internal class DynamicHandler
        {
            /// <summary>
            /// GetMethod with these flags finds only public instance methods, which is why
            /// OnEventBase and every OnEvent are public.
            /// </summary>
            protected const BindingFlags GET_METHOD_FLAGS = 
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod;

            private Delegate _HandlerDelegate;
            private EventInfo _EventInfo;
            private Action<object[]> _OnEventDelegate;
            private object _Owner;
            
            public void Add(Action<object[]> onEventDelegate)
            {
                this._OnEventDelegate = onEventDelegate;
                this._HandlerDelegate = CreateDelegate();
                // The delegate is kept in _HandlerDelegate because Remove must pass that same
                // instance to the remove accessor to unsubscribe.
                _EventInfo.GetAddMethod().Invoke(_Owner, new object[] { _HandlerDelegate });
            }

            public void Remove()
            {
                _EventInfo.GetRemoveMethod().Invoke(_Owner, new object[] { _HandlerDelegate });
            }

            private Delegate CreateDelegate()
            {
                // GetType returns the runtime type, so a generic subclass resolves its own
                // OnEvent. For example, an EventHandler event has parameters (object, EventArgs),
                // giving DynamicHandler<object, EventArgs>, whose OnEvent(object, EventArgs)
                // matches the delegate.
                Type handlerType = GetType();

                string methodName = 
                    handlerType == typeof(DynamicHandler) ? "OnEventBase" : "OnEvent";

                MethodInfo callbackMethod = handlerType.GetMethod(methodName, GET_METHOD_FLAGS);
                
                // The delegate is bound to this handler instance, so the event's invocation
                // reaches this object's stored callback; a signature mismatch makes CreateDelegate
                // throw.
                return Delegate.CreateDelegate(
                    _EventInfo.EventHandlerType, this, callbackMethod);
            }

            public void OnEventBase()
            {
                // Zero-parameter events pass null, not an empty array, to the callback.
                this.Handle(null);
            }

            protected void Handle(object[] args)
            {
                if (this._OnEventDelegate != null)
                {
                    this._OnEventDelegate(args); 
                }
            }

            private static Type[] GetHandlerParameterTypes(EventInfo eventInfo)
            {
                // A delegate type's Invoke method carries the handler signature, so its parameter
                // types become the generic arguments chosen in Create.
                MethodInfo invokeMethod = eventInfo.EventHandlerType.GetMethod("Invoke");

                if (invokeMethod == null)
                {
                    throw new InvalidOperationException(
                        string.Format("Unable to locate event invoke method for \"{0}\"", 
                            eventInfo.Name));
                }

                return invokeMethod.GetParameters().Select(x => x.ParameterType).ToArray();
            }

            public static DynamicHandler Create(object owner, EventInfo eventInfo)
            {
                DynamicHandler handler;

                Type[] handlerParameters = GetHandlerParameterTypes(eventInfo);

                // Events whose delegates take more than five parameters throw
                // NotSupportedException.
                switch (handlerParameters.Length)
                {
                    case 0:
                        handler = new DynamicHandler();
                        break;
                    
                    case 1:
                        handler = (DynamicHandler)Activator.CreateInstance(
                            typeof(DynamicHandler<>).MakeGenericType(handlerParameters));
                        break;
                        
                    case 2:
                        handler = (DynamicHandler)Activator.CreateInstance(
                            typeof(DynamicHandler<,>).MakeGenericType(handlerParameters));
                        break;
                        
                    case 3:
                        handler = (DynamicHandler)Activator.CreateInstance(
                            typeof(DynamicHandler<,,>).MakeGenericType(handlerParameters));
                        break;
                        
                    case 4:
                        handler = (DynamicHandler)Activator.CreateInstance(
                            typeof(DynamicHandler<,,,>).MakeGenericType(handlerParameters));
                        break;
                        
                    case 5:
                        handler = (DynamicHandler)Activator.CreateInstance(
                            typeof(DynamicHandler<,,,,>).MakeGenericType(handlerParameters));
                        break;
                        
                    default:
                        throw new NotSupportedException();
                }

                // Owner and event are assigned after construction because Activator.CreateInstance
                // uses the parameterless constructor.
                handler._Owner = owner;
                handler._EventInfo = eventInfo;
                return handler;
            }
        }

        internal class DynamicHandler<T1> : DynamicHandler
        {
            public void OnEvent(T1 value1)
            {
                // Arguments are placed in declaration order; for standard events value1 is the
                // sender.
                this.Handle(new object[] { value1 }); 
            }
        }

        internal class DynamicHandler<T1, T2> : DynamicHandler
        {
            public void OnEvent(T1 value1, T2 value2)
            {
                this.Handle(new object[] { value1, value2 });
            }
        }

        internal class DynamicHandler<T1, T2, T3> : DynamicHandler
        {
            public void OnEvent(T1 value1, T2 value2, T3 value3)
            {
                this.Handle(new object[] { value1, value2, value3 });
            }
        }

        internal class DynamicHandler<T1, T2, T3, T4> : DynamicHandler
        {
            public void OnEvent(T1 value1, T2 value2, T3 value3, T4 value4)
            {
                this.Handle(new object[] { value1, value2, value3, value4 });
            }
        }

        internal class DynamicHandler<T1, T2, T3, T4, T5> : DynamicHandler
        {
            public void OnEvent(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5)
            {
                this.Handle(new object[] { value1, value2, value3, value4, value5 });
            }
        }
    }
}
