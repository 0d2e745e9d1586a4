/*
 * Turns free-form address text into tokens and lists the address parts those tokens are matched
 * against. ScrubRawValue keeps '/', '.', '-' and apostrophes only where their check methods allow
 * and turns other punctuation into spaces. It also splits '&' and '#' out as their own tokens,
 * joins "X & Y" into one token, and returns the tokens last-to-first. InitializeComponents lists
 * the parts from Zip back to StreetNumber, the same end-first order in which the scrubbed tokens
 * come out.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address.Components;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Vellalor.Activity.digiTICKET.Decoding.Address
{
    internal class AddressContext : ObjectContext<AddressComponent>
    {

        public AddressContext(string originalText) : base(originalText)
        { }


        public AddressContext(string originalText, string[] values) : base(originalText, values)
        { }


        /// <summary>
        /// Each entry pairs an AddressComponent with its decoder, running from the end of an
        /// address (Zip) to its start (StreetNumber). Entries without a MaxValueLength initializer
        /// keep the AddressComponentContext default.
        /// </summary>
        protected override IEnumerable<ComponentContext<AddressComponent>> InitializeComponents()
        {
            return new ComponentContext<AddressComponent>[]{
                new AddressComponentContext(this, AddressComponent.Zip, new ZipCodeDecoder())
                {
                    MaxValueLength = 1
                },
                new AddressComponentContext(this, AddressComponent.State, new StateDecoder())
                {
                    MaxValueLength = 4
                },
                new AddressComponentContext(this, AddressComponent.City, new CityDecoder()),
                new SecondaryUnitComponentContext(this, AddressComponent.SecondaryUnit, new SecondaryUnitDecoder())
                {
                    MaxValueLength = 2
                },
                new AddressComponentContext(this, AddressComponent.Postdirectional, new PostdirectionalDecoder())
                {
                    MaxValueLength = 2
                },
                new AddressComponentContext(this, AddressComponent.Suffix, new SuffixDecoder())
                {
                    MaxValueLength = 2
                },
                new AddressComponentContext(this, AddressComponent.StreetName, new StreetNameDecoder(), true),
                new AddressComponentContext(this, AddressComponent.Predirectional, new PredirectionalDecoder())
                {
                    MaxValueLength = 2
                },
                new AddressComponentContext(this, AddressComponent.StreetNumber, new StreetNumberDecoder(), true)
                {
                    MaxValueLength = 2
                }
            };
        }

        /// <summary>
        /// Null or empty text gives an empty array. Example: "123 N. Main St, Apt #4" gives the
        /// tokens 123, N, Main, St, Apt, #, 4, returned as 4, #, Apt, St, Main, N, 123. The period
        /// follows a letter, so it becomes a space; the comma becomes a space; and '#' is padded.
        /// </summary>
        protected override string[] ScrubRawValue(string originalText)
        {
            if (!string.IsNullOrEmpty(originalText))
            {
                var addressTextBuilder = new StringBuilder();
                var addressChars = originalText.ToCharArray();
                // Records which of '&' and '#' actually occurred, so the later passes look only
                // for those tokens; '&' also goes in the isolated set, which means it is later
                // joined with its neighbours.
                var multicharacters = new HashSet<string>();
                var isolatedmulticharacters = new HashSet<string>();
                for (var index = 0; index < addressChars.Length; index++)
                {
                    var currentChar = addressChars[index];
                    switch (currentChar)
                    {
                        case '/':
                            if (IsSlashValid(index, addressChars))
                                addressTextBuilder.Append(currentChar);
                            else
                                addressTextBuilder.Append(' ');
                            break;
                        case '\'':
                            if (IsApostropheValid(index, addressChars))
                                addressTextBuilder.Append(currentChar);
                            else
                                addressTextBuilder.Append(' ');
                            break;
                        case '-':
                            if (IsHyphenValid(index, addressChars))
                                addressTextBuilder.Append(currentChar);
                            else
                                addressTextBuilder.Append(' ');
                            break;
                        case '.':
                            if (IsPeriodValid(index, addressChars))
                                addressTextBuilder.Append(currentChar);
                            else
                                addressTextBuilder.Append(' ');
                            break;
                        case '&':
                            // The padding makes '&' a separate token even when written "A&B".
                            addressTextBuilder.Append(' ').Append(currentChar).Append(' ');
                            multicharacters.Add(currentChar.ToString());
                            isolatedmulticharacters.Add(currentChar.ToString());
                            break;
                        case '#':
                            addressTextBuilder.Append(' ').Append(currentChar).Append(' ');
                            multicharacters.Add(currentChar.ToString());
                            break;
                        default:
                            // Any other character that is neither a letter nor a digit, such as a
                            // comma, becomes a separator.
                            addressTextBuilder.Append((char.IsLetterOrDigit(currentChar) ? currentChar : ' '));
                            break;
                    }
                }
                // RemoveEmptyEntries collapses runs of separators, so "Main  ,St" yields just Main
                // and St.
                var addressValues = addressTextBuilder.ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(x => !string.IsNullOrEmpty(x)).ToList();
                // A '&' or '#' token at either end has nothing to attach to and is removed
                // repeatedly, so "# # 5" leaves only 5.
                foreach (var currentMultiCharacter in multicharacters)
                {
                    while (addressValues.Count > 0 && addressValues[0] == currentMultiCharacter)
                    {
                        addressValues.RemoveAt(0);
                    }
                    while (addressValues.Count > 0 && addressValues[addressValues.Count - 1] == currentMultiCharacter)
                    {
                        addressValues.RemoveAt(addressValues.Count - 1);
                    }
                }
                foreach (var currentIsolatedMultiCharacter in isolatedmulticharacters)
                {
                    // Each pass finds the first '&' and appends " & " plus the following token to
                    // the preceding one; e.g. Main, &, Elm, St becomes "Main & Elm", St. The pass
                    // stops when no '&' is left or the first one sits at an end. Removing index+1
                    // before index keeps index pointing at the '&'.
                    for (var index = addressValues.IndexOf(currentIsolatedMultiCharacter); index > 0 && index < addressValues.Count - 1; index = addressValues.IndexOf(currentIsolatedMultiCharacter))
                    {
                        addressValues[index - 1] += string.Format(CultureInfo.InvariantCulture, " {0} {1}", currentIsolatedMultiCharacter, addressValues[index + 1]);
                        addressValues.RemoveAt(index + 1);
                        addressValues.RemoveAt(index);
                    }
                }
                // Reversed so the last word of the address comes first, matching the Zip-first
                // order of InitializeComponents.
                return addressValues.AsEnumerable().Reverse().ToArray();
            }
            return new string[0];
        }


        /// <summary>
        /// Keeps a possessive apostrophe such as in "JOHN'S": a letter before it, 'S' right after
        /// it, and the IsSpaceOrNotExistSafe test passing for the character after the 'S'.
        /// </summary>
        private static bool IsApostropheValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsLetterSafe(addressChars, index - 1) && DecoderHelper.IsCharSafe(addressChars, index + 1, 'S') && DecoderHelper.IsSpaceOrNotExistSafe(addressChars, index + 2);
        }

        /// <summary>
        /// Requires a digit right after the hyphen, plus either a digit right before it ("12-34")
        /// or a lone four-digit run: digits at index+1 to index+4 and the IsSpaceOrNotExistSafe
        /// test at index-1 and index+5 (" -1234 "). "A-B" becomes a space.
        /// </summary>
        private static bool IsHyphenValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsDigitSafe(addressChars, index + 1) && (DecoderHelper.IsDigitSafe(addressChars, index - 1) || (DecoderHelper.IsSpaceOrNotExistSafe(addressChars, index - 1) && DecoderHelper.IsSpaceOrNotExistSafe(addressChars, index + 5) && DecoderHelper.IsDigitSafe(addressChars, index + 4) && DecoderHelper.IsDigitSafe(addressChars, index + 3) && DecoderHelper.IsDigitSafe(addressChars, index + 2)));
        }

        /// <summary>
        /// A period survives only between two digits, as in "3.5"; in "N." it becomes a space.
        /// </summary>
        private static bool IsPeriodValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsDigitSafe(addressChars, index - 1) && DecoderHelper.IsDigitSafe(addressChars, index + 1);
        }


        /// <summary>
        /// Same rule as the period: "1/2" stays, while "A/B" splits into two tokens.
        /// </summary>
        private static bool IsSlashValid(int index, char[] addressChars)
        {
            return DecoderHelper.IsDigitSafe(addressChars, index - 1) && DecoderHelper.IsDigitSafe(addressChars, index + 1);
        }
    }
}
