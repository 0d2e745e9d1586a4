/*
 * Narrows the untyped item provider adapter to providers of TOut. The stored provider is cast on
 * read, and both base change hooks are sealed so each casts its arguments and reroutes into a
 * TOut-typed virtual overload. One assignment passes through the pair hooks, then the event-args
 * hooks, and raises the untyped event and then the typed one. A provider that does not implement
 * IAssociatedItemProvider<TOut> makes these casts throw InvalidCastException, while null passes
 * through.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class ItemProviderAdapter<TComponent, TOut> : ItemProviderAdapter<TComponent>, IItemProviderAdapter<TOut>
        where TComponent : class, IComponent
    {
        public new event EventHandler<ValueChangedEventArgs<IAssociatedItemProvider<TOut>>> ItemProviderChanged;

        public new IAssociatedItemProvider<TOut> ItemProvider
        {
            get { return (IAssociatedItemProvider<TOut>) base.ItemProvider; }
            set { base.ItemProvider = value; }
        }

        protected sealed override void OnItemProviderChanged(ValueChangedEventArgs<IAssociatedItemProvider> e)
        {
            OnItemProviderChanged(new ValueChangedEventArgs<IAssociatedItemProvider<TOut>>((IAssociatedItemProvider<TOut>)e.Value));
        }

        protected sealed override void OnItemProviderChanged(IAssociatedItemProvider oldValue, IAssociatedItemProvider newValue)
        {
            OnItemProviderChanged((IAssociatedItemProvider<TOut>) oldValue, (IAssociatedItemProvider<TOut>) newValue);
        }

        protected virtual void OnItemProviderChanged(IAssociatedItemProvider<TOut> oldValue, IAssociatedItemProvider<TOut> newValue)
        {
            base.OnItemProviderChanged((IAssociatedItemProvider) oldValue, (IAssociatedItemProvider) newValue);
        }

        protected virtual void OnItemProviderChanged(ValueChangedEventArgs<IAssociatedItemProvider<TOut>> e)
        {
            // Calling base first raises the untyped event before the typed one, so subscribers to
            // either event see the same change in a fixed order.
            base.OnItemProviderChanged(new ValueChangedEventArgs<IAssociatedItemProvider>(e.Value));
            if (ItemProviderChanged != null) ItemProviderChanged(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the typed event is cleared here; the base disposal drops the untyped
                // subscribers and the provider.
                ItemProviderChanged = null;
            }
            base.Dispose(disposing);
        }
    }
}
