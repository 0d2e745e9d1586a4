namespace Vellalor.Activity.belsaTro.Decoding.Decoders.ParsingDecoders.Parsers
{
    #region NameSpaces

    using RegExPatterns;

    using System;

    #endregion

    /// <summary>
    /// Represents a element map model that contains RegEx specific capturing patterns for scanning and mapping encoded strings into a set of decoded objects.
    /// </summary>
    internal class RegExElementMap : ElementMap
    {
        #region Properties

        /// <summary>
        /// Gets the delimited pattern.
        /// </summary>
        public DelimitedPattern? DelimitedPattern { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is capturing.
        /// </summary>
        public bool IsCapturing => !string.IsNullOrEmpty(this.DecodedName);

        #endregion

        #region ElementMap Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="encodedName">The encoded identifier in string format.</param>
        /// <param name="decodedName">The decoded name.</param>
        public RegExElementMap(string encodedName, string decodedName)
            : base(encodedName, decodedName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementMap"/> class.
        /// </summary>
        /// <param name="encodedValue">The encoded identifier in enumerated format.</param>
        /// <param name="decodedValue">The decoded name in enumerated format.</param>
        public RegExElementMap(Enum encodedValue, Enum decodedValue)
            : base(encodedValue.ToString(), decodedValue.ToString())
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="encodedName">The encoded identifier in string format.</param>
        /// <param name="decodedName">The decoded name.</param>
        /// <param name="elementType">Type of the element.</param>
        public RegExElementMap(string encodedName, string decodedName, ElementType elementType)
            : base(encodedName, decodedName, elementType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="encodedValue">The encoded identifier in enumerated format.</param>
        /// <param name="decodedValue">The decoded name in enumerated format.</param>
        /// <param name="elementType">Type of the element.</param>
        public RegExElementMap(Enum encodedValue, Enum decodedValue, ElementType elementType)
            : base(encodedValue.ToString(), decodedValue.ToString(), elementType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="encodedName">The encoded name.</param>
        /// <param name="decodedName">Name of the decoded.</param>
        /// <param name="elementType">Type of the element.</param>
        /// <param name="delimitedPattern">The delimited pattern.</param>
        public RegExElementMap(string encodedName, string decodedName, ElementType elementType, DelimitedPattern delimitedPattern)
            : base(encodedName, decodedName, elementType)
        {
            // This constructor and its enum overload, which chains into it, are the only ones that
            // set the pattern. Maps built by the other constructors keep it null, so both
            // GetCaptureItemPattern and GetCheckItemPattern return string.Empty for them. Once
            // set, the pattern's format strings receive the encoded name as {0}, the decoded name
            // as {1} and the field delimiter as {2}, so both formats must follow that placeholder
            // order. Whether the capture or the check format is used depends only on the decoded
            // name: a null or empty decoded name makes IsCapturing false, so GetCaptureItemPattern
            // falls back to the check format even though a pattern is present.
            this.DelimitedPattern = delimitedPattern;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementMap"/> class.
        /// </summary>
        /// <param name="encodedValue">The encoded value.</param>
        /// <param name="decodedValue">The decoded value.</param>
        /// <param name="elementType">Type of the element.</param>
        /// <param name="delimitedPattern">The delimited pattern.</param>
        public RegExElementMap(Enum encodedValue, Enum decodedValue, ElementType elementType, DelimitedPattern delimitedPattern)
            : this(encodedValue.ToString(), decodedValue.ToString(), elementType, delimitedPattern)
        {
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Gets the capture item pattern.
        /// </summary>
        /// <param name="fieldDelimiter">The field delimiter.</param>
        /// <returns>System.String.</returns>
        public string GetCaptureItemPattern(string fieldDelimiter) =>

            // If the content does have a capture pattern defined...
            this.DelimitedPattern != null
            ? // There a capture variable pattern defined...
                this.IsCapturing
                ? // Return it.
                string.Format(
                    this.DelimitedPattern.Value.CapturePatternFormat,
                    this.EncodedName,
                    this.DecodedName,
                    fieldDelimiter)

                // There is no variable to store...
                : // Return the check (non-variable) capture pattern.
                string.Format(
                    this.DelimitedPattern.Value.CheckPatternFormat,
                    this.EncodedName,
                    this.DecodedName,
                    fieldDelimiter)

            // Otherwise, there is no pattern...
            : // Return nothing.
            string.Empty;

        /// <summary>
        /// Gets the check item pattern.
        /// </summary>
        /// <param name="fieldDelimiter">The field delimiter.</param>
        /// <returns>System.String.</returns>
        public string GetCheckItemPattern(string fieldDelimiter) =>

            // If the content does have a capture pattern defined...
            this.DelimitedPattern != null
            ? // Return the check (non-variable) capture pattern.
            string.Format(
                    this.DelimitedPattern.Value.CheckPatternFormat,
                    this.EncodedName,
                    this.DecodedName,
                    fieldDelimiter)

                // Otherwise, there is no pattern...
                : // Return nothing.
                string.Empty;

        #endregion
    }
}
