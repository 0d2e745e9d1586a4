namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// <para>
    /// An interface that represents an element within the context of a fixed length parsed string.
    /// </para>
    /// </summary>
    public interface IFixedLengthElementMap
        : IPositionedElementMap
    {
        /// <summary>
        /// <para>
        /// Gets a value indicating whether the value decoded by this element map is to be captured.
        /// </para>
        /// </summary>
        /// <value>
        /// <see langword="true" /> if the value decoded by this element map is to be captured,
        /// otherwise <see langword="false" />.
        /// </value>
        bool IsCapturing { get; }
    }
}
