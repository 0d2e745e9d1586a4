/*
 * Event-based asynchronous transformer contracts, one untyped form on object and generic forms for
 * one to eight typed inputs. Each pairs a void TransformAsync that starts the work with a
 * TransformCompleted event whose ResultEventArgs carries the result. A caller therefore gets
 * nothing back from the call itself and reads the outcome from the event.
 */
using System;

using Vellalor.digiTICKET.Utilities.Events;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Transformers {
    public interface IAsyncTransformer {
        /// <summary>
        /// The result reaches callers only through this event, so a handler attached after
        /// TransformAsync is called can miss a completion raised during the call.
        /// </summary>
        event EventHandler<ResultEventArgs<object>> TransformCompleted;
        void TransformAsync(object value);
    }

    /// <summary>
    /// The generic forms do not inherit the untyped IAsyncTransformer, and each arity is a separate
    /// interface; their event is typed on TOut instead of object.
    /// </summary>
    public interface IAsyncTransformer<TIn1, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value);
    }

    public interface IAsyncTransformer<TIn1, TIn2, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value1, TIn2 value2);
    }

    public interface IAsyncTransformer<TIn1, TIn2, TIn3, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3);
    }

    public interface IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4);
    }

    public interface IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5);
    }

    public interface IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6);
    }

    public interface IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7);
    }

    public interface IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> {
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8);
    }
}
