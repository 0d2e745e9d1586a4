/*
 * Transformer contracts that offer three ways to run one transformation. Transform from
 * ITransformer returns the result directly, TransformAsync from IAsyncTransformer reports it
 * through TransformCompleted, and TransformThen hands it to a callback. The untyped version works
 * on object, while the generic ones cover one to eight typed inputs with a TOut result and keep
 * the same input count across all three styles. None of the generic interfaces extends the untyped
 * one.
 */
using System;
using System.Threading;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Transformers {
    public interface IFlexibleTransformer : ITransformer, IAsyncTransformer {
        /// <summary>
        /// waitHandle is optional and may be null, while both callbacks are required; onSuccess
        /// takes the result and onFailure takes an Exception.
        /// </summary>
        void TransformThen(object value, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<object> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    /// <summary>
    /// Arity matches across the parent interfaces, so an implementation must also provide
    /// Transform(TIn1) and TransformAsync(TIn1) with the same types.
    /// </summary>
    public interface IFlexibleTransformer<TIn1, TOut> : ITransformer<TIn1, TOut>, IAsyncTransformer<TIn1, TOut> {
        void TransformThen(TIn1 value, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    public interface IFlexibleTransformer<TIn1, TIn2, TOut> : ITransformer<TIn1, TIn2, TOut>, IAsyncTransformer<TIn1, TIn2, TOut> {
        void TransformThen(TIn1 value1, TIn2 value2, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    public interface IFlexibleTransformer<TIn1, TIn2, TIn3, TOut> : ITransformer<TIn1, TIn2, TIn3, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TOut> {
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    public interface IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut> : ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TOut> {
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    public interface IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> {
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    public interface IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> {
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    public interface IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> {
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }

    public interface IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> : ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> {
        /// <summary>
        /// The eight-input form is the largest here; with its wait handle and two callbacks,
        /// TransformThen takes eleven parameters.
        /// </summary>
        void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, [CanBeNull] WaitHandle waitHandle, [NotNull] Action<TOut> onSuccess, [NotNull] Action<Exception> onFailure);
    }
}
