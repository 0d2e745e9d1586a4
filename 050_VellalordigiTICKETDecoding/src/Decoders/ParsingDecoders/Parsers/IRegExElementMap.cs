using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// <para>
    /// An interface that represents an element within the context of a RegEx parsed string.
    /// </para>
    /// </summary>
    internal interface IRegExElementMap
        : IElementMap
    {
        /// <summary>
        /// <para>
        /// Gets or sets the predefined delimited RegEx pattern.
        /// </para>
        /// </summary>
        /// <value>
        /// The predefined delimited RegEx pattern.
        /// </value>
        DelimitedPattern? DelimitedPattern { get; set; }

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

        /// <summary>
        /// <para>
        /// Gets the capture item RegEx pattern.
        /// </para>
        /// </summary>
        /// <param name="fieldDelimiter">
        /// The field delimiter, or <see langword="null" /> of there is no delimiter.
        /// </param>
        /// <returns>
        /// The captured item RegEx pattern.
        /// </returns>
        string GetCaptureItemPattern(string fieldDelimiter);

        /// <summary>
        /// <para>
        /// Gets the check item RegEx pattern.
        /// </para>
        /// </summary>
        /// <param name="fieldDelimiter">
        /// The field delimiter, or <see langword="null" /> of there is no delimiter.
        /// </param>
        /// <returns>
        /// The check item RegEx pattern.
        /// </returns>
        string GetCheckItemPattern(string fieldDelimiter);
    }
}
