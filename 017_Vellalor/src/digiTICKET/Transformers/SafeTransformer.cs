namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// This clas provides a base implementation for output transformers.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first input parameter.</typeparam>
    /// <typeparam name="TOut">The type of the result.</typeparam>
    public abstract class SafeTransformer<TIn1, TOut> : ISafeTransformer<TIn1, TOut>
    {
        /// <summary>
        /// Determines if the output transformer is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// Initializes the output transformer.
        /// </summary>
        public virtual void Initialize() { IsInitialized = true; }

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public abstract bool TryTransform(TIn1 value, out TOut result);

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public bool TryTransform(object value, out object result)
        {
            // The typed overload must assign res before it returns, so res holds a value on both
            // branches.
            TOut res;

            // Casting the untyped value to TIn1 throws InvalidCastException on a mismatched type,
            // and throws NullReferenceException on null when TIn1 is a value type, so this method
            // reports failure by returning false only when the typed overload itself returns
            // false.
            if(TryTransform((TIn1)value, out res))
            {
                // The typed result is boxed when TOut is a value type, so callers receive a boxed
                // copy rather than the original value.
                result = res;
                return true;
            }
            else
            {
                // On failure the result is always null, whatever the derived class left in its
                // typed result, so callers should not read it unless the call returned true.
                result = null;
                return false;
            }
        }
    }

    /// <summary>
    /// This clas provides a base implementation for output transformers.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first input parameter.</typeparam>
    /// <typeparam name="TIn2">The type of the second input parameter.</typeparam>
    /// <typeparam name="TOut">The type of the result.</typeparam>
    public abstract class SafeTransformer<TIn1, TIn2, TOut> : ISafeTransformer<TIn1, TIn2, TOut>
    {
        /// <summary>
        /// Determines if the output transformer is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// Initializes the output transformer.
        /// </summary>
        public virtual void Initialize() { IsInitialized = true; }

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public abstract bool TryTransform(TIn1 value1, TIn2 value2, out TOut result);

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public bool TryTransform(object value, out object result)
        {
            // The untyped entry point expects the inputs packed into an object array in parameter
            // order; any other argument type makes this cast throw instead of returning false.
            object[] values = (object[])value;

            TOut res;
            // The array needs at least two elements or the indexing throws
            // IndexOutOfRangeException; elements past the second are ignored.
            if (TryTransform((TIn1)values[0], (TIn2)values[1], out res))
            {
                result = res;
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
    }

    /// <summary>
    /// This clas provides a base implementation for output transformers.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first input parameter.</typeparam>
    /// <typeparam name="TIn2">The type of the second input parameter.</typeparam>
    /// <typeparam name="TIn3">The type of the third input parameter.</typeparam>
    /// <typeparam name="TOut">The type of the result.</typeparam>
    public abstract class SafeTransformer<TIn1, TIn2, TIn3, TOut> : ISafeTransformer<TIn1, TIn2, TIn3, TOut>
    {
        /// <summary>
        /// Determines if the output transformer is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// Initializes the output transformer.
        /// </summary>
        public virtual void Initialize() { IsInitialized = true; }

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public abstract bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, out TOut result);

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public bool TryTransform(object value, out object result)
        {
            object[] values = (object[])value;

            TOut res;

            // The array needs at least three elements, with element 0 castable to TIn1, element 1
            // to TIn2 and element 2 to TIn3.
            if (TryTransform((TIn1)values[0], (TIn2)values[1], (TIn3)values[2], out res))
            {
                result = res;
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
    }

    /// <summary>
    /// This clas provides a base implementation for output transformers.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first input parameter.</typeparam>
    /// <typeparam name="TIn2">The type of the second input parameter.</typeparam>
    /// <typeparam name="TIn3">The type of the third input parameter.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth input parameter.</typeparam>
    /// <typeparam name="TOut">The type of the result.</typeparam>
    public abstract class SafeTransformer<TIn1, TIn2, TIn3, TIn4, TOut> : ISafeTransformer<TIn1, TIn2, TIn3, TIn4, TOut>
    {
        /// <summary>
        /// Determines if the output transformer is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// Initializes the output transformer.
        /// </summary>
        public virtual void Initialize() { IsInitialized = true; }

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public abstract bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TOut result);

        /// <summary>
        /// Transforms the specified input value into a result value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="result">The result value.</param>
        /// <returns><c>true</c> if transformation succeeded; otherwise, <c>false</c>.</returns>
        public bool TryTransform(object value, out object result)
        {
            object[] values = (object[])value;

            TOut res;

            // The array needs at least four elements; each element is cast to the type parameter
            // at its position, so an array of {1, "a", 2, 3} fits only when TIn2 accepts a string.
            if (TryTransform((TIn1)values[0], (TIn2)values[1], (TIn3)values[2], (TIn4)values[3], out res))
            {
                result = res;
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
    }
}
