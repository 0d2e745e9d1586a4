/*
 * Shared rules for decoders that take ordinary name words from a sequence of words. A word counts
 * as a name when it is letters, optionally joined by single punctuation marks, and is not a suffix
 * or title that the next component in the context should take instead. A run of words is valid
 * when it is no longer than MaxWords and every word is a name. The force check stops a run from
 * swallowing the suffix or title that follows it.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address;
using Vellalor.Activity.digiTICKET.Utilities.Providers;
using System.Text.RegularExpressions;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal abstract class NameBaseDecoder : ComponentContextDecoder<NameComponent>
    {
        #region Properties (2)

        /// <summary>
        /// Upper limit on the number of words in one run, checked by GetIsValid.
        /// </summary>
        protected abstract int MaxWords { get; }

        private static Regex NameMatch
        {
            // Matches the whole value: letters, then any number of groups of one punctuation
            // character followed by more letters. So "O'Neil" and "Smith-Jones" match, while "J.",
            // "Jr." and "3rd" do not.
            get => RegexProvider.Default.GetItem("(?:^\\p{L}+(?:\\p{P}\\p{L}+)*$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        #endregion Properties

        #region Methods (7)

        // Protected Methods (3) 

        protected override bool GetIsForceValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            bool result = true;

            // When a suffix follows, the run is refused if a suffix word is met before any name
            // word. For ["John", "Jr"] the scan meets "Jr" first and returns false, while ["Jr",
            // "Smith"] meets "Smith" first and returns true.
            if (SuffixDecoder.NextIsSuffix(context))
            {
                // The loop starts at startIndex + length - 1, the last word of the run.
                for (int index = startIndex + length - 1; index >= startIndex; index--)
                {
                    if (SuffixDecoder.IsValid(values[index]))
                    {
                        result = false;
                        break;
                    }
                    else if (IsValid(context, values[index]))
                    {
                        break;
                    }
                }
            }
            else if (TitleDecoder.NextIsTitle(context))
            {
                // The same scan runs against titles when a title comes next. Words that are
                // neither title nor name, such as "123", are skipped, and a run made only of such
                // words stays valid.
                for (int index = startIndex + length - 1; index >= startIndex; index--)
                {
                    if (TitleDecoder.IsValid(values[index]))
                    {
                        result = false;
                        break;
                    }
                    else if (IsValid(context, values[index]))
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// With MaxWords 2, a three-word run fails on the length check before any word is examined.
        /// </summary>
        protected override bool GetIsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            return IsValid(context, values, startIndex, length, MaxWords);
        }

        protected override string NormalizeValuesAndAddWarnings(ComponentContext<NameComponent> context, string[] values)
        {
            // Adds no warnings and merges the words with DecoderHelper.MergeValues, the same merge
            // NameComponentContext.GetValue uses.
            return DecoderHelper.MergeValues(values);
        }

        // Private Methods (2) 

        private static bool AllWordsAreValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            // An empty run of length 0 counts as valid because the loop never runs.
            bool result = true;
            for (int index = startIndex; index < startIndex + length; index++)
            {
                if (!IsValid(context, values[index]))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        // Internal Methods (2) 

        internal static bool GetForceIsValid(ComponentContext<NameComponent> context, string value)
        {
            // Gives the same answer as IsValid(context, value) for every input, since the two
            // bodies match.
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

        internal static bool IsValid(ComponentContext<NameComponent> context, string value)
        {
            bool result = false;
            if (NameMatch.IsMatch(value))
            {
                // A word that matches the pattern is refused only when it would belong to the
                // following component: "Jr" is not a name if a suffix comes next, but is one
                // otherwise.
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

        #endregion Methods
    }
}
