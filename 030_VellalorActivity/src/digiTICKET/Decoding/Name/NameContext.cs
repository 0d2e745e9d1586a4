/*
 * Prepares raw name text for decoding and declares the five name components. ScrubRawValue may
 * swap the two parts of a string split by the list separator. It then strips bracketed and quoted
 * nicknames and splits what remains into words made of letters, digits, apostrophes and hyphens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vellalor.Activity.digiTICKET.Decoding.Address;
using Vellalor.Activity.digiTICKET.Decoding.Name.Components;

namespace Vellalor.Activity.digiTICKET.Decoding.Name
{
    internal class NameContext : ObjectContext<NameComponent>
    {
        public NameContext(string originalText) : base(originalText) { }
        public NameContext(string originalText, string[] values) : base(originalText, values) { }

        /// <summary>
        /// Components run Title, First, Middle, Last, Suffix; only First and Last are marked
        /// required.
        /// </summary>
        protected override IEnumerable<ComponentContext<NameComponent>> InitializeComponents()
        {
            return new[]
            {
                new NameComponentContext(this, NameComponent.Title, new TitleDecoder()),
                new NameComponentContext(this, NameComponent.First, new FirstDecoder(), true),
                new NameComponentContext(this, NameComponent.Middle, new MiddleDecoder()),
                new NameComponentContext(this, NameComponent.Last, new LastDecoder(), true),
                new NameComponentContext(this, NameComponent.Suffix, new SuffixDecoder())
            };
        }

        /// <summary>
        /// Returns an empty array for null or empty text. Example: in "Mary-Ann (Annie) O'Neil
        /// Jr.", nickname removal drops "(Annie". The ")" and "." then become spaces, giving
        /// ["Mary-Ann", "O'Neil", "Jr"].
        /// </summary>
        protected override string[] ScrubRawValue(string originalText)
        {
            string[] result;
            var tmp = new StringBuilder();

            if (!string.IsNullOrEmpty(originalText))
            {
                var firstIndex = IndexOf(NameComponent.First);
                var lastIndex = IndexOf(NameComponent.Last);
                // Flipping is attempted only when IndexOf reports both First and Last and the
                // index of First is lower.
                if (firstIndex != -1 && lastIndex != -1 && firstIndex < lastIndex)
                {
                    CheckFlipText(ref originalText);
                }
                // Nicknames are removed before character scrubbing, because scrubbing turns
                // brackets and quotes into spaces and the nickname text would otherwise survive as
                // separate words.
                CheckRemoveNicknames(ref originalText);

                foreach (var c in originalText)
                {
                    // Apostrophes and hyphens stay inside words; any other character that is not a
                    // letter or digit becomes a word break.
                    switch (c)
                    {
                        case '\'':
                        case '-':
                            tmp.Append(c);
                            break;

                        default:
                            if (char.IsLetterOrDigit(c))
                            {
                                tmp.Append(c);
                            }
                            else
                            {
                                tmp.Append(' ');
                            }
                            break;
                    }
                }

                // Consecutive separators produce empty strings in Split, and those are dropped
                // here.
                result = tmp.ToString().Split(' ').Where(x => !string.IsNullOrEmpty(x)).ToArray();
            }
            else
            {
                result = new string[] { };
            }
            return result;
        }

        /// <summary>
        /// Splits on the current culture's list separator. With exactly two parts they are swapped
        /// and joined by a space, so "Smith, John" under a comma separator becomes " John Smith";
        /// the leading space is dropped later by the word split. Any other number of parts leaves
        /// the text unchanged.
        /// </summary>
        private static void CheckFlipText(ref string value)
        {
            var tokens = value.Split(new[] { System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator }, System.StringSplitOptions.RemoveEmptyEntries).Where(x => !string.IsNullOrEmpty(x)).ToArray();
            switch (tokens.Length)
            {
                case 1:
                    break;
                case 2:
                    value = tokens[1] + " " + tokens[0];
                    break;
            }
        }

        private static void CheckRemoveNicknames(ref string value)
        {
            // Parentheses are processed before double quotes.
            CheckRemoveNicknames(ref value, '(', ')');
            CheckRemoveNicknames(ref value, '"', '"');
        }
        /// <summary>
        /// Repeats while an opening character has an end character after it. Remove cuts from the
        /// opener up to but not including the end character. "Robert (Bob) Smith" becomes "Robert )
        /// Smith", and the leftover ")" is later scrubbed to a space. With quotes, Robert "Bob"
        /// Smith becomes Robert " Smith; the remaining quote has no partner, so the loop stops.
        /// </summary>
        private static void CheckRemoveNicknames(ref string value, char start, char end)
        {
            int nickStart;
            int nickEnd;
            while ((nickStart = value.IndexOf(start)) > -1 && (nickEnd = value.IndexOf(end, nickStart + 1)) > -1)
            {
                var nextNick = value.IndexOf(start, nickStart + 1);
                // A second opener before the end character means nesting. The tail after the outer
                // opener is cleaned recursively, and the outer opener itself is dropped, so "A
                // ((b) c) D" becomes "A ) c) D".
                if (nextNick > -1 && nextNick < nickEnd)
                {
                    var tmp = value.Substring(nickStart + 1);
                    CheckRemoveNicknames(ref tmp, start, end);
                    value = value.Substring(0, nickStart) + tmp;
                }
                else
                {
                    value = value.Remove(nickStart, nickEnd - nickStart);
                }
            }
        }
    }
}
