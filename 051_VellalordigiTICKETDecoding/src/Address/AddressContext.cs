/*
 * Splits raw address text into cleaned tokens and lists the address components that claim them.
 * Punctuation survives only in narrow contexts: an apostrophe before a final S, and a hyphen,
 * period or slash next to digits. Every other non-alphanumeric character becomes a separator.
 * Standalone '&' and '#' tokens are trimmed from both ends, and each inner '&' joins its two
 * neighbours into one token. The token list is then reversed, so the last word of the address
 * comes first, matching the component order that starts at Zip and ends at StreetNumber.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Decoding.Address.Components;
using System.Text;

namespace Vellalor.digiTICKET.Decoding.Address
{
    internal class AddressContext : ObjectContext<AddressComponent>
    {
        public AddressContext(string originalText)
            : base(originalText)
        {
        }

        public AddressContext(string originalText, string[] values)
            : base(originalText, values)
        {
        }

        /// <summary>
        /// The order runs from Zip back to StreetNumber, which mirrors the reversed token array
        /// built by ScrubRawValue; changing either order without the other misaligns components
        /// with tokens.
        /// </summary>
        protected override IEnumerable<ComponentContext<AddressComponent>> InitializeComponents()
        {
            return new ComponentContext<AddressComponent>[]
                                    {
                                        new AddressComponentContext(this, AddressComponent.Zip, new ZipCodeDecoder()) { MaxValueLength = 1 },
                                        new AddressComponentContext(this, AddressComponent.State, new StateDecoder()) { MaxValueLength = 4 },
                                        new AddressComponentContext(this, AddressComponent.City, new CityDecoder()),
                                        new SecondaryUnitComponentContext(this, AddressComponent.SecondaryUnit, new SecondaryUnitDecoder()) { MaxValueLength = 2 },
                                        new AddressComponentContext(this, AddressComponent.Postdirectional, new PostdirectionalDecoder()) { MaxValueLength = 2 },
                                        new AddressComponentContext(this, AddressComponent.Suffix, new SuffixDecoder()) { MaxValueLength = 2 },
                                        new AddressComponentContext(this, AddressComponent.StreetName, new StreetNameDecoder(), true),
                                        new AddressComponentContext(this, AddressComponent.Predirectional, new PredirectionalDecoder()) { MaxValueLength = 2 },
                                        new AddressComponentContext(this, AddressComponent.StreetNumber, new StreetNumberDecoder(), true) { MaxValueLength = 2 },
                                    };
        }

        /// <summary>
        /// Null or empty text yields an empty array, never null. Trace for "12-34 Main St. &amp;
        /// Oak": the hyphen sits between digits and stays, the period after a letter becomes a
        /// space, and '&amp;' is padded with spaces. The tokens are 12-34, Main, St, &amp;, Oak;
        /// the merge turns them into 12-34, Main, "St &amp; Oak"; the returned array is "St &amp;
        /// Oak", Main, 12-34.
        /// </summary>
        protected override string[] ScrubRawValue(string originalText)
        {
            var strings = new string[0];
            var result = new StringBuilder();

            if (!string.IsNullOrEmpty(originalText))
            {
                var addressChars = originalText.ToCharArray();
                // Both '&' and '#' are collected here so that either can be trimmed from the ends
                // of the token list.
                var ampersands = new HashSet<string>();
                // Only '&' is collected here, so only ampersands join their neighbours; a '#'
                // stays its own token.
                var combinethemselvesto = new HashSet<string>();

                for (var i = 0; i < addressChars.Length; i++)
                {
                    var character = addressChars[i];
                    switch (character)
                    {
                        case '/':
                            result.Append(IsSlashValid(i, addressChars) ? character : ' ');
                            break;
                        case '\'':
                            result.Append(IsApostropheValid(i, addressChars) ? character : ' ');
                            break;
                        case '-':
                            result.Append(IsHyphenValid(i, addressChars) ? character : ' ');
                            break;
                        case '.':
                            result.Append(IsPeriodValid(i, addressChars) ? character : ' ');
                            break;
                        case '&':
                            // Padding with spaces makes the symbol a token of its own after the
                            // split, so the trimming and merging below can compare whole tokens.
                            result.Append(' ').Append(character).Append(' ');
                            ampersands.Add(character.ToString());
                            combinethemselvesto.Add(character.ToString());
                            break;
                        case '#':
                            result.Append(' ').Append(character).Append(' ');
                            ampersands.Add(character.ToString());
                            break;
                        default:
                            result.Append(Char.IsLetterOrDigit(character) ? character : ' ');
                            break;
                    }
                }

                var fixedAmpersands = result.ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(x => !String.IsNullOrEmpty(x)).ToList();
                foreach (var ampersand in ampersands)
                {
                    // Repeated leading symbol tokens are all removed, then repeated trailing ones,
                    // so "& & A" leaves only A.
                    while (fixedAmpersands.Count > 0 && fixedAmpersands[0] == ampersand)
                    {
                        fixedAmpersands.RemoveAt(0);
                    }
                    while (fixedAmpersands.Count > 0 && fixedAmpersands[fixedAmpersands.Count - 1] == ampersand)
                    {
                        fixedAmpersands.RemoveAt(fixedAmpersands.Count - 1);
                    }
                }
                foreach (var character in combinethemselvesto)
                {
                    int i;
                    // IndexOf finds only standalone "&" tokens, since a merged token holds the
                    // ampersand inside a longer string. The loop runs while one has a neighbour on
                    // each side, so "A & B & C" first becomes "A & B", "&", "C" and then the
                    // single token "A & B & C".
                    while ((i = fixedAmpersands.IndexOf(character)) > 0 && i < fixedAmpersands.Count - 1)
                    {
                        fixedAmpersands[i - 1] = fixedAmpersands[i - 1] + string.Format(CultureInfo.InvariantCulture, " {0} {1}", character, fixedAmpersands[i + 1]);
                        fixedAmpersands.RemoveAt(i + 1);
                        fixedAmpersands.RemoveAt(i);
                    }
                }
                // Reversing puts the last word of the address first, the order in which
                // InitializeComponents lists components.
                strings = Enumerable.Reverse(fixedAmpersands).ToArray();
            }

            return strings;
        }

        /// <summary>
        /// Keeps a possessive such as the one in "JOHN'S": a letter before the apostrophe, S after
        /// it, then a space or the end of the text.
        /// </summary>
        private static bool IsApostropheValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsLetterSafe(addressChars, index - 1) &&
                   DecoderHelper.IsCharSafe(addressChars, index + 1, 'S') &&
                   DecoderHelper.IsSpaceOrNotExistSafe(addressChars, index + 2);
        }

        /// <summary>
        /// Keeps a hyphen with a digit after it and either a digit before it, as in "12-34", or
        /// nothing or a space before it followed by exactly four digits and then a space or the
        /// end, as in "12345 -6789".
        /// </summary>
        private static bool IsHyphenValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsDigitSafe(addressChars, index + 1) && (DecoderHelper.IsDigitSafe(addressChars, index - 1) || (DecoderHelper.IsSpaceOrNotExistSafe(addressChars, index - 1) &&
                DecoderHelper.IsSpaceOrNotExistSafe(addressChars, index + 5) &&
                   DecoderHelper.IsDigitSafe(addressChars, index + 4) &&
                   DecoderHelper.IsDigitSafe(addressChars, index + 3) &&
                   DecoderHelper.IsDigitSafe(addressChars, index + 2)));
        }

        /// <summary>
        /// A period survives only between two digits, as in "2.5"; after an abbreviation it becomes
        /// a separator.
        /// </summary>
        private static bool IsPeriodValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsDigitSafe(addressChars, index - 1) &&
                   DecoderHelper.IsDigitSafe(addressChars, index + 1);
        }

        /// <summary>
        /// A slash survives only between two digits, as in "1/2".
        /// </summary>
        private static bool IsSlashValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsDigitSafe(addressChars, index - 1) &&
                   DecoderHelper.IsDigitSafe(addressChars, index + 1);
        }
    }
}
