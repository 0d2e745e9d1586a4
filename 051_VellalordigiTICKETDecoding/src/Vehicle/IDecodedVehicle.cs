/*
 * The read-only shape of a decoded vehicle: a nested decoded VIN, plate and unit numbers, and
 * descriptive and numeric details.
 */
using Vellalor.digiTICKET.Decoding.Vin;

namespace Vellalor.digiTICKET.Decoding.Vehicle
{
	public interface IDecodedVehicle : IDecodedObject
	{
		IDecodedVin VIN { get; }
		string PlateNumber { get; }
		string UnitNumber { get; }
		string Make { get; }
		string Model { get; }
		/// <summary>
		/// Numeric details are nullable, so a missing year, count or weight reads as null, not
		/// zero.
		/// </summary>
		int? ModelYear { get; }
		string BodyStyle { get; }
		string Color { get; }
		string VehUse { get; }
		string FuelType { get; }
		int? Axles { get; }
		int? Cylinders { get; }
		int? GrossWeight { get; }
	}
}
