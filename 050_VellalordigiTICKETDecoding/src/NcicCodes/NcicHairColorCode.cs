/*
 * Three-letter hair colour codes converted through NcicHairColorCodeConverter; members are
 * numbered by position, so XXX is zero and the default.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Decoding.Person;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	[TypeConverter(typeof(NcicHairColorCodeConverter))]
	public enum NcicHairColorCode
	{
		XXX,
		BLD,
		BLK,
		BLN,
		BRO,
		GRY,
		RED,
		SDY,
		WHI,
		BLU,
		GRN,
		ONG,
		PNK,
		PLE
	}
}
