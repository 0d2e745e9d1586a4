/*
 * A parser-based decoder whose parser lookup is routed to GetUnorderedParser, so subclasses supply
 * only an unordered parser.
 */
namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders
{
    public abstract class UnorderedDecoder<TDecoder, TDecodedObject> : ParsingDecoder<TDecoder, TDecodedObject>
        where TDecoder : class, IDecoder
        where TDecodedObject : class, IDecodedObject
    {
        internal abstract IUnorderedParser GetUnorderedParser();

        internal override IParser GetParser()
        {
            return GetUnorderedParser();
        }
    }
}
