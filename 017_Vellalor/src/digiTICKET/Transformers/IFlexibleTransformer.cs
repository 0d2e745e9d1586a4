using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Declaration of a flexible, no parameters transformer.
    /// </summary>
    public interface IFlexibleTransformer : ITransformer, IAsyncTransformer
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(object value, [CanBeNull] WaitHandle waitHandle,
            [NotNull] Action<object> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, one parameter transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, TOut> : ITransformer<TIn1, TOut>, IAsyncTransformer<TIn1, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess,
            [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, two parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, in TIn2, TOut> : ITransformer<TIn1, TIn2, TOut>,
        IAsyncTransformer<TIn1, TIn2, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, [CanBeNull] WaitHandle waitHandle,
            [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, three parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, in TIn2, in TIn3, TOut> : ITransformer<TIn1, TIn2, TIn3, TOut>,
        IAsyncTransformer<TIn1, TIn2, TIn3, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3,
            [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, four parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, in TIn2, in TIn3, in TIn4, TOut>
        : ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess,
            [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, five parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut>
        : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, [CanBeNull] WaitHandle waitHandle,
            [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, six parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, TOut>
        : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>,
            IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, TIn6 value6,
            [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, seven parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth param.</typeparam>
    /// <typeparam name="TIn7">The type of the seventh param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, TOut>
        : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>,
            IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
            [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Declaration of a flexible, eight parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth param.</typeparam>
    /// <typeparam name="TIn7">The type of the seventh param.</typeparam>
    /// <typeparam name="TIn8">The type of the eighth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IFlexibleTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, TOut>
        : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>,
            IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>
    {
        /// <summary>
        /// Transforms the given value to another value synchronously. When the transformation is done, calls the onSuccess callback on
        /// success or the onFailure callback on failure, or sets the waitHandle on completion.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3,
            TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
            TIn8 value8, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess,
            [NotNull] Action<Exception> onFailure);
    }
}
