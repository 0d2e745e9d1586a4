/*
 * Holds one item provider for the component this proxy behavior is attached to, and raises
 * ItemProviderChanged when a different provider is assigned. A change flows from the setter
 * through the pair hook into the event-args hook, which subclasses override to add typed events.
 * The public Dispose unregisters the adapter from its component through ExtensibleProxyManager and
 * drops the subscribers and the provider, while the finalizer leaves managed state alone.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class ItemProviderAdapter<TComponent> : ProxyBehavior<TComponent>, IItemProviderAdapter
        where TComponent : class, IComponent
    {
        private IAssociatedItemProvider _ItemProvider;
        public event EventHandler<ValueChangedEventArgs<IAssociatedItemProvider>> ItemProviderChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IAssociatedItemProvider ItemProvider
        {
            get { return _ItemProvider; }
            set
            {
                // Interface operands compare by reference, so reassigning the same instance raises
                // nothing.
                if (_ItemProvider != value)
                {
                    var oldValue = _ItemProvider;
                    _ItemProvider = value;
                    OnItemProviderChanged(oldValue, value);
                }
            }
        }

        protected virtual void OnItemProviderChanged(IAssociatedItemProvider oldValue, IAssociatedItemProvider newValue)
        {
            // The old value stops here; the event args carry only the new provider.
            OnItemProviderChanged(new ValueChangedEventArgs<IAssociatedItemProvider>(newValue));
        }

        protected virtual void OnItemProviderChanged(ValueChangedEventArgs<IAssociatedItemProvider> e)
        {
            if (ItemProviderChanged != null) ItemProviderChanged(this, e);
        }

        ~ItemProviderAdapter()
        {
            // Passing false skips the managed cleanup, so the finalizer never touches the
            // component registration or event.
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var component = Component;
                if (component != null) ExtensibleProxyManager.Remove<ItemProviderAdapter<TComponent>>(component);
                ItemProviderChanged = null;
                _ItemProvider = null;
            }
        }
    }
}
