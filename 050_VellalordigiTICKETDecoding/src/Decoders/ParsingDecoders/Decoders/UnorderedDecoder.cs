/*
 * Specialises the parsing decoder for parsers that find fields in any order. A subclass supplies
 * the unordered parser, and the sealed GetParser passes it to the base class, which requests it
 * once and caches it.
 */
using System;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders {
    public abstract class UnorderedDecoder<TDecoder, TParsedValueKey, TDecodedObject> : ParsingDecoder<TDecoder, TParsedValueKey, TDecodedObject> where TDecoder : class, IDecoder where TParsedValueKey : struct, IConvertible where TDecodedObject : class, IDecodedObject {
        protected abstract IUnorderedParser<TParsedValueKey> GetUnorderedParser();

        protected sealed override IParser<TParsedValueKey> GetParser() {
            return this.GetUnorderedParser();
        }
    }
}
