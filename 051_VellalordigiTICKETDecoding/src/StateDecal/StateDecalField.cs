namespace Vellalor.digiTICKET.Decoding.StateDecal
{
	/// <summary>
	/// Ignore is first so default(StateDecalField) means a scan field that gets skipped.
	/// </summary>
	enum StateDecalField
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
	}// end enum StateDecalField
}// end namespace
