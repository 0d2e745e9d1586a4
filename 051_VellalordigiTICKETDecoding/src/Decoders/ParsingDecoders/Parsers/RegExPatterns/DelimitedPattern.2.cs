// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns
{
    internal struct DelimitedPattern
    {
        #region Constants

        /// <summary>
        /// Placeholders in the format strings: {0} takes the encoded name, {1} the decoded name
        /// used as the capture group name, {2} the field delimiter.
        /// </summary>
        public const string DECODED_NAME = "{1}";
        public const string ENCODED_NAME = "{0}";
        public const string FIELD_DELIMITER = "{2}";

        public const string DEFAULT_CHECK_ITEM_ORDERED_PATTERN = @"{0}.*{2}";
        /// <summary>
        /// Filled for encoded name ABC, decoded name Name and delimiter \n, this gives
        /// ABC(?&lt;Name&gt;.*?)\n, a lazy capture that stops at the next delimiter.
        /// </summary>
        public const string DEFAULT_CAPTURE_ITEM_ORDERED_PATTERN = @"{0}(?<{1}>.*?){2}";

        public const string DEFAULT_CHECK_ITEM_UNORDERED_PATTERN = null;
        /// <summary>
        /// No delimiter ends this capture; RegExUnorderedParser's closing lookahead ends each field
        /// instead, and the unordered check pattern is null.
        /// </summary>
        public const string DEFAULT_CAPTURE_ITEM_UNORDERED_PATTERN = @"(?:{0})(?<{1}>.*?)";

        #endregion

        #region Private Data

        private string _CheckPatternFormat;
        private string _CapturePatternFormat;

        #endregion

        #region Properties

        public string CheckPatternFormat
        {
            get { return _CheckPatternFormat; }
            set { _CheckPatternFormat = value; }
        }

        public string CapturePatternFormat
        {
            get { return _CapturePatternFormat; }
            set { _CapturePatternFormat = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Calling this() zero-initialises the struct before the properties are assigned.
        /// </summary>
        public DelimitedPattern(string checkPatternFormat, string capturePatternFormat)
            : this()
        {
            CheckPatternFormat = checkPatternFormat;
            CapturePatternFormat = capturePatternFormat;
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// Each read builds a new struct value, so changing one copy leaves later reads unaffected.
        /// </summary>
        public static DelimitedPattern OrderedDefault
        {
            get { return new DelimitedPattern(DEFAULT_CHECK_ITEM_ORDERED_PATTERN, DEFAULT_CAPTURE_ITEM_ORDERED_PATTERN); }
        }

        public static DelimitedPattern UnorderedDefault
        {
            get { return new DelimitedPattern(DEFAULT_CHECK_ITEM_UNORDERED_PATTERN, DEFAULT_CAPTURE_ITEM_UNORDERED_PATTERN); }
        }

        #endregion
    }
}
