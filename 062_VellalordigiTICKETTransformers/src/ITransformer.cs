// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Transformers {
    /// <summary>
    /// Untyped contract: any object in and object out, with no compile-time check on the value's
    /// type.
    /// </summary>
    public interface ITransformer {
        object Transform(object value);
    }

    /// <summary>
    /// The generic family fixes input and output types at compile time. The one- to eight-input
    /// arities are separate, unrelated interfaces, and none inherits the untyped ITransformer, so a
    /// class that wants both must implement both.
    /// </summary>
    public interface ITransformer<TIn, TOut> {
        TOut Transform(TIn value);
    }

    public interface ITransformer<TIn1, TIn2, TOut> {
        TOut Transform(TIn1 value1, TIn2 value2);
    }

    public interface ITransformer<TIn1, TIn2, TIn3, TOut> {
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3);
    }

    public interface ITransformer<TIn1, TIn2, TIn3, TIn4, TOut> {
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4);
    }

    public interface ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> {
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5);
    }

    public interface ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> {
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6);
    }

    public interface ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> {
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7);
    }

    public interface ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> {
        TOut Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8);
    }
}
