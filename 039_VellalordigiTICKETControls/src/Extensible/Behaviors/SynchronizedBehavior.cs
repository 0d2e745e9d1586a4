/*
 * Runs delegates through the synchronization of the associated extensible proxy. When no proxy is
 * associated, the delegate is not run and null is returned.
 */
using System;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;


namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public abstract class SynchronizedBehavior<T> : ProxyBehavior<T>
        where T : System.ComponentModel.IComponent
    {
        /// <summary>
        /// Invoke the specified action synchronously.
        /// </summary>
        /// <returns>The value returned from <paramref name="action"/>.</returns>
        protected object InvokeSync(Delegate action, params object[] args)
        {
            object result = null;

            IExtensibleProxy proxy = AssociatedObject;
            if (!Equals(proxy, null))
            {
                // The proxy must implement ISynchronizable or this cast throws.
                result = ((ISynchronizable)proxy).InvokeSync(action, args);
            }

            return result;
        }
    }
}
