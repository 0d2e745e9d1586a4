namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// A class to represent an element mapping defined by fixed position
    /// and fixed length.
    /// </summary>
    internal class FixedLengthElementMap : PositionedElementMap, IFixedLengthElementMap
    {
        /// <summary>
        /// Gets an indicator if this element has decoded name.
        /// </summary>
        public bool IsCapturing => !string.IsNullOrEmpty(DecodedName);

        /// <summary>
        /// Inintializes a new instance of the FixedLengthElementMap class.
        /// </summary>
        /// <param name="decodedName">The name for the decoded element</param>
        /// <param name="index">The index for this element</param>
        /// <param name="length">The length of this element</param>
        /// <param name="elementType">The type of this element</param>
        public FixedLengthElementMap(string decodedName, int index, int length, ElementType elementType = ElementType.Text)
            : base(decodedName, index, length, elementType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the FixedLengthElementMap class.
        /// </summary>
        /// <param name="decodedName">The name for the decoded element</param>
        public FixedLengthElementMap(string decodedName)
            : base(decodedName)
        {
        }
    }
}
