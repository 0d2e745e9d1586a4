/*
 * A hair color enum, with its type converter set to HairColorConverter, covering natural and dyed
 * shades.
 */
using System.ComponentModel;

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
		Purple,
	}
}
