/*
 * Supplies the parser required by ParsingDecoder by returning the subclass's unordered parser.
 */
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders
{
    public abstract class UnorderedDecoder<TDecoder> :
        ParsingDecoder<TDecoder>
        where TDecoder : class, IDecoder
    {
        internal abstract IUnorderedParser GetUnorderedParser();

        internal override IParser GetParser()
        {
            return GetUnorderedParser();
        }
    }
}
