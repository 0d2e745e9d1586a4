// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Transformers {
    /// <summary>
    /// Only this untyped form extends ITransformer, so its implementers supply both Transform and
    /// TryTransform; the bool return reports whether the transformation succeeded.
    /// </summary>
    public interface ISafeTransformer : ITransformer {
        bool TryTransform(object value, out object result);
    }

    /// <summary>
    /// The generic forms stand alone: none inherits ITransformer&lt;TIn, TOut&gt; or the untyped
    /// ISafeTransformer, so a type that also needs Transform must list that interface separately.
    /// </summary>
    public interface ISafeTransformer<TIn, TOut> {
        bool TryTransform(TIn value, out TOut result);
    }

    public interface ISafeTransformer<TIn1, TIn2, TOut> {
        bool TryTransform(TIn1 value1, TIn2 value2, out TOut result);
    }

    public interface ISafeTransformer<TIn1, TIn2, TIn3, TOut> {
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, out TOut result);
    }

    public interface ISafeTransformer<TIn1, TIn2, TIn3, TIn4, TOut> {
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TOut result);
    }

    public interface ISafeTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> {
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, out TOut result);
    }

    public interface ISafeTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> {
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, out TOut result);
    }

    public interface ISafeTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> {
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, out TOut result);
    }

    /// <summary>
    /// The largest arity here is eight inputs, matching ITransformer and IFlexibleTransformer.
    /// </summary>
    public interface ISafeTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> {
        bool TryTransform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, out TOut result);
    }
}
