namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Provides services to return an item associated with the
    /// specified input.
    /// </summary>
    /// <typeparam name="TOut">The required data type of the provider.</typeparam>
    public abstract class AssociatedItemProviderBase<TOut> : AssociatedItemProviderBase, IAssociatedItemProvider<TOut>
    {
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected abstract bool TryGetValue(object value, out TOut result);

        #region IAssociatedItemProvider<TOut> Members

        /// <summary>Gets an item associated with the specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        public bool TryGetItem(object value, out TOut result)
        {
            // Calls the typed abstract overload directly, so no boxing happens when the caller
            // already works with TOut.
            return TryGetValue(value, out result);
        }

        #endregion

        #region AssociatedItemProviderBase Overrides

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected sealed override bool TryGetValue(object value, out object result)
        {
            // Bridges the typed lookup to the object-based base contract. It is sealed so every
            // object-level call passes through the typed overload.
            TOut genericResult;
            if (TryGetValue(value, out genericResult))
            {
                // Boxes a value-type TOut here. On success a null TOut is still passed on as null
                // together with true.
                result = genericResult;
                return true;
            }

            // On failure this yields null for reference types and a boxed default for value types.
            // For example, with TOut as int the caller receives a boxed 0 and false.
            result = default(TOut);
            return false;
        }

        #endregion
    }


    /// <summary>
    /// Provides services to return an item associated with the
    /// specified input.
    /// </summary>
    /// <typeparam name="TInput">The data type expected by this provider.</typeparam>
    /// <typeparam name="TOut">The required data type returned by this provider.</typeparam>
    public abstract class AssociatedItemProviderBase<TInput, TOut> : AssociatedItemProviderBase<TOut>, IAssociatedItemProvider<TInput, TOut>
    {
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected abstract bool TryGetValue(TInput value, out TOut result);


        #region IAssociatedItemProvider<TInput,TOut> Members

        /// <summary>Gets an item associated with the specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        public bool TryGetItem(TInput value, out TOut result)
        {
            return TryGetValue(value, out result);
        }

        #endregion

        /// <summary>If true, null is allowed as a valid input value.</summary>
        protected virtual bool Input1AllowNull { get { return false; } }

        #region AssociatedItemProviderBase<TOut> Overrides

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected sealed override bool TryGetValue(object value, out TOut result)
        {
            // A value that is already an object[] is taken as the full list of inputs. Any other
            // value, including null, is wrapped as a one-element array. As a result, a single
            // input that is itself an object[] is spread into separate inputs instead of being
            // passed as one.
            object[] valueArray = (value as object[]) ?? new object[] { value };
            return TryGetValue(valueArray, out result);
        }

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected virtual bool TryGetValue(object[] value, out TOut result)
        {
            // Starts from failure with a default result, so a null array returns false without
            // calling the derived lookup.
            var success = false;
            result = default(TOut);
                
            if (value != null)
            {
                // idx counts the array elements consumed, in the same order as the input type
                // parameters.
                var idx = 0;
                TInput value1;
                // The length check rejects arrays with surplus elements. For example, {x, y} sent
                // to a one-input provider consumes one element, leaves idx at 1 against a length
                // of 2, and fails.
                success = TryGetInput(value, ref idx, Input1AllowNull, out value1)
                        && idx == value.Length
                        && TryGetValue(value1, out result);
            }

            return success;
        }

        #endregion

        #region AssociatedItemProviderBase<TInput, TOut> Static Members

        /// <summary>Attempts to get the specfied input parameter defined at the 
        /// specified index.</summary>
        /// <typeparam name="T">The parameter data type.</typeparam>
        /// <param name="values">The array of values to fetch the value from.</param>
        /// <param name="index">The index of the current value.</param>
        /// <param name="result">The returned value.</param>
        /// <returns>True if a value for the specified data type was returned; otherwise, false.</returns>
        protected static bool TryGetInput<T>(object[] values, ref int index, bool allowNull, out T result)
        {
            // On any failure, result stays default(T) and index is not advanced.
            var success = false;
            result = default(T);
            if (values != null)
            {
                // A missing trailing element is accepted only when nulls are allowed. index is not
                // advanced, so the caller's final length check still passes and the input takes
                // default(T).
                if (values.Length < index + 1) // don't have a value at that index.
                    success = allowNull;
                else if (values[index] == null) // user provided a null value
                {
                    // An explicit null counts as consumed only when allowed. Otherwise the method
                    // returns false and the lookup stops.
                    if (allowNull) // but null is acceptable
                    {
                        index += 1;
                        success = true;
                    }
                }
                else if (values[index] is T) // check if the value matches the expected type
                {
                    // The cast cannot fail because the "is" test above has already matched. A
                    // boxed value type is unboxed here.
                    result = (T) values[index];
                    index += 1;
                    success = true;
                }
                else // doesn't match, so fail.
                    success = allowNull;
            }
            return success;
        }

        #endregion
    }

    /// <summary>
    /// Provides services to return an item associated with the
    /// specified input.
    /// </summary>
    /// <typeparam name="TInput1">The first data type expected by this provider.</typeparam>
    /// <typeparam name="TInput2">The second data type expected by this provider.</typeparam>
    /// <typeparam name="TOut">The required data type returned by this provider.</typeparam>
    public abstract class AssociatedItemProviderBase<TInput1, TInput2, TOut> : AssociatedItemProviderBase<TInput1, TOut>, IAssociatedItemProvider<TInput1, TInput2, TOut>
    {
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, out TOut result);

        
        #region IAssociatedItemProvider<TInput1,TInput2,TOut> Members

        /// <summary>Gets an item associated with the specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        public bool TryGetItem(TInput1 value1, TInput2 value2, out TOut result)
        {
            // Forwards to the two-input abstract method, which derived classes must implement.
            return TryGetValue(value1, value2, out result);
        }

        #endregion

        /// <summary>If true, null is allowed as a valid input value.</summary>
        protected virtual bool Input2AllowNull { get { return false; } }

        #region AssociatedItemProviderBase<TInput,TOut> Overrides

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected sealed override bool TryGetValue(TInput1 value, out TOut result)
        {
            // A one-input call is turned into a two-input call with default(TInput2). The derived
            // two-input lookup must therefore treat the default value as "not supplied". This
            // method is sealed so that rule cannot be bypassed.
            return TryGetValue(value, default(TInput2), out result);
        }

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected override bool TryGetValue(object[] value, out TOut result)
        {
            // Same parsing as the one-input version, extended by one slot. Inputs are read
            // strictly left to right and the first failure short-circuits the rest.
            var success = false;
            result = default(TOut);
                
            if (value != null)
            {
                var idx = 0;
                TInput1 value1;
                TInput2 value2;
                // Example, where both inputs allow null: {x} gives value1 = x with idx at 1. The
                // second element is missing but accepted, so 1 equals the length and the lookup
                // runs with value2 as default(TInput2).
                success = TryGetInput(value, ref idx, Input1AllowNull, out value1)
                        && TryGetInput(value, ref idx, Input2AllowNull, out value2)
                        && idx == value.Length
                        && TryGetValue(value1, value2, out result);
            }

            return success;
        }

        #endregion
    }

    /// <summary>
    /// Provides services to return an item associated with the
    /// specified input.
    /// </summary>
    /// <typeparam name="TInput1">The first data type expected by this provider.</typeparam>
    /// <typeparam name="TInput2">The second data type expected by this provider.</typeparam>
    /// <typeparam name="TInput3">The third data type expected by this provider.</typeparam>
    /// <typeparam name="TOut">The required data type returned by this provider.</typeparam>
    public abstract class AssociatedItemProviderBase<TInput1, TInput2, TInput3, TOut> : AssociatedItemProviderBase<TInput1, TInput2, TOut>, IAssociatedItemProvider<TInput1, TInput2, TInput3, TOut>
    {
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, out TOut result);

        #region IAssociatedItemProvider<TInput1,TInput2,TInput3,TOut> Members

        /// <summary>Gets an item associated with the specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        public bool TryGetItem(TInput1 value1, TInput2 value2, TInput3 value3, out TOut result)
        {
            // Forwards to the three-input abstract method, which derived classes implement.
            return TryGetValue(value1, value2, value3, out result);
        }

        #endregion

        /// <summary>If true, null is allowed as a valid input value.</summary>
        protected virtual bool Input3AllowNull { get { return false; } }

        #region AssociatedItemProviderBase<TInput1,TInput2,TOut> Overrides

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected sealed override bool TryGetValue(TInput1 value1, TInput2 value2, out TOut result)
        {
            // A two-input call pads the third input with default(TInput3). Because the override
            // chain is sealed, one- and two-input calls both end up here.
            return TryGetValue(value1, value2, default(TInput3), out result);
        }

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected override bool TryGetValue(object[] value, out TOut result)
        {
            // The result is reset first so a false return always leaves default(TOut), whichever
            // step fails.
            var success = false;
            result = default(TOut);
                
            if (value != null)
            {
                var idx = 0;
                TInput1 value1;
                TInput2 value2;
                TInput3 value3;
                // Each TryGetInput advances idx only on a consumed element. The final length check
                // makes sure no extra elements were passed.
                success = TryGetInput(value, ref idx, Input1AllowNull, out value1)
                        && TryGetInput(value, ref idx, Input2AllowNull, out value2)
                        && TryGetInput(value, ref idx, Input3AllowNull, out value3)
                        && idx == value.Length
                        && TryGetValue(value1, value2, value3, out result);
            }

            return success;
        }

        #endregion
    }


    /// <summary>
    /// Provides services to return an item associated with the
    /// specified input.
    /// </summary>
    /// <typeparam name="TInput1">The first data type expected by this provider.</typeparam>
    /// <typeparam name="TInput2">The second data type expected by this provider.</typeparam>
    /// <typeparam name="TInput3">The third data type expected by this provider.</typeparam>
    /// <typeparam name="TInput4">The fourth data type expected by this provider.</typeparam>
    /// <typeparam name="TOut">The required data type returned by this provider.</typeparam>
    public abstract class AssociatedItemProviderBase<TInput1, TInput2, TInput3, TInput4, TOut> : AssociatedItemProviderBase<TInput1, TInput2, TInput3, TOut>, IAssociatedItemProvider<TInput1, TInput2, TInput3, TInput4, TOut>
    {
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="value4">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out TOut result);

        
        #region IAssociatedItemProvider<TInput1,TInput2,TInput3,TInput4,TOut> Members
        
        /// <summary>Gets an item associated with the specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="value4">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        public bool TryGetItem(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out TOut result)
        {
            // Forwards to the four-input abstract method, which derived classes implement.
            return TryGetValue(value1, value2, value3, value4, out result);
        }

        #endregion

        /// <summary>If true, null is allowed as a valid input value.</summary>
        protected virtual bool Input4AllowNull { get { return false; } }

        #region AssociatedItemProviderBase<TInput1,TInput2,TInput3,TOut> Overrides

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected sealed override bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, out TOut result)
        {
            // A three-input call pads the fourth input with default(TInput4). Every call with
            // fewer inputs arrives here through the sealed chain.
            return TryGetValue(value1, value2, value3, default(TInput4), out result);
        }
        
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected override bool TryGetValue(object[] value, out TOut result)
        {
            // The result is reset so a false return leaves default(TOut).
            var success = false;
            result = default(TOut);
                
            if (value != null)
            {
                var idx = 0;
                TInput1 value1;
                TInput2 value2;
                TInput3 value3;
                TInput4 value4;
                // Inputs are consumed in declaration order. Only missing trailing inputs whose
                // AllowNull flag is true can be left out of the array.
                success = TryGetInput(value, ref idx, Input1AllowNull, out value1)
                        && TryGetInput(value, ref idx, Input2AllowNull, out value2)
                        && TryGetInput(value, ref idx, Input3AllowNull, out value3)
                        && TryGetInput(value, ref idx, Input4AllowNull, out value4)
                        && idx == value.Length
                        && TryGetValue(value1, value2, value3, value4, out result);
            }

            return success;
        }

        #endregion
    }

    /// <summary>
    /// Provides services to return an item associated with the
    /// specified input.
    /// </summary>
    /// <typeparam name="TInput1">The first data type expected by this provider.</typeparam>
    /// <typeparam name="TInput2">The second data type expected by this provider.</typeparam>
    /// <typeparam name="TInput3">The third data type expected by this provider.</typeparam>
    /// <typeparam name="TInput4">The fourth data type expected by this provider.</typeparam>
    /// <typeparam name="TInput5">The fifth data type expected by this provider.</typeparam>
    /// <typeparam name="TOut">The required data type returned by this provider.</typeparam>
    public abstract class AssociatedItemProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TOut> : AssociatedItemProviderBase<TInput1, TInput2, TInput3, TInput4, TOut>, IAssociatedItemProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>
    {
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="value4">A value to use to select an associated item to return.</param>
        /// <param name="value5">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out TOut result);

        #region IAssociatedItemProvider<TInput1,TInput2,TInput3,TInput4,TInput5,TOut> Members

        /// <summary>Gets an item associated with the specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="value4">A value to use to select an associated item to return.</param>
        /// <param name="value5">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        public bool TryGetItem(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out TOut result)
        {
            // Forwards to the five-input abstract method, which derived classes implement.
            return TryGetValue(value1, value2, value3, value4, value5, out result);
        }

        #endregion

        /// <summary>If true, null is allowed as a valid input value.</summary>
        protected virtual bool Input5AllowNull { get { return false; } }

        #region AssociatedItemProviderBase<TInput1,TInput2,TInput3,TInput4,TOut> Overrides

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value1">A value to use to select an associated item to return.</param>
        /// <param name="value2">A value to use to select an associated item to return.</param>
        /// <param name="value3">A value to use to select an associated item to return.</param>
        /// <param name="value4">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected sealed override bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out TOut result)
        {
            // A four-input call pads the fifth input with default(TInput5). All calls with fewer
            // inputs finally reach the five-input lookup.
            return TryGetValue(value1, value2, value3, value4, default(TInput5), out result);
        }

        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected override bool TryGetValue(object[] value, out TOut result)
        {
            // The result is reset so a false return leaves default(TOut).
            var success = false;
            result = default(TOut);
                
            if (value != null)
            {
                var idx = 0;
                TInput1 value1;
                TInput2 value2;
                TInput3 value3;
                TInput4 value4;
                TInput5 value5;
                // Five sequential reads followed by an exact length check. For example, a
                // seven-element array fails even if the first five elements match.
                success = TryGetInput(value, ref idx, Input1AllowNull, out value1)
                        && TryGetInput(value, ref idx, Input2AllowNull, out value2)
                        && TryGetInput(value, ref idx, Input3AllowNull, out value3)
                        && TryGetInput(value, ref idx, Input4AllowNull, out value4)
                        && TryGetInput(value, ref idx, Input5AllowNull, out value5)
                        && idx == value.Length
                        && TryGetValue(value1, value2, value3, value4, value5, out result);
            }

            return success;
        }

        #endregion
    }
}
