namespace Vellalor.digiTICKET.Decoding.Decoders
{
    /// <summary>
    /// <para>
    /// An interface for an element map.
    /// </para>
    /// </summary>
    public interface IElementMap
    {
        /// <summary>
        /// <para>
        /// Gets or sets the name of the field when decoded.
        /// </para>
        /// </summary>
        /// <value>
        /// The name of the field when decoded.
        /// </value>
        string DecodedName { get; set; }

        /// <summary>
        /// <para>
        /// Gets or sets the type of the element.
        /// </para>
        /// </summary>
        /// <value>
        /// The type of the element.
        /// </value>
        ElementType ElementType { get; set; }

        /// <summary>
        /// <para>
        /// Gets or sets the name of the field when encoded.
        /// </para>
        /// </summary>
        /// <value>
        /// The name of the field when encoded.
        /// </value>
        string EncodedName { get; set; }

        /// <summary>
        /// <para>
        /// Gets a value indicating whether to trim parsed values of the element.
        /// </para>
        /// </summary>
        /// <value>
        /// <see langword="true" /> if parsed values are to be trimmed, otherwise <see langword="false" />.
        /// </value>
        bool TrimValue { get; }
    }
}
