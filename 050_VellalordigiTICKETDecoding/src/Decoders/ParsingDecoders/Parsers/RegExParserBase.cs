using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
	/// <summary>
	/// Represents a strongly typed collections of elements used to parse a delimited string input and generate a collection of <see cref="IParsedValue"/> keyed by the type <typeparamref name="TParsedValueKey"/>.
	/// </summary>
	internal abstract class RegExParserBase<TParsedValueKey> : ParserBase<IRegExElementMap, TParsedValueKey>
		where TParsedValueKey : struct, IConvertible
	{

		/// <summary>
		/// Regexes and default patterns are built on first use and cached, so elements added after
		/// that first use are not reflected.
		/// </summary>
		private Regex _CaptureRegex;
		private Regex _CheckRegex;
		private IDictionary<ElementType, DelimitedPattern> _DefaultPatterns;

		private Regex CaptureRegex
		{
			get
			{
				EnsureCaptureRegex();
				return _CaptureRegex;
			}
		}

		private Regex CheckRegex
		{
			get
			{
				EnsureCheckRegex();
				return _CheckRegex;
			}
		}

		public IDictionary<ElementType, DelimitedPattern> DefaultPatterns
		{
			get
			{
				EnsureDefaultPatterns();
				return _DefaultPatterns;
			}
		}

		public string FieldDelimiter { get; private set; }

		public string Footer { get; private set; }

		public string Header { get; private set; }




		protected RegExParserBase(string header, string fieldDelimiter, string footer)
		{
			Header = header;
			FieldDelimiter = fieldDelimiter;
			Footer = footer;
		}

		/// <summary>
		/// Elements without an explicit pattern get the default for their ElementType before being
		/// stored; an ElementType missing from the defaults throws KeyNotFoundException.
		/// </summary>
		protected override int AddItem(IRegExElementMap item)
		{
			//Initialize default pattern
			if (!item.DelimitedPattern.HasValue)
			{
				item.DelimitedPattern = DefaultPatterns[item.ElementType];
			}

			return base.AddItem(item);
		}

		private void EnsureCaptureRegex()
		{
			if (_CaptureRegex == null)
			{
				_CaptureRegex = GetCaptureRegex();
			}
		}

		private void EnsureCheckRegex()
		{
			if (_CheckRegex == null)
			{
				_CheckRegex = GetCheckRegex();
			}
		}

		private void EnsureDefaultPatterns()
		{
			if (_DefaultPatterns == null)
			{
				_DefaultPatterns = GetDefaultPatterns();
			}
		}

		/// <summary>
		/// Generates a capture <see cref="Regex"/> to attempt group captures from the passedMRZ string.
		/// </summary>
		/// <returns>A <see cref="Regex"/> that can be used to capture character strings and built <see cref="IParsedValue"/>s.</returns>
		protected abstract Regex GetCaptureRegex();

		/// <summary>
		/// Generates a check <see cref="Regex"/> to attempt a match against the header, delimiters and footer.
		/// </summary>
		/// <returns>A <see cref="Regex"/> that can be used to check against a MRZ string and determine if it's support as a whole for parsing.</returns>
		protected abstract Regex GetCheckRegex();

		/// <summary>
		/// Must contain an entry for every ElementType that elements may use, since AddItem and
		/// InsertItem index it directly.
		/// </summary>
		protected abstract IDictionary<ElementType, DelimitedPattern> GetDefaultPatterns();

		/// <summary>
		/// Mirrors AddItem so inserted elements receive the same default pattern as appended ones.
		/// </summary>
		protected override void InsertItem(int index, IRegExElementMap item)
		{
			//Initialize default pattern
			if (!item.DelimitedPattern.HasValue)
			{
				item.DelimitedPattern = DefaultPatterns[item.ElementType];
			}

			base.InsertItem(index, item);
		}

		private bool Supports(string value)
		{
			// Checks the whole layout including header and footer, not just the captured fields.
			return CheckRegex.IsMatch(value);
		}
	}
}
