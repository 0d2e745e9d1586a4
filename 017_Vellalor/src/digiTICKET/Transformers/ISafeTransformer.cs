namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Declaration of a safe, no parameter transformer.
    /// </summary>
    public interface ISafeTransformer : ITransformer
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(object value, out object result);
    }

    /// <summary>
    /// Declaration of a safe, one parameter transformer.
    /// </summary>
    /// <typeparam name="TIn">The type of the incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn value, out TOut result);
    }

    /// <summary>
    /// Declaration of a safe, two parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first incoming value.</typeparam>
    /// <typeparam name="TIn2">The type of the second incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn1, in TIn2, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn1 value1, TIn2 value2, out TOut result);
    }

    /// <summary>
    /// Declaration of a safe, three parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first incoming value.</typeparam>
    /// <typeparam name="TIn2">The type of the second incoming value.</typeparam>
    /// <typeparam name="TIn3">The type of the third incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn1, in TIn2, in TIn3, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3,
            out TOut result);
    }

    /// <summary>
    /// Declaration of a safe, four parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first incoming value.</typeparam>
    /// <typeparam name="TIn2">The type of the second incoming value.</typeparam>
    /// <typeparam name="TIn3">The type of the third incoming value.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn1, in TIn2, in TIn3, in TIn4, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, out TOut result);
    }

    /// <summary>
    /// Declaration of a safe, five parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first incoming value.</typeparam>
    /// <typeparam name="TIn2">The type of the second incoming value.</typeparam>
    /// <typeparam name="TIn3">The type of the third incoming value.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth incoming value.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, out TOut result);
    }

    /// <summary>
    /// Declaration of a safe, six parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first incoming value.</typeparam>
    /// <typeparam name="TIn2">The type of the second incoming value.</typeparam>
    /// <typeparam name="TIn3">The type of the third incoming value.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth incoming value.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth incoming value.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, TIn6 value6, out TOut result);
    }

    /// <summary>
    /// Declaration of a safe, seven parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first incoming value.</typeparam>
    /// <typeparam name="TIn2">The type of the second incoming value.</typeparam>
    /// <typeparam name="TIn3">The type of the third incoming value.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth incoming value.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth incoming value.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth incoming value.</typeparam>
    /// <typeparam name="TIn7">The type of the seventh incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
            out TOut result);
    }

    /// <summary>
    /// Declaration of a safe, eight parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first incoming value.</typeparam>
    /// <typeparam name="TIn2">The type of the second incoming value.</typeparam>
    /// <typeparam name="TIn3">The type of the third incoming value.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth incoming value.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth incoming value.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth incoming value.</typeparam>
    /// <typeparam name="TIn7">The type of the seventh incoming value.</typeparam>
    /// <typeparam name="TIn8">The type of the eighth incoming value.</typeparam>
    /// <typeparam name="TOut">The type of the transformed value to get.</typeparam>
    public interface ISafeTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, TOut>
    {
        /// <summary>
        /// Tries to transform the given value to another one.
        /// </summary>
        /// <returns>True if the transformation succeded, false otherwise.</returns>
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
            TIn8 value8, out TOut result);
    }
}
