using Vellalor.Activity.digiTICKET.Utilities;
using System.Collections.Generic;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Provides services to return a collection of items associated with the
    /// specified data.
    /// </summary>
    /// <typeparam name="TOut">The data type the provider returns.</typeparam>
    public abstract class AssociatedItemsProviderBase<TOut> : IAssociatedItemsProvider<TOut>
    {
        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected abstract bool TryGetItems(object value, out IEnumerable<TOut> result);

        #region IAssociatedItemsProvider<TOut> Members

        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="value">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IAssociatedItemsProvider<TOut>.TryGetItems(object value, out IEnumerable<TOut> result)
        {
            // The interface is implemented explicitly, so callers reach it only through
            // IAssociatedItemsProvider<TOut>. Derived classes override the protected method.
            return TryGetItems(value, out result);
        }

        #endregion
    }


    /// <summary>
    /// Provides services to return items associated for prescribed result type, based 
    /// on a given input data type.
    /// </summary>
    /// <typeparam name="TInput">The expected data type for the provider.</typeparam>
    /// <typeparam name="TOut">The data type to return.</typeparam>
    public abstract class AssociatedItemsProviderBase<TInput, TOut> : AssociatedItemsProviderBase<TOut>, IAssociatedItemsProvider<TInput, TOut>
    {
        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected abstract bool TryGetItems(TInput value, out IEnumerable<TOut> result);
        
        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="value">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IAssociatedItemsProvider<TInput, TOut>.TryGetItems(TInput value, out IEnumerable<TOut> result)
        {
            // Explicit interface implementation that forwards to the typed abstract lookup.
            return TryGetItems(value, out result);
        }

        #region AssociatedItemsProviderBase<TOut> Overrides

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected override bool TryGetItems(object value, out IEnumerable<TOut> result)
        {
            // "is" gives false for null, so a null value is always rejected here, even when TInput
            // is a reference or nullable type.
            if (value is TInput)
            {
                return TryGetItems((TInput)value, out result);
            }

            // On a type mismatch the result is null instead of an empty sequence.
            result = null;
            return false;
        }
        
        #endregion
    }


    /// <summary>
    /// Provides services to return items associated for prescribed result type, based 
    /// on a given input data type.
    /// </summary>
    /// <typeparam name="TInput1">The first expected data type for the provider.</typeparam>
    /// <typeparam name="TInput2">The second expected data type for the provider.</typeparam>
    /// <typeparam name="TOut">The data type to return.</typeparam>
    public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TOut> : AssociatedItemsProviderBase<TInput1, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TOut>
    {
        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="value2">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected abstract bool TryGetItems(TInput1 value1, TInput2 value2, out IEnumerable<TOut> result);
        
        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="value2">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IAssociatedItemsProvider<TInput1, TInput2, TOut>.TryGetItems(TInput1 value1, TInput2 value2, out IEnumerable<TOut> result)
        {
            // Explicit interface implementation that forwards to the two-input abstract lookup.
            return TryGetItems(value1, value2, out result);
        }

        #region AssociatedItemsProviderBase<TOut> Overrides

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected sealed override bool TryGetItems(TInput1 value1, out IEnumerable<TOut> result)
        {
            // A one-input call is padded with default(TInput2). The derived two-input lookup must
            // handle that default as "not supplied".
            return TryGetItems(value1, default(TInput2), out result);
        }

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified values.</summary>
        /// <param name="value">A collection of values used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected virtual bool TryGetItems(object[] value, out IEnumerable<TOut> result)
        {
            // Unlike the single-item providers, the array must match the input count exactly and
            // no element can be null. "is" fails on null, so {x, null} returns false.
            result = null;
            return value != null
                && value.Length == 2
                && value[0] is TInput1 && value[1] is TInput2
                && TryGetItems((TInput1)value[0], (TInput2)value[1], out result);
        }

        /// <summary>Gets the items associated with the specified value, which may be a
        /// collection of values for the multi-input lookup.</summary>
        /// <param name="value">A value, or a collection of values, used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected override bool TryGetItems(object value, out IEnumerable<TOut> result)
        {
            // An object array goes to the multi-input lookup first; otherwise the single-input check applies.
            object[] values = value as object[];
            if (values != null && TryGetItems(values, out result))
            {
                return true;
            }

            return base.TryGetItems(value, out result);
        }

        #endregion
    }


    /// <summary>
    /// Provides services to return items associated for prescribed result type, based 
    /// on a given input data type.
    /// </summary>
    /// <typeparam name="TInput1">The first expected data type for the provider.</typeparam>
    /// <typeparam name="TInput2">The second expected data type for the provider.</typeparam>
    /// <typeparam name="TInput3">The third expected data type for the provider.</typeparam>
    /// <typeparam name="TOut">The data type to return.</typeparam>
    public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TOut> : AssociatedItemsProviderBase<TInput1, TInput2, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TOut>
    {
        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="value2">A value used to select the associated items to return.</param>
        /// <param name="value3">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected abstract bool TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, out IEnumerable<TOut> result);

        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="value2">A value used to select the associated items to return.</param>
        /// <param name="value3">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IAssociatedItemsProvider<TInput1, TInput2, TInput3, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, out IEnumerable<TOut> result)
        {
            // Explicit interface implementation that forwards to the three-input abstract lookup.
            return TryGetItems(value1, value2, value3, out result);
        }

        #region AssociatedItemsProviderBase<TOut> Overrides

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified values.</summary>
        /// <param name="value">A collection of values used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected override bool TryGetItems(object[] value, out IEnumerable<TOut> result)
        {
            // The exact length is 3, and every element must be non-null and of its declared type
            // before the casts run.
            result = null;
            return value != null
                && value.Length == 3
                && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3
                && TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], out result);
        }

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected sealed override bool TryGetItems(TInput1 value1, TInput2 value2, out IEnumerable<TOut> result)
        {
            // A two-input call is padded with default(TInput3), so shorter calls all reach the
            // three-input lookup.
            return TryGetItems(value1, value2, default(TInput3), out result);
        }
        
        #endregion
    }


    /// <summary>
    /// Provides services to return items associated for prescribed result type, based 
    /// on a given input data type.
    /// </summary>
    /// <typeparam name="TInput1">The first expected data type for the provider.</typeparam>
    /// <typeparam name="TInput2">The second expected data type for the provider.</typeparam>
    /// <typeparam name="TInput3">The third expected data type for the provider.</typeparam>
    /// <typeparam name="TInput4">The fourth expected data type for the provider.</typeparam>
    /// <typeparam name="TOut">The data type to return.</typeparam>
    public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TOut> : AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TOut>
    {
        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>l
        /// <param name="value2">A value used to select the associated items to return.</param>l
        /// <param name="value3">A value used to select the associated items to return.</param>l
        /// <param name="value4">A value used to select the associated items to return.</param>l
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected abstract bool TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out IEnumerable<TOut> result);
        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>l
        /// <param name="value2">A value used to select the associated items to return.</param>l
        /// <param name="value3">A value used to select the associated items to return.</param>l
        /// <param name="value4">A value used to select the associated items to return.</param>l
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out IEnumerable<TOut> result)
        {
            // Explicit interface implementation that forwards to the four-input abstract lookup.
            return TryGetItems(value1, value2, value3, value4, out result);
        }

        #region AssociatedItemsProviderBase<TOut> Overrides

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified values.</summary>
        /// <param name="value">A collection of values used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected override bool TryGetItems(object[] value, out IEnumerable<TOut> result)
        {
            // The exact length is 4, with a non-null element of the matching type at each
            // position.
            result = null;
            return value != null
                && value.Length == 4
                && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3 && value[3] is TInput4
                && TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], (TInput4)value[3], out result);
        }

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected sealed override bool TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, out IEnumerable<TOut> result)
        {
            // A three-input call is padded with default(TInput4).
            return TryGetItems(value1, value2, value3, default(TInput4), out result);
        }
        
        #endregion
    }


    /// <summary>
    /// Provides services to return items associated for prescribed result type, based 
    /// on a given input data type.
    /// </summary>
    /// <typeparam name="TInput1">The first expected data type for the provider.</typeparam>
    /// <typeparam name="TInput2">The second expected data type for the provider.</typeparam>
    /// <typeparam name="TInput3">The third expected data type for the provider.</typeparam>
    /// <typeparam name="TInput4">The fourth expected data type for the provider.</typeparam>
    /// <typeparam name="TInput5">The fifth expected data type for the provider.</typeparam>
    /// <typeparam name="TOut">The data type to return.</typeparam>
    public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TOut> : AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>
    {
        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>l
        /// <param name="value2">A value used to select the associated items to return.</param>l
        /// <param name="value3">A value used to select the associated items to return.</param>l
        /// <param name="value4">A value used to select the associated items to return.</param>l
        /// <param name="value5">A value used to select the associated items to return.</param>l
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected abstract bool TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out IEnumerable<TOut> result);

        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>l
        /// <param name="value2">A value used to select the associated items to return.</param>l
        /// <param name="value3">A value used to select the associated items to return.</param>l
        /// <param name="value4">A value used to select the associated items to return.</param>l
        /// <param name="value5">A value used to select the associated items to return.</param>l
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out IEnumerable<TOut> result)
        {
            // Explicit interface implementation that forwards to the five-input abstract lookup.
            return TryGetItems(value1, value2, value3, value4, value5, out result);
        }

        #region AssociatedItemsProviderBase<TOut> Overrides

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected sealed override bool TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out IEnumerable<TOut> result)
        {
            // A four-input call is padded with default(TInput5).
            return TryGetItems(value1, value2, value3, value4, default(TInput5), out result);
        }

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified values.</summary>
        /// <param name="value">A collection of values used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected override bool TryGetItems(object[] value, out IEnumerable<TOut> result)
        {
            // The exact length is 5, and every element must be non-null and of its declared type.
            result = null;
            return value != null
                && value.Length == 5
                && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3 && value[3] is TInput4 && value[4] is TInput5
                && TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], (TInput4)value[3], (TInput5)value[4], out result);
        }

        #endregion   
    }


    /// <summary>
    /// Provides services to return items associated for prescribed result type, based 
    /// on a given input data type.
    /// </summary>
    /// <typeparam name="TInput1">The first expected data type for the provider.</typeparam>
    /// <typeparam name="TInput2">The second expected data type for the provider.</typeparam>
    /// <typeparam name="TInput3">The third expected data type for the provider.</typeparam>
    /// <typeparam name="TInput4">The fourth expected data type for the provider.</typeparam>
    /// <typeparam name="TInput5">The fifth expected data type for the provider.</typeparam>
    /// <typeparam name="TInput6">The sixth expected data type for the provider.</typeparam>
    /// <typeparam name="TOut">The data type to return.</typeparam>
    public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TInput6, TOut> : AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TInput6, TOut>
    {
        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>l
        /// <param name="value2">A value used to select the associated items to return.</param>l
        /// <param name="value3">A value used to select the associated items to return.</param>l
        /// <param name="value4">A value used to select the associated items to return.</param>l
        /// <param name="value5">A value used to select the associated items to return.</param>l
        /// <param name="value6">A value used to select the associated items to return.</param>l
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected abstract bool TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, TInput6 value6, out IEnumerable<TOut> result);

        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>l
        /// <param name="value2">A value used to select the associated items to return.</param>l
        /// <param name="value3">A value used to select the associated items to return.</param>l
        /// <param name="value4">A value used to select the associated items to return.</param>l
        /// <param name="value5">A value used to select the associated items to return.</param>l
        /// <param name="value6">A value used to select the associated items to return.</param>l
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TInput6, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, TInput6 value6, out IEnumerable<TOut> result)
        {
            // Explicit interface implementation that forwards to the six-input abstract lookup.
            return TryGetItems(value1, value2, value3, value4, value5, value6, out result);
        }

        #region AssociatedItemsProviderBase<TOut> Overrides

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified value.</summary>
        /// <param name="value1">A value used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected sealed override bool TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out IEnumerable<TOut> result)
        {
            // A five-input call is padded with default(TInput6), so every shorter call reaches the
            // six-input lookup.
            return TryGetItems(value1, value2, value3, value4, value5, default(TInput6), out result);
        }

        /// <summary>When implemented in a derived class, gets the items associated 
        /// with the specified values.</summary>
        /// <param name="value">A collection of values used to select the associated items to return.</param>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        protected override bool TryGetItems(object[] value, out IEnumerable<TOut> result)
        {
            // The exact length is 6, and all six elements must be non-null and correctly typed
            // before the lookup runs.
            result = null;
            return value != null
                && value.Length == 6
                && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3 && value[3] is TInput4 && value[4] is TInput5 && value[5] is TInput6
                && TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], (TInput4)value[3], (TInput5)value[4], (TInput6)value[5], out result);
        }

        #endregion
    }
}
