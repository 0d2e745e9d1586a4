/*
 * Names the parts of a street address that the address component decoders work with.
 */
namespace Vellalor.digiTICKET.Decoding.Address
{
    enum AddressComponent
	{
		StreetNumber,
		Predirectional,
		StreetName,
		Suffix,
		Postdirectional,
		SecondaryUnit,
		City,
		State,
		Zip
	}
}
