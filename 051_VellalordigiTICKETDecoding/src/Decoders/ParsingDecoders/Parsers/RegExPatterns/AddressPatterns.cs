namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns {
	static class AddressPatterns {
		#region Pattern Constants

		/// <summary>
		/// {0} opens the text, {2} separates the fields, and {1} prefixes each group name, such as
		/// "{1}City". The lazy .*? stops each capture at the first following separator.
		/// </summary>
		private const string LINE1_CITY_STATE_ZIP_CAPTURE_ORDERED_PATTERN = "{0}(?<{1}Line1>.*?){2}(?<{1}City>.*?){2}(?<{1}State>.*?){2}(?<{1}ZipCode>.*?){2}";
		/// <summary>
		/// Only checks that four separators follow the opening one, without capturing anything.
		/// </summary>
		private const string LINE1_CITY_STATE_ZIP_CHECK_ORDERED_PATTERN = "{0}.*{2}.*{2}.*{2}.*{2}";

		#endregion Pattern Constants
		#region DelimitedPattern Values

		public static DelimitedPattern Line1CityStateZipOrdered = new DelimitedPattern(
			LINE1_CITY_STATE_ZIP_CHECK_ORDERED_PATTERN,
			LINE1_CITY_STATE_ZIP_CAPTURE_ORDERED_PATTERN);

		#endregion DelimitedPattern Values
		#region DelimitedPattern Defaults

		public static DelimitedPattern OrderedDefault { get { return DelimitedPattern.OrderedDefault; } }

		public static DelimitedPattern UnorderedDefault { get { return DelimitedPattern.UnorderedDefault; } }

		#endregion DelimitedPattern Defaults
	}
}
