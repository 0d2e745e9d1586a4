/*
 * Names the fields a state decal record is split into; Ignore is first, so it is the default.
 */
namespace Vellalor.digiTICKET.Decoding.StateDecal
{
	internal enum StateDecalField
	{
		Ignore,
		RecordNumber,
		Vin,
		RegDate,
		RegYear,
		RegMonth,
		RegDay,
		PlateType,
		DecalType,
		PlateNumber,
		ExpDate,
		ExpYear,
		ExpMonth
	}
}
