/*
 * Adds a layer for providers that take TInput and yield TOut, using the same scheme as the
 * TOut-only layer. Sealed overrides cast into new virtual overloads, and each event-args overload
 * calls its base before raising its own event. A single assignment therefore raises the untyped
 * event, then the TOut event, then this TInput/TOut event, all carrying only the new provider.
 * Providers of a narrower type fail these casts with InvalidCastException.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class ItemProviderAdapter<TComponent, TInput, TOut> : ItemProviderAdapter<TComponent, TOut>,
                                                                 IItemProviderAdapter<TInput, TOut>
        where TComponent : class, IComponent
    {
        public new event EventHandler<ValueChangedEventArgs<IAssociatedItemProvider<TInput, TOut>>> ItemProviderChanged;

        public new IAssociatedItemProvider<TInput, TOut> ItemProvider
        {
            get { return (IAssociatedItemProvider<TInput, TOut>) base.ItemProvider; }
            set { base.ItemProvider = value; }
        }

        protected sealed override void OnItemProviderChanged(IAssociatedItemProvider<TOut> oldValue,
                                                             IAssociatedItemProvider<TOut> newValue)
        {
            OnItemProviderChanged((IAssociatedItemProvider<TInput, TOut>) oldValue,
                                  (IAssociatedItemProvider<TInput, TOut>) newValue);
        }

        protected virtual void OnItemProviderChanged(IAssociatedItemProvider<TInput, TOut> oldValue,
                                                    IAssociatedItemProvider<TInput, TOut> newValue)
        {
            // Resolves to the parent layer's TOut pair overload, which continues down the untyped
            // chain and re-enters here through the sealed event-args override below.
            base.OnItemProviderChanged(oldValue, newValue);
        }

        protected sealed override void OnItemProviderChanged(ValueChangedEventArgs<IAssociatedItemProvider<TOut>> e)
        {
            OnItemProviderChanged(
                new ValueChangedEventArgs<IAssociatedItemProvider<TInput, TOut>>((IAssociatedItemProvider<TInput, TOut>) e.Value));
        }

        protected virtual void OnItemProviderChanged(ValueChangedEventArgs<IAssociatedItemProvider<TInput, TOut>> e)
        {
            base.OnItemProviderChanged(new ValueChangedEventArgs<IAssociatedItemProvider<TOut>>(e.Value));
            if (ItemProviderChanged != null) ItemProviderChanged(this, e);
        }
    }
}
