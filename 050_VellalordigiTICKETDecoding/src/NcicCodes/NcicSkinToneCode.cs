/*
 * Three-letter skin tone codes; unlike the other code enums here, this one is internal and carries
 * no TypeConverter attribute.
 */
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Decoding.Person;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	internal enum NcicSkinToneCode
	{
		ALB,
		BLK,
		DRK,
		DBR,
		FAR,
		LGT,
		LBR,
		MED,
		MBR,
		OLV,
		RUD,
		SAL,
		YEL
	}
}
