/*
 * Adapts CustomNumberRangeCollection to the shared string converter base, and a single Default
 * instance is exposed for reuse. Converting a collection to text uses its ToString and fails when
 * the value is null. Converting text back delegates entirely to
 * CustomNumberRangeCollection.TryParse.
 */
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations
{
    public class CustomNumberRangeCollectionTypeConverter : CustomTypeConverter<CustomNumberRangeCollection>
    {
        public static readonly CustomNumberRangeCollectionTypeConverter Default = new CustomNumberRangeCollectionTypeConverter();

        public override bool TryConvertFrom(CustomNumberRangeCollection value, out string result)
        {
            result = null;
            if (value != null)
            {
                result = value.ToString();
            }
            return result != null;
        }

        public override bool TryConvertTo(string value, out CustomNumberRangeCollection result)
        {
            return CustomNumberRangeCollection.TryParse(value, out result);
        }
    }
}
