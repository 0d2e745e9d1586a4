using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
	/// <summary>
	/// Represents a strongly typed collections of elements used to parse a delimited string input and generate a collection of <see cref="IParsedValue"/> keyed by the type <typeparamref name="TParsedValueKey"/> .
	/// </summary>
	public class RegExOrderedParser<TParsedValueKey> : RegExParserBase<TParsedValueKey>, IOrderedParser<TParsedValueKey>
		where TParsedValueKey : struct, IConvertible
	{
		public RegExOrderedParser(string header, string fieldDelimiter, string footer) : base(header, fieldDelimiter, footer) { }

		/// <summary>
		/// Generates a capture <see cref="Regex"/> to attempt group captures from the passed MRZ string.
		/// </summary>
		/// <returns>A <see cref="Regex"/> that can be used to capture character strings and built <see cref="IParsedValue"/>s.</returns>
		protected override Regex GetCaptureRegex()
		{
			var output = new StringBuilder();

			// Every item pattern ends with the delimiter, so the trailing one is removed; with no
			// items the regex is empty and matches anything.
			if (Count > 0)
			{
				foreach (var item in this)
				{
					output.Append(item.GetCaptureItemPattern(FieldDelimiter));
				}
				// Assumes FieldDelimiter is non-null, otherwise Length throws.
				output.Remove(output.Length - FieldDelimiter.Length, FieldDelimiter.Length);
			}

			return new Regex(output.ToString());
		}

		/// <summary>
		/// Generates a check <see cref="Regex"/> to attempt a match against the header, delimiters and footer.
		/// </summary>
		/// <returns>A <see cref="Regex"/> that can be used to check against a MRZ string and determine if it's support as a whole for parsing.</returns>
		protected override Regex GetCheckRegex()
		{
			// Header and footer are appended as raw regex text, so any regex metacharacters in
			// them are interpreted as pattern syntax.
			var output = new StringBuilder();

			if (!string.IsNullOrEmpty(Header))
			{
				output.Append(Header);
			}

			if (Count > 0)
			{
				foreach (var item in this)
				{
					output.Append(item.GetCheckItemPattern(FieldDelimiter));
				}
				// Trims the delimiter after the last field so the footer follows the final field
				// directly.
				output.Remove(output.Length - FieldDelimiter.Length, FieldDelimiter.Length);
			}

			if (!string.IsNullOrEmpty(Footer))
			{
				output.Append(Footer);
			}

			return new Regex(output.ToString());
		}

		protected override IDictionary<ElementType, DelimitedPattern> GetDefaultPatterns()
		{
			var result = new Dictionary<ElementType, DelimitedPattern>();
			// Iterates every defined ElementType so the dictionary covers all of them; a new enum
			// member without a case throws ArgumentOutOfRangeException here.
			var enumValues = Enum.GetValues(typeof(ElementType));

			foreach (ElementType item in enumValues)
			{
				DelimitedPattern tempValue;
				switch (item)
				{
					case ElementType.Text:
						tempValue = DelimitedPattern.OrderedDefault;
						break;
					case ElementType.Integer:
						tempValue = DelimitedPattern.OrderedDefault;
						break;
					case ElementType.Decimal:
						tempValue = DelimitedPattern.OrderedDefault;
						break;
					case ElementType.Date:
						tempValue = DelimitedPattern.OrderedDefault;
						break;
					case ElementType.Address:
						tempValue = DelimitedPattern.OrderedDefault;
						break;
					case ElementType.Name:
						tempValue = DelimitedPattern.OrderedDefault;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				result.Add(item, tempValue);
			}

			return result;
		}
	}
}
