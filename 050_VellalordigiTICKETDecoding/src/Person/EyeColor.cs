/*
 * Eye colours converted through EyeColorConverter, listed in the same order as NcicEyeColorCode
 * after its XXX member.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Person
{
	[TypeConverter(typeof(EyeColorConverter))]
	public enum EyeColor
	{
		Black,
		Blue,
		Brown,
		Gray,
		Green,
		Hazel,
		Maroon,
		Pink,
		Dichromatic,
	}
}
