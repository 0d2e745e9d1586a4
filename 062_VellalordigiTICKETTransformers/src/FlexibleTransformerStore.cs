using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Lookup of the callback-style transformers (FlexibleTransformerWithProviderBase subclasses),
    /// which provide themselves to a store of IFlexibleTransformer; same name rule as TransformerStore.
    /// </summary>
    public static class FlexibleTransformerStore
    {
        public static IEnumerable<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>> GetTransformers<TIn1, TIn2, TIn3, TOut>(string name)
        {
            return new ExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>>().GetItems()
                .Where(x => x is INamed && ((INamed)x).Name == name);
        }
    }
}
