/*
 * The read-only shape of a decoded VIN: a validity flag, the VIN string, and its parsed parts such
 * as country, manufacturer and serial number.
 */
namespace Vellalor.digiTICKET.Decoding.Vin
{
	public interface IDecodedVin : IDecodedObject
	{
		bool IsValid { get; }
		string Vin { get; }
		string Country { get; }
		string Manufacturer { get; }
		string Model { get; }
		char SecurityCode { get; }
		int? ModelYear { get; }
		string ManufacturingPlant { get; }
		string SerialNumber { get; }
	}// end IDecodedVin interface
}// end namespace
