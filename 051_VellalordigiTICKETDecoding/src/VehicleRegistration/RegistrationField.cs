/*
 * An internal enum naming registration fields, grouped as name, address, record, dates, type and
 * state, and vehicle details.
 */
namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
	enum RegistrationField
	{
		/// <summary>
		/// Ignore is zero, the enum default, so an unset value of this type means Ignore.
		/// </summary>
		Ignore,

		NameFull,
		FirstName,
		LastName,
		BusnessName,

		Address,
		AddressLine1,
		AddressLine2,
		AddressCity,
		AddressState,
		AddressZipCode,
		AddressCountry,
		AddressCounty,

		RecordNumber,

		/// <summary>
		/// Each date appears both whole and as separate year, month and day parts.
		/// </summary>
		RegDate,
		RegYear,
		RegMonth,
		RegDay,

		ExpDate,
		ExpYear,
		ExpMonth,
		ExpDay,

		FirstRegDate,
		FirstRegYear,
		FirstRegMonth,
		FirstRegDay,

		RegType,
		RegState,
		RegDecal,

		VIN,
		PlateNumber,
		UnitNumber,
		Make,
		Model,
		ModelYear,
		BodyStyle,
		Color,
		VehUse,
		FuelType,
		Axles,
		Cylinders,
		GrossWeight,
	}// end enum RegistrationField
}// end namespace
