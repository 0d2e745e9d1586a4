/*
 * Gender values converted through GenderConverter; Male is first, so it is the default.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.Person
{
    [TypeConverter(typeof(GenderConverter))]
    public enum Gender
    {
        Male,
        Female
    }
}
