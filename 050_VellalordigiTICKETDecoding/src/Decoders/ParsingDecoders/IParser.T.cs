using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    /// <summary>
    /// Parses a string into a record of <see cref="IParsedValue"/>s keyed by <typeparamref name="TParsedValueKey"/> (see <see cref="ParserBase{TElementMap,TParsedValueKey}"/>).
    /// </summary>
    public interface IParser<TParsedValueKey> : IAssociatedItemProvider<string, IReadOnlyDictionary<TParsedValueKey, IParsedValue>>
        where TParsedValueKey : struct, IConvertible
    {
    }

    /// <summary>
    /// A parser whose element maps are matched in the order they were added.
    /// </summary>
    public interface IOrderedParser<TParsedValueKey> : IParser<TParsedValueKey>
        where TParsedValueKey : struct, IConvertible
    {
    }

    /// <summary>
    /// A parser whose element maps may occur in any order.
    /// </summary>
    public interface IUnorderedParser<TParsedValueKey> : IParser<TParsedValueKey>
        where TParsedValueKey : struct, IConvertible
    {
    }
}
