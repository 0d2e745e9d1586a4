using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Declaration of an asynchronous, no parameter transformer.
    /// </summary>
    public interface IAsyncTransformer
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<object>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(object value);
    }

    /// <summary>
    /// Declaration of an asynchronous, one parameter transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IAsyncTransformer<in TIn1, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value);
    }

    /// <summary>
    /// Declaration of an asynchronous, two parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IAsyncTransformer<in TIn1, in TIn2, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value1, TIn2 value2);
    }

    /// <summary>
    /// Declaration of an asynchronous, three parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IAsyncTransformer<in TIn1, in TIn2, in TIn3, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3);
    }

    /// <summary>
    /// Declaration of an asynchronous, four parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IAsyncTransformer<in TIn1, in TIn2, in TIn3, in TIn4, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4);
    }

    /// <summary>
    /// Declaration of an asynchronous, five parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IAsyncTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5);
    }

    /// <summary>
    /// Declaration of an asynchronous, six parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IAsyncTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6);
    }

    /// <summary>
    /// Declaration of an asynchronous, seven parameters transformer.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first param.</typeparam>
    /// <typeparam name="TIn2">The type of the second param.</typeparam>
    /// <typeparam name="TIn3">The type of the third param.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth param.</typeparam>
    /// <typeparam name="TIn5">The type of the fifth param.</typeparam>
    /// <typeparam name="TIn6">The type of the sixth param.</typeparam>
    /// <typeparam name="TIn7">The type of the seventh param.</typeparam>
    /// <typeparam name="TOut">The return type.</typeparam>
    public interface IAsyncTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7);
    }

    /// <summary>
    /// Declaration of an asynchronous, eight parameters transformer.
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
    public interface IAsyncTransformer<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, TOut>
    {
        /// <summary>
        /// The transform completed event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Transforms the given value to another value and raises the TransformCompleted event.
        /// </summary>
        void TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
            TIn8 value8);
    }
}
