/*
 * Base for per-component rules. Subclasses supply strict validity, forced validity and
 * normalization, and public wrappers expose these to ComponentContext. IsForceValid calls the
 * forced check only when the strict check rejects the span. ContainsComponent helps subclasses
 * search a range for any sub-span the predicate accepts.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Address
{
    internal abstract class ComponentContextDecoder<TComponent> where TComponent : struct
    {
        protected abstract bool GetIsForceValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length);
        protected abstract bool GetIsValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length);
        protected abstract string NormalizeValuesAndAddWarnings(ComponentContext<TComponent> context, string[] values);

        /// <summary>
        /// Tries start positions in ascending order and, at each one, span lengths from shortest to
        /// longest, stopping at the first accepted span. A length of zero returns false without
        /// calling the predicate.
        /// </summary>
        protected static bool ContainsComponent(Func<string[], int, int, bool> isValidPredicate, string[] values, int startIndex, int length)
        {
            var result = false;
            for (var currentIndex = startIndex; currentIndex < startIndex + length; currentIndex++)
            {
                var spanLength = 1;
                // The bound is startIndex + length - currentIndex, so every span that ends
                // within the range is tried, e.g. startIndex 2 and length 3 try spans of
                // length 1 to 3 at index 2.
                while (spanLength <= startIndex + length - currentIndex)
                {
                    if (isValidPredicate(values, currentIndex, spanLength))
                    {
                        result = true;
                        break;
                    }
                    spanLength++;
                }
                if (result)
                    break;
            }
            return result;
        }

        public bool IsForceValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length)
        {
            // The || short-circuits, so GetIsForceValid runs only when GetIsValid returns false.
            return GetIsValid(context, values, startIndex, length) || GetIsForceValid(context, values, startIndex, length);
        }

        public bool IsValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length)
        {
            return GetIsValid(context, values, startIndex, length);
        }

        public string NormalizeValues(ComponentContext<TComponent> context, string[] values)
        {
            return NormalizeValuesAndAddWarnings(context, values);
        }
    }
}
