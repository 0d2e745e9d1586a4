/*
 * Six abstract bases, one untyped and five generic with one to five inputs, let a transformer also
 * act as an extension of an extensible store and as a provider of new transformers. Each class
 * repeats the same pattern. Attach records a single owning store, Detach clears it only for that
 * same store, and both TryGetItem forms route to TryCreateTransformer. By default
 * TryCreateTransformer passes the object's runtime type to TryCreateInstance. Subclasses may
 * override TryCreateTransformer to build instances another way, and can read Owner to reach the
 * store they belong to.
 */
namespace Vellalor.digiTICKET.Transformers
{
    using System;
    using System.ServiceModel;

    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
    using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
    using Vellalor.digiTICKET.Utilities.Providers;

    /// <summary>
    /// Untyped variant: the item it provides and the store it attaches to use the plain
    /// IFlexibleTransformer.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase : FlexibleTransformerBase, IExtendedItemProvider<IFlexibleTransformer>
    {
        #region IExtendedItemProvider<IFlexibleTransformer> Members

        /// <summary>
        /// Set only through Attach and cleared only through Detach; null while the instance belongs
        /// to no store.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer> Owner { get; private set; }

        #endregion

        #region IItemProvider Members

        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer temporaryResult;
            // The result is either the created transformer or null.
            result = TryCreateTransformer(out temporaryResult) ? temporaryResult : null;
            // The flag follows the result rather than the callee's return value, so a true return
            // with a null transformer is reported as failure.
            return result != null;
        }

        #endregion

        #region IItemProvider<IFlexibleTransformer> Members

        bool IItemProvider<IFlexibleTransformer>.TryGetItem(out IFlexibleTransformer result)
        {
            // The typed provider passes the callee's result and success flag through unchanged.
            return TryCreateTransformer(out result);
        }

        #endregion

        #region IExtension<IExtensibleStore<IFlexibleTransformer>> Members

        void IExtension<IExtensibleStore<IFlexibleTransformer>>.Attach(IExtensibleStore<IFlexibleTransformer> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // An instance can belong to one store at a time. A second Attach throws even for the
            // same store, so Detach must come first.
            if (Owner != null)
                throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer>>.Detach(IExtensibleStore<IFlexibleTransformer> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // Owner is compared by reference. Detaching from a different store, or when nothing is
            // attached, throws and leaves Owner unchanged.
            if (Owner != owner)
                throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }

        #endregion

        protected virtual bool TryCreateTransformer(out IFlexibleTransformer result)
        {
            // GetType() yields the concrete subclass, so TryCreateInstance is asked for that type
            // rather than this abstract base. Subclasses needing other construction should
            // override this method.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// One-input variant with the same provider and attach rules as the untyped class, typed to
    /// IFlexibleTransformer&lt;TIn, TOut&gt;.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn, TOut> : FlexibleTransformerBase<TIn, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn, TOut>>
    {
        #region IExtendedItemProvider<IFlexibleTransformer<TIn,TOut>> Members

        /// <summary>
        /// Typed to the matching store, so a store of another arity cannot be attached here.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer<TIn, TOut>> Owner { get; private set; }

        #endregion

        #region IItemProvider Members

        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn, TOut> temporaryResult;
            // Null whenever TryCreateTransformer fails or yields null, and the returned flag is
            // derived from that.
            result = TryCreateTransformer(out temporaryResult) ? temporaryResult : null;
            return result != null;
        }

        #endregion

        #region IItemProvider<IFlexibleTransformer<TIn,TOut>> Members

        bool IItemProvider<IFlexibleTransformer<TIn, TOut>>.TryGetItem(out IFlexibleTransformer<TIn, TOut> result)
        {
            return TryCreateTransformer(out result);
        }

        #endregion

        #region IExtension<IExtensibleStore<IFlexibleTransformer<TIn,TOut>>> Members

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // A second Attach throws until Detach has run for the current owner.
            if (Owner != null)
                throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // Throws for any store other than the attached one, including when none is attached.
            if (Owner != owner)
                throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }

        #endregion

        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn, TOut> result)
        {
            // Asks TryCreateInstance for the runtime subclass type; override to supply a
            // configured transformer instead.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Two-input variant; only the type arguments differ from the classes above.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TOut> : FlexibleTransformerBase<TIn1, TIn2, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TOut>>
    {
        #region IExtendedItemProvider<IFlexibleTransformer<TIn1,TIn2,TOut>> Members

        /// <summary>
        /// Null until a store of the two-input kind attaches this instance.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>> Owner { get; private set; }

        #endregion

        #region IItemProvider Members

        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TOut> temporaryResult;
            // A failed or null creation becomes a null result and false.
            result = TryCreateTransformer(out temporaryResult) ? temporaryResult : null;
            return result != null;
        }

        #endregion

        #region IItemProvider<IFlexibleTransformer<TIn1,TIn2,TOut>> Members

        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TOut> result)
        {
            return TryCreateTransformer(out result);
        }

        #endregion

        #region IExtension<IExtensibleStore<IFlexibleTransformer<TIn1,TIn2,TOut>>> Members

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // Attaching is refused while any owner is recorded.
            if (Owner != null)
                throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // The store passed must be the same reference that was attached.
            if (Owner != owner)
                throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }

        #endregion

        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TOut> result)
        {
            // The runtime type, not this base, is what TryCreateInstance receives.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Three-input variant; its members follow the same rules as the one- and two-input bases.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>
    {
        #region IExtendedItemProvider<IFlexibleTransformer<TIn1,TIn2,TIn3,TOut>> Members

        /// <summary>
        /// Holds the attached three-input store, or null when detached.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>> Owner { get; private set; }

        #endregion

        #region IItemProvider Members

        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TOut> temporaryResult;
            // Folds the callee's flag and value into one object result, with null meaning failure.
            result = TryCreateTransformer(out temporaryResult) ? temporaryResult : null;
            return result != null;
        }

        #endregion

        #region IItemProvider<IFlexibleTransformer<TIn1,TIn2,TIn3,TOut>> Members

        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TOut> result)
        {
            return TryCreateTransformer(out result);
        }

        #endregion

        #region IExtension<IExtensibleStore<IFlexibleTransformer<TIn1,TIn2,TIn3,TOut>>> Members

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // Rejects re-attachment, so one instance never serves two stores at once.
            if (Owner != null)
                throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // A mismatched or absent owner throws instead of silently detaching.
            if (Owner != owner)
                throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }

        #endregion

        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TOut> result)
        {
            // Override point for subclasses that cannot be built from their type alone.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Four-input variant of the same pattern.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>
    {
        #region IExtendedItemProvider<IFlexibleTransformer<TIn1,TIn2,TIn3,TIn4,TOut>> Members

        /// <summary>
        /// Readable by subclasses to reach their store; writable only through Attach and Detach.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>> Owner { get; private set; }

        #endregion

        #region IItemProvider Members

        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut> temporaryResult;
            // Success is judged only by a non-null result.
            result = TryCreateTransformer(out temporaryResult) ? temporaryResult : null;
            return result != null;
        }

        #endregion

        #region IItemProvider<IFlexibleTransformer<TIn1,TIn2,TIn3,TIn4,TOut>> Members

        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut> result)
        {
            return TryCreateTransformer(out result);
        }

        #endregion

        #region IExtension<IExtensibleStore<IFlexibleTransformer<TIn1,TIn2,TIn3,TIn4,TOut>>> Members

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // A non-null Owner means already attached, and the call throws.
            if (Owner != null)
                throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // Only the store recorded by Attach can detach this instance.
            if (Owner != owner)
                throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }

        #endregion

        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut> result)
        {
            // Default creation goes through the runtime type of this object.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Five-input variant, the widest arity here, with the same attach and provider behaviour.
    /// </summary>
    public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>
    {
        #region IExtendedItemProvider<IFlexibleTransformer<TIn1,TIn2,TIn3,TIn4,TIn5,TOut>> Members

        /// <summary>
        /// Stays null until a five-input store attaches this instance.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> Owner { get; private set; }

        #endregion

        #region IItemProvider Members

        bool IItemProvider.TryGetItem(out object result)
        {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> temporaryResult;
            // A false return or a null transformer both end as a null result here.
            result = TryCreateTransformer(out temporaryResult) ? temporaryResult : null;
            return result != null;
        }

        #endregion

        #region IItemProvider<IFlexibleTransformer<TIn1,TIn2,TIn3,TIn4,TIn5,TOut>> Members

        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> result)
        {
            // The typed path returns exactly what TryCreateTransformer reports.
            return TryCreateTransformer(out result);
        }

        #endregion

        #region IExtension<IExtensibleStore<IFlexibleTransformer<TIn1,TIn2,TIn3,TIn4,TIn5,TOut>>> Members

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // Throws if any store is already recorded, including the same one.
            if (Owner != null)
                throw new InvalidOperationException("Extension already attached");
            Owner = owner;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            // Detaching requires the same store reference that Attach stored.
            if (Owner != owner)
                throw new InvalidOperationException("Extension not attached to owner");
            Owner = null;
        }

        #endregion

        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> result)
        {
            // Passes the concrete subclass type to TryCreateInstance; subclasses can override to
            // build instances differently.
            return GetType().TryCreateInstance(out result);
        }
    }
}
