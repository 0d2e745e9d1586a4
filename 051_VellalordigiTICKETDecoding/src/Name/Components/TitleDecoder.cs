/*
 * Recognizes courtesy titles (MR, MS, MRS, DR, MISS, in any case) in spans of name tokens for the
 * name component pipeline. ContainsTitle searches sub-spans through ContainsComponent. The force
 * check lets a span through unless a non-title token that NameBaseDecoder accepts comes after its
 * last title.
 */
using Vellalor.digiTICKET.Decoding.Address;

namespace Vellalor.digiTICKET.Decoding.Name.Components
{
    internal class TitleDecoder : ComponentContextDecoder<NameComponent>
    {
        /// <summary>
        /// Returns true at the first title found while scanning back, and false if a token
        /// NameBaseDecoder accepts is met first. It also returns true when the span has neither
        /// kind of token, including a span of length 0. For example, in ["DR", "JOHN"] the scan
        /// sees JOHN first, so the result is false if NameBaseDecoder accepts JOHN.
        /// </summary>
        protected override bool GetIsForceValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            var result = true;

            // Scans backward from the span's last index down to startIndex.
            for (var i = startIndex + length - 1; i >= startIndex; i--)
            {
                if (IsValid(values[i]))
                {
                    break;
                }
                if (NameBaseDecoder.IsValid(context, values[i]))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        protected override bool GetIsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            return IsValid(values, startIndex, length);
        }

        protected override string NormalizeValuesAndAddWarnings(ComponentContext<NameComponent> context, string[] values)
        {
            return DecoderHelper.MergeValues(values);
        }

        internal static bool ContainsTitle(string[] values, int startIndex, int length)
        {
            return ContainsComponent(IsValid, values, startIndex, length);
        }

        /// <summary>
        /// Tokens between the first and the last are not examined, so "MR X MRS" of length 3
        /// passes.
        /// </summary>
        private static bool IsValid(string[] values, int startIndex, int length)
        {
            // For length above 1, the span's first and last tokens are checked.
            return IsValid(values[startIndex]) && (length == 1 || IsValid(values[startIndex + length - 1]));
        }

        /// <summary>
        /// The comparison is case-insensitive through ToUpperInvariant, and a null value throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsValid(string value)
        {
            switch (value.ToUpperInvariant())
            {
                case "MR":
                case "MS":
                case "MRS":
                case "DR":
                case "MISS":
                    return true;
                default:
                    return false;
            }
        }

        public static bool NextIsTitle(ComponentContext<NameComponent> context)
        {
            var next = context.Next;
            // True only when a following context exists and is the Title component.
            return next != null && next.Component == NameComponent.Title;
        }
    }
}
