/*
 * Supplies the word check shared by the first, middle and last name decoders. A range of words is
 * valid only when every word passes IsValid. IsValid treats a single character as an initial whose
 * position matters and tests longer words against a regular expression.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal abstract class NameBaseDecoder : NameComponentContextDecoder
    {
        protected override bool GetIsValid(Address.ComponentContext<NameComponent> context, string value) { return IsValid(context, value); }

        /// <summary>
        /// Stops at the first invalid word; an empty range (length 0) returns true.
        /// </summary>
        protected override bool GetIsValid(Address.ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            for (var i = startIndex; i < startIndex + length; i++)
            {
                if (!IsValid(context, values[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For a single character, the Middle component's offsets decide first. If they include
        /// this offset, the initial is allowed only at the last middle offset or at offset 1.
        /// Otherwise any ASCII letter a-z or A-Z is accepted, so "J" passes and "7" fails.
        /// </summary>
        internal static bool IsValid(Address.ComponentContext<NameComponent> context, string value)
        {
            bool result = true;

            if (value.Length == 1)
            {
                Address.ComponentContext<NameComponent> cc;
                if (context.Context.TryGetContext(NameComponent.Middle, out cc) && cc.Offsets.Contains(context.Offset))
                {
                    int? last;
                    // if this is the last middle names or the first name
                    if (((last = cc.Offsets.LastOrDefault()).HasValue && last == context.Offset) || context.Offset == 1)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else if ((value[0] >= 'A' && value[0] <= 'Z' || value[0] >= 'a' && value[0] <= 'z'))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else // length != 1
            {
                // The value must start and end with characters in the A-z range, and hyphens or
                // apostrophes may appear only between them. "O'Neil" and "Mary-Ann" match; "-Ann"
                // and "Ann-" do not. A new Regex is built on each call.
                result = new Regex(@"^[A-z]+([-']*?[A-z]+)*$").IsMatch(value);
            }
            return result;
        }
    }
}
