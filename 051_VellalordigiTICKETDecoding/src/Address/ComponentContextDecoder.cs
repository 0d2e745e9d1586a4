/*
 * Base class for deciding whether a span of tokens (start index plus length) can be a given
 * component, and for turning the claimed tokens into one normalized string. IsForceValid widens
 * the plain check with a looser, subclass-defined test. ContainsComponent searches all sub-spans
 * of a range with a span predicate.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Address
{
    internal abstract class ComponentContextDecoder<TComponent>
        where TComponent : struct
    {
        protected abstract string NormalizeValuesAndAddWarnings(ComponentContext<TComponent> context, string[] values);
        protected abstract bool GetIsValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length);
        protected abstract bool GetIsForceValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length);

        public string NormalizeValues(ComponentContext<TComponent> context, string[] values)
        {
            return NormalizeValuesAndAddWarnings(context, values);
        }

        public bool IsValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length)
        {
            return GetIsValid(context, values, startIndex, length);
        }

        public bool IsForceValid(ComponentContext<TComponent> context, string[] values, int startIndex, int length)
        {
            // Short-circuit evaluation means GetIsForceValid runs only when GetIsValid has already
            // returned false.
            return GetIsValid(context, values, startIndex, length) || GetIsForceValid(context, values, startIndex, length);

        }

        /// <summary>
        /// Tries every start index i in the range and, for each one, every length that stays inside
        /// it, returning true at the first span the predicate accepts. For startIndex 2 and length
        /// 3 it tries (2,1), (2,2), (2,3), (3,1), (3,2) and (4,1). A length of 0 returns false.
        /// </summary>
        protected static bool ContainsComponent(Func<string[], int, int, bool> isValidPredicate, string[] values, int startIndex, int length)
        {
            var result = false;
            for (var i = startIndex; i < startIndex + length; i++)
            {
                // The bound is startIndex + length - i, so every span that ends within the range
                // is tried.
                for (var j = 1; j <= startIndex + length - i; j++)
                {
                    if (isValidPredicate(values, i, j))
                    {
                        result = true;
                        break;
                    }
                }
                if (result)
                {
                    break;
                }
            }
            return result;
        }
    }
}
