using System;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    /// <summary>
    /// A behavior for a component that is not extensible itself: it is added to the component's
    /// extensible proxy (see <see cref="ExtensibleProxyManager"/>) and works on the proxied
    /// <see cref="Component"/>.
    /// </summary>
    public abstract class ProxyBehavior<TComponent> : Behavior<IExtensibleProxy>, IProxyBehavior<TComponent>
    {
        private TComponent _Component;

        public event EventHandler<ValueChangedEventArgs<TComponent>> ComponentChanged;

        public TComponent Component
        {
            get { return _Component; }
            private set
            {
                if (!Equals(_Component, value))
                {
                    var oldValue = _Component;
                    _Component = value;
                    OnComponentChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Adds this behavior to the proxy of <paramref name="owner"/>.
        /// </summary>
        public void Attach(TComponent owner)
        {
            if (Equals(owner, default(TComponent)))
                throw new ArgumentNullException("owner");

            ExtensibleProxyManager.GetOrAddProxy(owner).Extensions.Add(this);
        }

        /// <summary>
        /// Removes this behavior from the proxy of <paramref name="owner"/>.
        /// </summary>
        public void Detach(TComponent owner)
        {
            if (Equals(owner, default(TComponent)))
                throw new ArgumentNullException("owner");

            IExtensibleProxy proxy;
            if (!ExtensibleProxyManager.TryGetProxy(owner, out proxy) || !ReferenceEquals(proxy, AssociatedObject))
                throw new InvalidOperationException("Object is not attached to owner");

            proxy.Extensions.Remove(this);
        }

        protected override void OnAssociatedObjectChanged(IExtensibleProxy oldValue, IExtensibleProxy newValue)
        {
            Component = newValue != null ? (TComponent)newValue.Component : default(TComponent);

            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        protected virtual void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            var handler = ComponentChanged;
            if (handler != null)
                handler(this, new ValueChangedEventArgs<TComponent>(newValue));
        }
    }
}
