namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    /// <summary>
    /// A parser whose element maps may occur in any order (RegExUnorderedParser).
    /// </summary>
    interface IUnorderedParser : IParser
    {
    }
}
