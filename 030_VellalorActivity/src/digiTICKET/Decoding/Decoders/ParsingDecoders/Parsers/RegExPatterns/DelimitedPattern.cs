namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns
{
    /// <summary>
    /// Encapsulates the patterns that are used to parse a element.
    /// </summary>
    /// <remarks>
    /// Although this struct doesn't contain any operational code it's meant to be immutable.
    /// Any change in the properties will not be taken into effect for the RegExMap or its dependents.
    /// </remarks>
    internal struct DelimitedPattern
    {
        /// <summary>
        /// The format for the name of the decoded element.
        /// </summary>
        public const string DECODED_NAME = "{1}";

        /// <summary>
        /// The default regular expression pattern used to check that decoded name is capturing an ordered element in the physical media.
        /// </summary>
        public const string DEFAULT_CAPTURE_ITEM_ORDERED_PATTERN = ENCODED_NAME + "(?<" + DECODED_NAME + ">.*?)" + FIELD_DELIMITER;

        /// <summary>
        /// The default regular expression pattern used to check that decoded name is capturing an unordered element in the physical media.
        /// </summary>
        public const string DEFAULT_CAPTURE_ITEM_UNORDERED_PATTERN = "(?:" + ENCODED_NAME + ")" + "(?<" + DECODED_NAME + ">.*?)";

        /// <summary>
        /// The default regular expression pattern used to check that the physical media contains an ordered element.
        /// </summary>
        public const string DEFAULT_CHECK_ITEM_ORDERED_PATTERN = "{0}" + ".*" + FIELD_DELIMITER;

        /// <summary>
        /// The default regular expression pattern used to check that the physical media contains an unordered element.
        /// </summary>
        public const string DEFAULT_CHECK_ITEM_UNORDERED_PATTERN = null;

        /// <summary>
        /// The format for the encoded name of the element.
        /// </summary>
        public const string ENCODED_NAME = "{0}";

        /// <summary>
        /// The format for field delimiting characters.
        /// </summary>
        public const string FIELD_DELIMITER = "{2}";


        /// <summary>
        /// Setters exist, but changing a copy already given to a map does not change the map's
        /// regexes.
        /// </summary>
        public string CheckPatternFormat { get; set; }
        public string CapturePatternFormat { get; set; }


        /// <summary>
        /// Initializes a new instance of the DelimitedPattern struct.
        /// </summary>
        /// <remarks>
        /// For unordered parsers, due the restricted number of possibilities,
        /// the checkPatternTemplate regex can be omitted if <see cref="RegExPatterns.DelimitedPattern.CheckPatternFormat"/> is equals to
        /// <see cref="RegExPatterns.DelimitedPattern.DEFAULT_CHECK_ITEM_UNORDERED_PATTERN"/>.
        /// </remarks>
        /// <param name="checkPatternFormat">The format for the regular expression to check for the element in the physical media.</param>
        /// <param name="capturePatternFormat">The format for the regular expression to parse the element in the physical media.</param>
        public DelimitedPattern(string checkPatternFormat, string capturePatternFormat)
            : this()
        {
            CheckPatternFormat = checkPatternFormat;
            CapturePatternFormat = capturePatternFormat;
        }


        /// <summary>
        /// Gets the default value for ordered parser <see cref="DelimitedPattern"/>.
        /// </summary>
        public static DelimitedPattern OrderedDefault
        {
            get { return new DelimitedPattern(DEFAULT_CHECK_ITEM_ORDERED_PATTERN, DEFAULT_CAPTURE_ITEM_ORDERED_PATTERN); }
        }

        /// <summary>
        /// Gets the default value for unordered parser <see cref="DelimitedPattern"/>.
        /// </summary>
        public static DelimitedPattern UnorderedDefault
        {
            // The check format is null, so unordered element checks are skipped and only the
            // header and footer are tested.
            get { return new DelimitedPattern(DEFAULT_CHECK_ITEM_UNORDERED_PATTERN, DEFAULT_CAPTURE_ITEM_UNORDERED_PATTERN); }
        }
    }
}
