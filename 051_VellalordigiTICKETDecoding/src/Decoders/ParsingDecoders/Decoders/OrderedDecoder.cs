/*
 * Narrows a parsing decoder to ordered parsers: derived decoders build an IOrderedParser in
 * GetOrderedParser, and GetParser returns whatever that call builds as the general IParser.
 */
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders
{
    public abstract class OrderedDecoder<TDecoder, TDecodedObject> : ParsingDecoder<TDecoder, TDecodedObject>
          where TDecoder : class, IDecoder
          where TDecodedObject : class, IDecodedObject
    {
        internal abstract IOrderedParser GetOrderedParser();

        internal override IParser GetParser()
        {
            return GetOrderedParser();
        }
    }
}
