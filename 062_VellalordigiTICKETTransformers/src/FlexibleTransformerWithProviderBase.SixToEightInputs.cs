/*
 * Abstract bases for six-, seven- and eight-input flexible transformers that also act as
 * attachable extensions and as providers of transformers of their own interface type. A store
 * calls the explicit Attach, which records the store in Owner, and later Detach, which clears it.
 * Only one owner is held at a time, so Attach must come before Detach. Both TryGetItem
 * implementations route to the virtual TryCreateTransformer, whose default passes this object's
 * runtime type to TryCreateInstance. The three classes repeat the same logic and differ only in
 * their input type parameters.
 */
using System;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Transformers {
    /// <summary>
    /// Through IExtendedItemProvider this base can sit in a store typed on its own six-input
    /// IFlexibleTransformer interface.
    /// </summary>
    public abstract class
        FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> :
        FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>,
        IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> {
        /// <summary>
        /// Null until Attach succeeds and null again after Detach; derived classes can read it, but
        /// only Attach and Detach set it.
        /// </summary>
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> Owner {
            get;
            private set;
        }

        /// <summary>
        /// A second Attach throws while Owner is set, even with the same store, so Detach must run
        /// before the instance can move to another store.
        /// </summary>
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>>.Attach(
            IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> owner) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (Owner != null) {
                throw new InvalidOperationException("Extension already attached");
            }
            Owner = owner;
        }

        /// <summary>
        /// Only the store held in Owner may detach. Any other store, or any call while nothing is
        /// attached, throws and leaves Owner as it was.
        /// </summary>
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>>.Detach(
            IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> owner) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (Owner != owner) {
                throw new InvalidOperationException("Extension not attached to owner");
            }
            Owner = null;
        }

        /// <summary>
        /// result becomes the transformer when TryCreateTransformer reports true and null
        /// otherwise, and the return value is result != null. So a creation that reports true but
        /// yields null still returns false here.
        /// </summary>
        bool IItemProvider.TryGetItem(out object result) {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> transformer;
            return (result = TryCreateTransformer(out transformer) ? transformer : null) != null;
        }

        /// <summary>
        /// Passes the creation result straight through, without the null check the untyped overload
        /// applies.
        /// </summary>
        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> result) {
            return TryCreateTransformer(out result);
        }

        // ReSharper disable once RedundantAssignment
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> result) {
            // GetType() gives the concrete derived class, not this abstract base, so the default
            // outcome depends on TryCreateInstance for that subclass; override to create
            // transformers another way.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Seven-input copy of the six-input class above.
    /// </summary>
    public abstract class
        FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> :
        FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>,
        IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> {
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> Owner {
            get;
            private set;
        }

        /// <summary>
        /// Same guards: first a null owner, then an Owner that is already set.
        /// </summary>
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>>.Attach(
            IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> owner) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (Owner != null) {
                throw new InvalidOperationException("Extension already attached");
            }
            Owner = owner;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>>.Detach(
            IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> owner) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (Owner != owner) {
                throw new InvalidOperationException("Extension not attached to owner");
            }
            Owner = null;
        }

        /// <summary>
        /// Return value and result always agree: the method returns false exactly when result is
        /// null.
        /// </summary>
        bool IItemProvider.TryGetItem(out object result) {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> transformer;
            return (result = TryCreateTransformer(out transformer) ? transformer : null) != null;
        }

        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> result) {
            return TryCreateTransformer(out result);
        }

        // ReSharper disable once RedundantAssignment
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> result) {
            // Uses the runtime type again, so each subclass is the type passed to
            // TryCreateInstance.
            return GetType().TryCreateInstance(out result);
        }
    }

    /// <summary>
    /// Eight-input copy with the same attach, detach and provider rules.
    /// </summary>
    public abstract class
        FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> :
        FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>,
        IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> {
        protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> Owner {
            get;
            private set;
        }

        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>>.Attach(
            IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> owner) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (Owner != null) {
                throw new InvalidOperationException("Extension already attached");
            }
            Owner = owner;
        }

        /// <summary>
        /// A mismatched store throws; only a matching Detach resets Owner to null.
        /// </summary>
        void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>>.Detach(
            IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> owner) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (Owner != owner) {
                throw new InvalidOperationException("Extension not attached to owner");
            }
            Owner = null;
        }

        bool IItemProvider.TryGetItem(out object result) {
            IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> transformer;
            return (result = TryCreateTransformer(out transformer) ? transformer : null) != null;
        }

        bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> result) {
            // May return true with a null result, unlike the untyped overload.
            return TryCreateTransformer(out result);
        }

        // ReSharper disable once RedundantAssignment
        protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> result) {
            return GetType().TryCreateInstance(out result);
        }
    }
}
