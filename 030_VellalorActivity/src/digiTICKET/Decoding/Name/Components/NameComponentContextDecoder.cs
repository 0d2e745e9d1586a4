        /*
         * Base for the name component decoders. It checks the word count against MinWords and
         * MaxWords, then hands the whole word array to the range check that each subclass defines,
         * and normalizes through an overridable hook.
         */
        using System.Linq;
using Vellalor.Activity.digiTICKET.Decoding.Address;
using Vellalor.Activity.digiTICKET.Utilities.Extensions;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal abstract class NameComponentContextDecoder : ComponentContextDecoder<NameComponent>
    {
        protected abstract bool GetIsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length);

        /// <summary>
        /// Only the first word is kept; on an empty array FirstOrDefault yields null.
        /// </summary>
        protected virtual string NormalizeValuesAndAddWarnings(ComponentContext<NameComponent> context, string[] values) { return values.FirstOrDefault().NormalizeCasing(context, this.WarningLabel); }

        /// <summary>
        /// The count is checked before any word is examined, so a three-word first name fails
        /// without the range check being called.
        /// </summary>
        protected override bool GetIsValid(ComponentContext<NameComponent> context, string[] values)
        {
            return (values.Length >= MinWords && values.Length <= MaxWords && GetIsValid(context, values, 0, values.Length));
        }

        protected override string NormalizeValues(ComponentContext<NameComponent> context, string[] values) { return NormalizeValuesAndAddWarnings(context, values); }
    }
}
