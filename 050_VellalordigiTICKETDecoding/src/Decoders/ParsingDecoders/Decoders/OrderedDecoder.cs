/*
 * Specialises the parsing decoder for parsers that read fields in a fixed order. A subclass
 * supplies the ordered parser, and the sealed GetParser passes it to the base class, which caches
 * it.
 */
using System;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders {
    public abstract class OrderedDecoder<TDecoder, TParsedValueKey, TDecodedObject> : ParsingDecoder<TDecoder, TParsedValueKey, TDecodedObject> where TDecoder : class, IDecoder where TParsedValueKey : struct, IConvertible where TDecodedObject : class, IDecodedObject {
        protected abstract IOrderedParser<TParsedValueKey> GetOrderedParser();

        protected sealed override IParser<TParsedValueKey> GetParser() {
            return GetOrderedParser();
        }
    }
}
