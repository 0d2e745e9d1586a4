using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Proxy behavior that keeps the item decorator of a component registered with
    /// ExtensibleProxyManager; the items-source adapters decorate each item they create with it.
    /// </summary>
    internal class ItemDecoratorAdapter<TComponent, TItem> : ProxyBehavior<TComponent>, IItemDecoratorAdapter<TItem>
        where TComponent : class, IComponent
    {
        private IItemDecorator<TItem> _ItemDecorator;

        public event EventHandler<ValueChangedEventArgs<IItemDecorator<TItem>>> ItemDecoratorChanged;

        /// <summary>
        /// This private event backs the non-generic interface's event, so both kinds of subscriber
        /// are raised on a change.
        /// </summary>
        private event EventHandler<ValueChangedEventArgs<IItemDecorator>> UntypedItemDecoratorChanged;

        event EventHandler<ValueChangedEventArgs<IItemDecorator>> IItemDecoratorAdapter.ItemDecoratorChanged
        {
            add { UntypedItemDecoratorChanged += value; }
            remove { UntypedItemDecoratorChanged -= value; }
        }

        public IItemDecorator<TItem> ItemDecorator
        {
            get { return _ItemDecorator; }
            set
            {
                // The check compares references, so setting the same decorator raises nothing.
                // Untyped subscribers are raised before typed ones.
                if (_ItemDecorator != value)
                {
                    _ItemDecorator = value;
                    if (UntypedItemDecoratorChanged != null) UntypedItemDecoratorChanged(this, new ValueChangedEventArgs<IItemDecorator>(value));
                    if (ItemDecoratorChanged != null) ItemDecoratorChanged(this, new ValueChangedEventArgs<IItemDecorator<TItem>>(value));
                }
            }
        }

        IItemDecorator IItemDecoratorAdapter.ItemDecorator
        {
            get { return _ItemDecorator; }
            // A decorator that is not an IItemDecorator<TItem> throws InvalidCastException here.
            // Null passes through.
            set { ItemDecorator = (IItemDecorator<TItem>)value; }
        }

        public void Dispose()
        {
            var component = Component;
            // The adapter unregisters from the proxy manager first. Subscribers are then dropped
            // without a final change event.
            if (component != null) ExtensibleProxyManager.Remove<ItemDecoratorAdapter<TComponent, TItem>>(component);
            ItemDecoratorChanged = null;
            UntypedItemDecoratorChanged = null;
            _ItemDecorator = null;
        }
    }
}
