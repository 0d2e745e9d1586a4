namespace Vellalor.digiTICKET.Decoding.Decoders
{
    /// <summary>
    /// <para>
    /// Represents an element that has a position.
    /// </para>
    /// </summary>
    public interface IPositionedElementMap
        : IElementMap
    {
        /// <summary>
        /// <para>
        /// Gets the index of the element node.
        /// </para>
        /// </summary>
        /// <value>
        /// The index of the element node.
        /// </value>
        int Index { get; }

        /// <summary>
        /// <para>
        /// Gets the length of the element node.
        /// </para>
        /// </summary>
        /// <value>
        /// The that length of element node.
        /// </value>
        int Length { get; }
    }
}
