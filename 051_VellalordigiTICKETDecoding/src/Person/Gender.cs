/*
 * A two-value gender enum, with its type converter set to GenderConverter.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Decoding.Person
{
	[TypeConverter(typeof(GenderConverter))]
	public enum Gender
	{
		Male,
		Female,
	}
}
