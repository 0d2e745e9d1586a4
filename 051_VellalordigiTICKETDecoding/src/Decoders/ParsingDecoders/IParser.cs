/*
 * The parser contract: turn text into a ParsedRecord, reporting success through the return value.
 */
namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    interface IParser
    {
        bool TryParse(string value, out ParsedRecord result);
    }
}
