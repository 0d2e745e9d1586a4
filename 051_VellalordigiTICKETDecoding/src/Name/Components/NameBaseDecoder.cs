/*
 * Shared validation for name parts: a token counts as a name when it is letters, optionally joined
 * by single punctuation marks, and is not the suffix or title that the next component expects.
 * Subclasses only supply MaxWords, which caps how many tokens one part may span, and normalization
 * merges the accepted tokens.
 */
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Name.Components
{
	internal abstract class NameBaseDecoder : ComponentContextDecoder<NameComponent>
	{
		#region DecoderWithContext<NameComponent> Methods

		protected abstract int MaxWords { get; }

		protected override bool GetIsForceValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
		{
			bool result = true;

			if (SuffixDecoder.NextIsSuffix(context))
			{
				// Scans from the last token backward: a trailing suffix rejects the range, while a
				// valid name token found first stops the scan. For JOHN JR with a suffix next, JR
				// is hit first and the result is false; for III SMITH, SMITH stops the scan and
				// the result stays true.
				for (int i = startIndex + length - 1; i >= startIndex; i--)
				{
					if (SuffixDecoder.IsValid(values[i]))
					{
						result = false;
						break;
					}

					if (IsValid(context, values[i]))
					{
						break;
					}

				}
			}
			else if (TitleDecoder.NextIsTitle(context))
			{
				// Same backward scan, with titles in place of suffixes.
				for (int i = startIndex + length - 1; i >= startIndex; i--)
				{
					if (TitleDecoder.IsValid(values[i]))
					{
						result = false;
						break;
					}

					if (IsValid(context, values[i]))
					{
						break;
					}

				}
			}
			return result;
		}

		protected override bool GetIsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
		{
			return IsValid(context, values, startIndex, length, MaxWords);
		}

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<NameComponent> context, string[] values)
		{
			return DecoderHelper.MergeValues(values);
		}

		#endregion

		#region Static Properties

		#region NameMatch

		private static Regex NameMatch
		{
			get
			{
				// Matches O'NEIL or SMITH-JONES, but not tokens with digits, spaces or two
				// punctuation marks in a row.
				return RegexProvider.Default.GetItem(
					@"(?:^\p{L}+(?:\p{P}\p{L}+)*$)",
					RegexOptions.IgnoreCase | RegexOptions.Singleline);
			}
		}

		#endregion

		#endregion

		#region Static Routines

		private static bool AllWordsAreValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
		{
			bool result = true;
			// An empty range passes, because the loop never runs.
			for (int i = startIndex; i < startIndex + length; i++)
			{
				if (!IsValid(context, values[i]))
				{
					result = false;
					break;
				}
			}

			return result;
		}

		internal static bool GetForceIsValid(ComponentContext<NameComponent> context, string value)
		{
			bool result = false;
			if (NameMatch.IsMatch(value))
			{
				if (SuffixDecoder.NextIsSuffix(context))
				{
					result = !SuffixDecoder.IsValid(value);
				}
				else if (TitleDecoder.NextIsTitle(context))
				{
					result = !TitleDecoder.IsValid(value);
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		private static bool IsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length, int maxWords)
		{
			return length <= maxWords && AllWordsAreValid(context, values, startIndex, length);
		}

		/// <summary>
		/// Returns false for a token that looks like a name but would be read as the suffix or
		/// title expected next, for example JR when the next component is a suffix.
		/// </summary>
		internal static bool IsValid(ComponentContext<NameComponent> context, string value)
		{
			bool result = false;
			if (NameMatch.IsMatch(value))
			{
				if (SuffixDecoder.NextIsSuffix(context))
				{
					result = !SuffixDecoder.IsValid(value);
				}
				else if (TitleDecoder.NextIsTitle(context))
				{
					result = !TitleDecoder.IsValid(value);
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		#endregion
	}
}
