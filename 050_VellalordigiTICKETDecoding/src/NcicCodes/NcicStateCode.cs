/*
 * Two-letter state codes converted through NcicStateCodeConverter. Members take their numbers from
 * their position and MI sits between WA and WV, so inserting or moving a member changes the
 * underlying values of the members after it.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	[TypeConverter(typeof(NcicStateCodeConverter))]
	public enum NcicStateCode
	{
		AL,
		AK,
		AR,
		AZ,
		CA,
		CO,
		CT,
		DE,
		DC,
		FL,
		GA,
		HI,
		ID,
		IL,
		IN,
		IA,
		KS,
		KY,
		LA,
		ME,
		MD,
		MA,
		MN,
		MS,
		MO,
		MT,
		NB,
		NV,
		NH,
		NJ,
		NM,
		NY,
		NC,
		ND,
		OH,
		OK,
		OR,
		PA,
		RI,
		SC,
		SD,
		TN,
		TX,
		UT,
		VT,
		VA,
		WA,
		MI,
		WV,
		WI,
		WY,
	}
}
