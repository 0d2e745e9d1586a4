/*
 * Splits a raw name into words and sets up five name component decoders, from Title through
 * Suffix. Before splitting, a two-part name written last-first around the culture's list separator
 * is flipped, and parenthesized and quoted nicknames are stripped. Every character other than a
 * letter, digit, apostrophe or hyphen then becomes a space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Name.Components;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Decoding.Name
{
    class NameContext : ObjectContext<NameComponent>
    {
        public NameContext(string originalText)
            : base(originalText)
        {
        }

        public NameContext(string originalText, string[] values)
            : base(originalText, values)
        {
        }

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

        protected override string[] ScrubRawValue(string originalText)
        {
            if (!String.IsNullOrEmpty(originalText))
            {
                int first = IndexOf(NameComponent.First);
                int last = IndexOf(NameComponent.Last);

                // The flip runs only when First comes before Last in the component order.
                if (first != -1 && last != -1 && first < last)
                {
                    CheckFlipText(ref originalText);
                }

                CheckRemoveNicknames(ref originalText);

                // Replace nonalphanumeric characters with space, keeping only silent symbols.
                StringBuilder sb = new StringBuilder();
                foreach (char c in originalText)
                {
                    switch (c)
                    {
                        case '\'':
                        case '-':
                            sb.Append(c);
                            break;
                        default:
                            if (Char.IsLetterOrDigit(c))
                            {
                                sb.Append(c);
                                break;
                            }

                            sb.Append(' ');
                            break;
                    }
                }

                // Empty strings from runs of spaces are dropped. For example, with a comma as the
                // list separator, "SMITH, JOHN (JACK)" becomes " JOHN (JACK) SMITH", then " JOHN )
                // SMITH", and finally the words JOHN and SMITH.
                return sb.ToString().Split(' ').Where(x => !String.IsNullOrEmpty(x)).ToArray();
            }

            return new string[0];
        }

        static void CheckFlipText(ref string value)
        {
            // Splits on the current culture's list separator, so the result depends on the
            // machine's culture; empty pieces are ignored when counting.
            var values = value.Split(new[] {System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator}, StringSplitOptions.None);
            var nonEmptyValues = values.Where(x => !String.IsNullOrEmpty(x)).ToArray();

            // Only exactly two non-empty parts are swapped; one part, or three or more, leave the
            // text unchanged.
            switch (nonEmptyValues.Length)
            {
                case 1:
                    break;
                case 2:
                    value = nonEmptyValues[1] + " " + nonEmptyValues[0];
                    break;
            }
        }

        static void CheckRemoveNicknames(ref string value)
        {
            CheckRemoveNicknames(ref value, '(', ')');
            CheckRemoveNicknames(ref value, '"', '"');
        }

        static void CheckRemoveNicknames(ref string value, char start, char end)
        {
            int startIndex;
            int endIndex;
            // Loops while an opening character has a closing one after it. Remove stops before the
            // closing character, which the scrub later turns into a space, so the surrounding
            // words stay apart.
            while ((startIndex = value.IndexOf(start)) > -1 && (endIndex = value.IndexOf(end, startIndex + 1)) > -1)
            {
                int nextStartIndex = value.IndexOf(start, startIndex + 1);
                // When another opening character appears before the closing one, the first opening
                // character is dropped and the remainder is processed on its own, so inner pairs
                // go first: A (B (C) D) E becomes A B ) D) E.
                if (nextStartIndex != -1 && nextStartIndex < endIndex)
                {
                    string partial = value.Substring(startIndex + 1);
                    CheckRemoveNicknames(ref partial, start, end);

                    value = value.Substring(0, startIndex) + partial;
                }
                else
                {
                    value = value.Remove(startIndex, endIndex - startIndex);
                }
            }
        }
    }
}
