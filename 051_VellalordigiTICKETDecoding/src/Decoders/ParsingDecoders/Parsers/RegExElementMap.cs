/*
 * Maps an element between an encoded name and a decoded name, and can carry an optional
 * DelimitedPattern whose format strings become regex fragments. Each fragment fills the format
 * with the encoded name as {0}, the decoded name as {1} and the field delimiter as {2}. An element
 * is capturing only when it has a decoded name; otherwise only its check pattern is used. The enum
 * overloads pass each value's ToString name to the string constructors.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    class RegExElementMap : ElementMap
    {
        #region Constructors and Destructor

        public RegExElementMap(string encodedName, string decodedName)
            : base(encodedName, decodedName)
        {
        }

        public RegExElementMap(Enum encodedValue, Enum decodedValue)
            : base(encodedValue.ToString(), decodedValue.ToString())
        {
        }

        public RegExElementMap(string encodedName, string decodedName, ElementType elementType)
            : base(encodedName, decodedName, elementType)
        {
        }

        public RegExElementMap(Enum encodedValue, Enum decodedValue, ElementType elementType)
            : base(encodedValue.ToString(), decodedValue.ToString(), elementType)
        {
        }

        public RegExElementMap(string encodedName, string decodedName, ElementType elementType,
            RegExPatterns.DelimitedPattern delimitedPattern)
            : base(encodedName, decodedName, elementType)
        {
            // Set after the base constructor runs; constructors without a pattern leave it null,
            // and both pattern getters then return an empty string.
            DelimitedPattern = delimitedPattern;
        }

        public RegExElementMap(Enum encodedValue, Enum decodedValue, ElementType elementType,
            RegExPatterns.DelimitedPattern delimitedPattern)
            : this(encodedValue.ToString(), decodedValue.ToString(), elementType, delimitedPattern)
        {
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Gets a check item pattern.
        /// </summary>
        /// <param name="fieldDelimiter">Field delimiter used to separate fields in encoded data.</param>
        /// <returns>A check item pattern.</returns>
        public string GetCheckItemPattern(string fieldDelimiter)
        {
            if (DelimitedPattern == null)
            {
                return string.Empty;
            }

            // The check format is used here whether or not the element captures.
            return string.Format(DelimitedPattern.Value.CheckPatternFormat, EncodedName, DecodedName, fieldDelimiter);
        }

        /// <summary>
        /// Gets a capture item pattern.
        /// </summary>
        /// <param name="fieldDelimiter">Field delimiter used to separate fields in encoded data.</param>
        /// <returns>A capture item pattern.</returns>
        public string GetCaptureItemPattern(string fieldDelimiter)
        {
            if (DelimitedPattern == null)
            {
                return string.Empty;
            }

            // Only elements with a non-empty decoded name get the capture format. The others fall
            // back to the check format, so they are still matched but nothing is captured for
            // them.
            if (IsCapturing)
            {
                return string.Format(DelimitedPattern.Value.CapturePatternFormat, EncodedName, DecodedName, fieldDelimiter);
            }

            return string.Format(DelimitedPattern.Value.CheckPatternFormat, EncodedName, DecodedName, fieldDelimiter);
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Nullable, so an element can carry no pattern and then adds nothing to a generated
        /// expression.
        /// </summary>
        public RegExPatterns.DelimitedPattern? DelimitedPattern { get; set; }

        public bool IsCapturing
        {
            // Derived on each read from DecodedName, so changing that name also changes which
            // format GetCaptureItemPattern picks.
            get { return !string.IsNullOrEmpty(DecodedName); }
        }

        #endregion
    }
}
