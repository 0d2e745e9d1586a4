/*
 * Eye colors with fixed numeric values; the TypeConverter attribute routes string conversion
 * through EyeColorConverter.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Decoding.Person
{
    [TypeConverter(typeof (EyeColorConverter))]
    public enum EyeColor
    {
        Black = 0,
        Blue = 1,
        Brown = 2,
        Gray = 3,
        Green = 4,
        Hazel = 5,
        Maroon = 6,
        Pink = 7,
        Dichromatic = 8
    }
}
