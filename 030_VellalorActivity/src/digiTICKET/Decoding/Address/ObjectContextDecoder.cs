/*
 * Backtracking decoder that splits an ObjectContext's scrubbed tokens into contiguous ranges, one
 * per component context in enumeration order. It builds a result only when every token is claimed.
 * Each component tries lengths from 1 upward, recurses into the remaining components on the tokens
 * left, and backs off when they fail; optional components may claim nothing. Forced decoding adds
 * a second pass per component that uses GetIsForceValid. Decoding sets RawValues and IsDecoded on
 * the component contexts before CreateDecodedObject is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Address
{
    internal abstract class ObjectContextDecoder<TComponent, TDecodedObject> where TComponent : struct where TDecodedObject : class
    {
        /// <summary>
        /// Called only after the whole context decoded; a null return also makes TryDecode and
        /// TryForceDecode report failure.
        /// </summary>
        protected abstract TDecodedObject CreateDecodedObject(ObjectContext<TComponent> context);

        public TDecodedObject ForceDecode(ObjectContext<TComponent> context)
        {
            return TryForceDecode(context) ? CreateDecodedObject(context) : null;
        }

        public bool TryDecode(ObjectContext<TComponent> context, out TDecodedObject result)
        {
            result = TryDecode(context) ? CreateDecodedObject(context) : null;
            return result != null;
        }

        public bool TryForceDecode(ObjectContext<TComponent> context, out TDecodedObject result)
        {
            result = TryForceDecode(context) ? CreateDecodedObject(context) : null;
            return result != null;
        }

        private static bool TryDecode(ObjectContext<TComponent> context)
        {
            return TryDecodeComponents(context, context.ScrubbedValues, 0, false);
        }

        /// <summary>
        /// With components A and B and three tokens, A takes length 1 and B must then accept both
        /// remaining tokens as its full range. If not, A's RawValues are cleared and length 2 is
        /// tried. At least one context is required.
        /// </summary>
        private static bool TryDecodeComponents(
            IEnumerable<ComponentContext<TComponent>> contexts, string[] values, int startIndex, bool isForced)
        {
            var c = contexts.ToArray();
            var handler = c.First();
            var restOfContexts = c.Skip(1).ToArray();
            var hasAdditionalContexts = restOfContexts.Length > 0;
            // When no tokens remain, no length is tried and only the optional-skip path can
            // succeed.
            var valuesLength = Math.Min(values.Length - startIndex, handler.MaxValueLength);
            var isForcedValid = false;
            while (!handler.IsDecoded)
            {
                for (var length = 1; length <= valuesLength; length++)
                {
                    var isValid = !isForcedValid ?
                        handler.GetIsValid(values, startIndex, length) :
                        handler.GetIsForceValid(values, startIndex, length);
                    if (isValid)
                    {
                        handler.RawValues = values.SubArray(startIndex, length);
                        // A component succeeds when the components after it decode the rest, or,
                        // if it is the last one, when its range ends exactly at the last token.
                        if (
                            (hasAdditionalContexts &&
                             TryDecodeComponents(restOfContexts, values, startIndex + length, isForced)) ||
                            (!hasAdditionalContexts && length == values.Length - startIndex))
                        {
                            handler.IsDecoded = true;
                            break;
                        }
                        handler.RawValues = null;
                    }
                }
                // An optional component that found no range claims nothing, and the rest start at
                // the same index. If it is the last component, it succeeds only when no tokens
                // remain.
                if (!handler.IsDecoded && !handler.IsRequired)
                {
                    if (hasAdditionalContexts)
                    {
                        handler.IsDecoded = TryDecodeComponents(restOfContexts, values, startIndex, isForced);
                    }
                    else
                    {
                        handler.IsDecoded = values.Length - startIndex == 0;
                    }
                }
                // Unforced decoding runs one pass, while forced decoding retries once with force
                // validation and then stops.
                if (!isForced || isForcedValid)
                {
                    break;
                }
                isForcedValid = true;
            }
            return handler.IsDecoded;
        }

        private static bool TryForceDecode(ObjectContext<TComponent> context)
        {
            return TryDecodeComponents(context, context.ScrubbedValues, 0, true);
        }
    }
}
