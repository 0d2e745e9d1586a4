namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Declaration of a no param transformer.
    /// </summary>
    public interface ITransformer
    {
        /// <summary>
        /// Invokes the transform method.
        /// </summary>
        object Transform(object value);
    }

    /// <summary>
    /// Declaration of a single, one param transformer.
    /// </summary>
    /// <typeparam name="TIn">The type of the param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface ITransformer<in TIn, out TOut>
    {
        /// <summary>
        /// Invokes the transform method.
        /// </summary>
        TOut Transform(TIn value);
    }

    /// <summary>
    /// Declaration of a single, two param transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface ITransformer<in TIn1, in TIn2, out TOut>
    {
        /// <summary>
        /// Invokes the transform method.
        /// </summary>
        TOut Transform(TIn1 value1, TIn2 value2);
    }

    /// <summary>
    /// Declaration of a single, three param transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface ITransformer<in TIn1, in TIn2, in TIn3, out TOut>
    {
        /// <summary>
        /// Invokes the transform method.
        /// </summary>
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3);
    }

    /// <summary>
    /// Declaration of a single, four param transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface ITransformer<in TIn1, in TIn2, in TIn3, in TIn4, out TOut>
    {
        /// <summary>
        /// Invokes the transform method.
        /// </summary>
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4);
    }

    /// <summary>
    /// Declaration of a single, five param transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface ITransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, out TOut>
    {
        /// <summary>
        /// Invokes the transform method.
        /// </summary>
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5);
    }

    /// <summary>
    /// Declaration of a single, six param transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface ITransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, out TOut>
    {
        /// <summary>
        /// Invokes the transform method.
        /// </summary>
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6);
    }
}
