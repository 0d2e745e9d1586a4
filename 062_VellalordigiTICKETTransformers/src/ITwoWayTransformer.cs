// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Transformers {
    /// <summary>
    /// TransformBack runs in the opposite direction: object to object here, and TOut back to TIn in
    /// the generic form.
    /// </summary>
    public interface ITwoWayTransformer : ITransformer {
        object TransformBack(object value);
    }

    public interface ITwoWayTransformer<TIn, TOut> : ITransformer<TIn, TOut> {
        TIn TransformBack(TOut value);
    }
}
