/*
 * Three-letter eye colour codes converted through NcicEyeColorCodeConverter; members are numbered
 * by position, so XXX is zero and the default.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	[TypeConverter(typeof(NcicEyeColorCodeConverter))]
	public enum NcicEyeColorCode
	{
		XXX,
		BLK,
		BLU,
		BRO,
		GRY,
		GRN,
		HAZ,
		MAR,
		PNK,
		MUL,
	}
}
