/*
 * Hair colours converted through HairColorConverter, listed in the same order as NcicHairColorCode
 * after its XXX member; Bald is first, so it is the default.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Person
{
    [TypeConverter(typeof(HairColorConverter))]
    public enum HairColor
    {
        Bald,
        Black,
        Blond,
        Brown,
        Gray,
        RedAuburn,
        Sandy,
        White,
        Blue,
        Green,
        Orange,
        Pink,
        Purple
    }
}
