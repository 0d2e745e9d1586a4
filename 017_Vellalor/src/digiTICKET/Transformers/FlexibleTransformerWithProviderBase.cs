/*
 * Defines six abstract bases, one for each transformer arity from one to six inputs, that let a
 * transformer act both as an extension of an extensible store and as a provider of transformer
 * instances. Each base keeps one piece of state, the Owner store, which Attach sets and Detach
 * clears, so a given instance belongs to at most one store at a time and must be attached before
 * it can be detached. Both TryGetItem entry points, the untyped and the typed one, funnel into the
 * virtual TryCreateTransformer. By default that method asks the TryCreateInstance extension for an
 * object of the concrete runtime subclass.
 */
using System;
using System.ServiceModel;
using Ionic.Zip;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Single-input variant; subclasses inherit the transform logic from FlexibleTransformerBase
    /// and the store attachment and provider behaviour from here.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn,TOut> : FlexibleTransformerBase<TIn,TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn,TOut>>
    {
        /// <summary>
        /// Null while detached; the private setter means only Attach and Detach change it, so
        /// subclasses can read the current store but not replace it.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer<TIn,TOut>> Owner { get; private set; }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn,TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn,TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // A second Attach without an intervening Detach throws even when the same store is
            // passed again, keeping the one-owner rule.
            if (Owner != null) throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn,TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn,TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Interfaces cannot overload operators, so this is a reference comparison and Detach
            // succeeds only for the exact store instance given to Attach; afterwards Owner is null
            // and the instance can be attached again.
            if (Owner != owner) throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }
        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn,TOut> transformer;
            // A false result is turned into null here, so callers of the untyped interface see
            // either a transformer or null.
            result = TryCreateTransformer(out transformer) ? transformer : null;
            // Success is judged by the value, not by the bool from TryCreateTransformer, so a
            // creation that reports true but yields null counts as a failure on this path.
            return (result != null);
        }
        bool IItemProvider<IFlexibleTransformer<TIn,TOut>>.TryGetItem(out IFlexibleTransformer<TIn,TOut> result)
        {
            // Unlike the untyped overload, this passes the bool from TryCreateTransformer through
            // unchanged.
            return TryCreateTransformer(out result);
        }
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn,TOut> result)
        {
            // GetType returns the runtime subclass, never this abstract base, so the instance
            // requested is of the same concrete transformer type as this one; overriding this
            // method changes what both TryGetItem methods hand out.
            return GetType().TryCreateInstance(out result);
        }
    }





    /// <summary>
    /// Two-input variant with the same attach, detach and provider behaviour as the single-input
    /// base.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TOut> : FlexibleTransformerBase<TIn1, TIn2, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TOut>>
    {
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>> Owner { get; private set; }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Rejects any second attachment, even to the same store, until Detach clears Owner.
            if (Owner != null) throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Passing a different store, or calling Detach while nothing is attached, throws and
            // leaves Owner unchanged.
            if (Owner != owner) throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }
        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TOut> transformer;
            result = TryCreateTransformer(out transformer) ? transformer : null;
            // True only when a non-null transformer came back; a false creation result has already
            // become null on the previous line.
            return (result != null);
        }
        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TOut> result)
        {
            return TryCreateTransformer(out result);
        }
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TOut> result)
        {
            // Overrides can supply a configured instance instead of one built for the runtime
            // type.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Three-input variant; the members mirror the smaller arities so stores of any arity treat
    /// these providers the same way.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>
    {
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>> Owner { get; private set; }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Attach order matters: the store must call Detach before this instance can join
            // another store.
            if (Owner != null) throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Both the null check and the identity check run before Owner is cleared, so a failed
            // Detach never partly detaches.
            if (Owner != owner) throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }
        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TOut> transformer;
            // Routes through the same virtual factory as the typed overload, so an override covers
            // both interfaces.
            result = TryCreateTransformer(out transformer) ? transformer : null;
            return (result != null);
        }
        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TOut> result)
        {
            return TryCreateTransformer(out result);
        }
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TOut> result)
        {
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Four-input variant of the same store-extension and provider base.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>
    {
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>> Owner { get; private set; }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Keeps the rule that Owner is set only on a transition from detached to attached.
            if (Owner != null) throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Owner must be the same reference that was attached; a store that is equal but is a
            // different instance is rejected.
            if (Owner != owner) throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }
        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut> transformer;
            // The untyped result is either a transformer typed for four inputs or null, never
            // another kind of object.
            result = TryCreateTransformer(out transformer) ? transformer : null;
            return (result != null);
        }
        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut> result)
        {
            return TryCreateTransformer(out result);
        }
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut> result)
        {
            // Asks TryCreateInstance for an instance of the concrete subclass and returns its
            // success flag as is.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Five-input variant; behaviour matches the other arities line for line.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>
    {
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> Owner { get; private set; }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // The store reference passed to the first successful Attach stays in Owner until a
            // matching Detach.
            if (Owner != null) throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // After a successful Detach the instance reports no owner and may be attached again.
            if (Owner != owner) throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }
        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> transformer;
            result = TryCreateTransformer(out transformer) ? transformer : null;
            // A creation that reports success but yields null is reported here as false.
            return (result != null);
        }
        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> result)
        {
            return TryCreateTransformer(out result);
        }
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> result)
        {
            // Virtual hook shared by both TryGetItem methods of this arity.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Six-input variant, the largest arity defined here.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>
    {
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> Owner { get; private set; }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Attach and Detach must alternate, starting with Attach; a repeated Attach throws.
            if (Owner != null) throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            // Only the attached store may detach this instance.
            if (Owner != owner) throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }
        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> transformer;
            result = TryCreateTransformer(out transformer) ? transformer : null;
            // Untyped callers get false whenever the result is null, whatever TryCreateTransformer
            // returned.
            return (result != null);
        }
        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> result)
        {
            return TryCreateTransformer(out result);
        }
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> result)
        {
            // GetType returns the concrete subclass, so the instance requested is of the derived
            // transformer's type, not this base.
            return GetType().TryCreateInstance(out result);
        }
    }
}
