/*
 * Supplies DelimitedPattern pairs for address fields, including one that splits a single ordered
 * address field into its parts.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns
{
    /// <summary>
    /// Patterns used for decoding address elements.
    /// </summary>
    internal static class AddressPatterns
    {
        /// <summary>
        /// With decoded name "Addr", the groups become AddrLine1, AddrCity, AddrState and
        /// AddrZipCode, each lazily ending at the next field delimiter.
        /// </summary>
        private const string LINE1_CITY_STATE_ZIP_CAPTURE_ORDERED_PATTERN = "{0}(?<{1}Line1>.*?){2}(?<{1}City>.*?){2}(?<{1}State>.*?){2}(?<{1}ZipCode>.*?){2}";
        private const string LINE1_CITY_STATE_ZIP_CHECK_ORDERED_PATTERN = "{0}.*{2}.*{2}.*{2}.*{2}";
        public static DelimitedPattern OrderedDefault
        {
            get { return DelimitedPattern.OrderedDefault; }
        }
        public static DelimitedPattern UnorderedDefault
        {
            get { return DelimitedPattern.UnorderedDefault; }
        }
        public static DelimitedPattern Line1CityStateZipOrdered = new DelimitedPattern(LINE1_CITY_STATE_ZIP_CHECK_ORDERED_PATTERN, LINE1_CITY_STATE_ZIP_CAPTURE_ORDERED_PATTERN);
    }
}
