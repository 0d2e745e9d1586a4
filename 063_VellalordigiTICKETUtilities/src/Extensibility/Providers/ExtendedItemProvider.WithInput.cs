using System;
using System.Linq;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    /// <summary>Provides a base implementation of <see cref="IExtendedItemProvider{TIn,TOut}"/>.</summary>
    /// <typeparam name="TIn">The type with which to associate the provider with.</typeparam>
    /// <typeparam name="TOut">The type of item the provider can supply.</typeparam>
    public abstract class ExtendedItemProvider<TIn, TOut> : IExtendedItemProvider<TIn, TOut>
    {
        #region Fields

        private IExtensibleStore<TIn, TOut> _Owner;

        #endregion

        #region Methods

        /// <summary>When overridden in derived classes, gets or creates a <typeparamref name="TOut"/> which is associated with the given <paramref name="value"/>.</summary>
        /// <param name="value">The value with which to get or create a result from.</param>
        /// <param name="result">Returns the value which is associated with <paramref name="value"/>. If one is not available, creates it and then returns it.</param>
        /// <returns><see langword="True"/> if an association exists with <paramref name="value"/> <b>and</b> one is able to be returned. Otherwise, <see langword="false"/>.</returns>
        protected abstract bool TryCreateItem(TIn value, out TOut result);

        /// <summary>
        /// The explicit interface members cast the untyped value straight to TIn, so a value of
        /// another type throws InvalidCastException instead of returning false.
        /// </summary>
        bool IAssociatedItemProvider<TOut>.TryGetItem(object value, out TOut result)
        {
            // A null value passes this cast only when TIn is a reference or nullable type.
            return TryGetItem((TIn) value, out result);
        }

        /// <summary>
        /// Bridges the non-generic interface by boxing the typed result; on failure the out value
        /// is null, not default(TOut).
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            TOut output;
            if (TryGetItem((TIn) value, out output))
            {
                result = output;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>When implemented in derived classes, represents a callback method which is invoked when a new <see cref="Owner"/> has been set.</summary>
        /// <param name="oldValue">The old owner.</param>
        /// <param name="newValue">The new owner.</param>
        protected virtual void OnOwnerChanged(IExtensibleStore<TIn, TOut> oldValue, IExtensibleStore<TIn, TOut> newValue)
        {
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the owner of this instance.</summary>
        /// <remarks>When changed, <see cref="OnOwnerChanged"/> is invoked.</remarks>
        protected IExtensibleStore<TIn, TOut> Owner
        {
            get { return _Owner; }
            // The setter is private, so only Attach and Detach can change the owner.
            private set
            {
                // OnOwnerChanged runs only on a real change, so setting the same owner twice
                // raises no callback.
                if (_Owner != value)
                {
                    var oldValue = _Owner;
                    _Owner = value;
                    OnOwnerChanged(oldValue, value);
                }
            }
        }

        #endregion

        #region IExtendedItemProvider<TIn,TOut>

        /// <summary>Gets or creates a <typeparamref name="TOut"/> which is associated with the given <paramref name="value"/>.</summary>
        /// <param name="value">The value with with to get or create a result from.</param>
        /// <param name="result">Returns the value which is associated with <paramref name="value"/>. If one is not available, creates it and then returns it.</param>
        /// <returns><see langword="True"/> if an association exists with <paramref name="value"/> <b>and</b> one is able to be created. Otherwise, <see langword="false"/>.</returns>
        public bool TryGetItem(TIn value, out TOut result)
        {
            // Every lookup goes straight to TryCreateItem; this base class keeps no cache, so any
            // reuse of created items is up to the derived class.
            return TryCreateItem(value, out result);
        }

        void IExtension<IExtensibleStore<TIn, TOut>>.Attach(IExtensibleStore<TIn, TOut> owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // A provider belongs to one store at a time; it must be detached before attaching to
            // another, even the same one again.
            if (Owner != null)
            {
                throw new InvalidOperationException("Extension already attached");
            }

            Owner = owner;
        }

        void IExtension<IExtensibleStore<TIn, TOut>>.Detach(IExtensibleStore<TIn, TOut> owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // Detach must name the current owner; detaching from any other store, or when not
            // attached, throws and leaves the owner unchanged.
            if (Owner != owner)
            {
                throw new InvalidOperationException("Extension not attached to owner");
            }

            Owner = null;
        }

        #endregion
    }
}
