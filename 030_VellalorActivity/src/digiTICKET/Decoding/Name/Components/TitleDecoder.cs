/*
 * Recognises the titles Mr, Ms, Mrs, Dr and Miss and decodes runs of them as the title component.
 * NameBaseDecoder calls its static helpers to keep a title that belongs to the next component out
 * of a name run.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address;
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal class TitleDecoder : ComponentContextDecoder<NameComponent>
    {
        #region Methods (7)

        // Protected Methods (3) 

        protected override bool GetIsForceValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            // This is the reverse of the name check: a title met first keeps the run valid, and a
            // name met first refuses it. So ["Dr", "John"] fails when "John" passes the name test,
            // and ["Dr"] passes.
            bool result = true;
            // Like NameBaseDecoder, the scan begins at the run's last word.
            for (int index = startIndex + length - 1; index >= startIndex; index--)
            {
                if (IsValid(values[index]))
                {
                    break;
                }
                else if (NameBaseDecoder.IsValid(context, values[index]))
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

        // Internal Methods (1) 

        internal static bool ContainsTitle(string[] values, int startIndex, int length)
        {
            return ContainsComponent(new Func<string[], int, int, bool>(IsValid), values, startIndex, length);
        }

        // Private Methods (1) 

        private static bool IsValid(string[] values, int startIndex, int length)
        {
            // As in SuffixDecoder, only the first and last words of the run are tested.
            return IsValid(values[startIndex]) && (length == 1 || IsValid(values[startIndex + length - 1]));
        }

        // Public Methods (2) 

        public static bool IsValid(string value)
        {
            // An exact match that ignores case, so "dr" passes but "Dr." and "Mister" do not.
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
            ComponentContext<NameComponent> nextContext = context.Next;
            // Returns true only when a next context exists and its component is Title.
            return nextContext != null && nextContext.Component == NameComponent.Title;
        }

        #endregion Methods
    }
}
