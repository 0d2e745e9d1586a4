/*
 * Keeps a behavior subscribed to the collection-change events of the items adapter attached to its
 * component's extensible proxy. When the component changes, OnComponentChanged unsubscribes from
 * the old component's adapter and clears the field, then StartSynchronizing finds or creates the
 * new component's adapter, stores it and subscribes. Adapters are looked up among the proxy's
 * extensions, and the abstract factory runs only when none is found, so behaviors on the same
 * component share one adapter. Change notifications pass through InvokeSync before they reach the
 * overridable handler.
 */
using System;
using System.Collections.Specialized;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;


using ArgumentNullException=System.ArgumentNullException;
using InvalidOperationException=System.InvalidOperationException;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    internal abstract class ItemsAdapterProviderBehaviorBase<TComponent> : SynchronizedBehavior<TComponent>
        where TComponent : System.ComponentModel.IComponent
    {
        /// <summary>
        /// Null while no component is set; assigned by StartSynchronizing and cleared after
        /// StopSynchronizing.
        /// </summary>
        [CanBeNull]
        private IItemsAdapter _ItemsAdapter;

        protected ItemsAdapterProviderBehaviorBase()
        {
        }

        protected IItemsAdapter ItemsAdapter
        {
            get
            {
                // Reading before a component has been set, or after it was cleared, throws instead
                // of returning null.
                if (_ItemsAdapter == null)
                    throw new InvalidOperationException("Items adapter not set");
                return _ItemsAdapter;
            }
            set { _ItemsAdapter = value; }
        }

        protected bool ItemsAdapterSet
        {
            get { return _ItemsAdapter != null; }
        }

        [NotNull]
        protected virtual IItemsAdapter GetOrCreateItemsAdapter(TComponent component)
        {
            var proxy = ExtensibleProxyManager.GetOrAddProxy(component);
            var adapter = proxy.Extensions.Find<IItemsAdapter>();

            if (adapter == null)
            {
                // The factory runs through the proxy's own synchronization, so the adapter is
                // created in the proxy's synchronized context.
                adapter = (IItemsAdapter)((ISynchronizable)proxy)
                    .InvokeSync(new Func<TComponent, IItemsAdapter>(CreateItemsAdapter), component);

                // Registering the new adapter as a proxy extension lets the Find call above return
                // it on later calls. The adapter must implement IExtension<IExtensibleProxy> or
                // this cast throws.
                proxy.Extensions.Add((IExtension<IExtensibleProxy>)adapter);
            }

            return adapter;
        }

        [NotNull]
        protected abstract IItemsAdapter CreateItemsAdapter(TComponent component);

        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            base.OnComponentChanged(oldValue, newValue);

            // The old adapter is released first so that it never stays subscribed once the
            // behavior has moved to another component.
            if (Equals(oldValue, default(TComponent)) == false && _ItemsAdapter != null)
            {
                StopSynchronizing(oldValue, _ItemsAdapter);
                _ItemsAdapter = null;
            }

            if (Equals(newValue, default(TComponent)) == false && _ItemsAdapter == null)
                _ItemsAdapter = StartSynchronizing(newValue);
        }

        protected virtual void OnItemsAdapterCollectionChanged(TComponent component, NotifyCollectionChangedEventArgs e)
        {
        }

        private void OnItemsAdapterCollectionChangedUnsafe(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The handler receives the behavior's current Component, not the event sender. If no
            // proxy is associated, InvokeSync skips the handler.
            InvokeSync(new Action<TComponent, NotifyCollectionChangedEventArgs>(OnItemsAdapterCollectionChanged),
                       Component, e);
        }

        [NotNull]
        protected virtual IItemsAdapter StartSynchronizing(TComponent component)
        {
            var itemsAdapter = GetOrCreateItemsAdapter(component);

            itemsAdapter.CollectionChanged += OnItemsAdapterCollectionChangedUnsafe;
            return itemsAdapter;
        }

        protected virtual void StopSynchronizing(TComponent component, [NotNull]IItemsAdapter itemsAdapter)
        {
            // Null is rejected here, so the unsubscription below always has an adapter to work on.
            if (itemsAdapter == null)
                throw new ArgumentNullException("itemsAdapter");

            itemsAdapter.CollectionChanged -= OnItemsAdapterCollectionChangedUnsafe;
        }
    }
}
