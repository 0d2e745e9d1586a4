/*
 * A read-only view of a decoded address: street parts, secondary unit and number, city, nullable
 * State, ZIP code, county, country and a single Line1 string.
 */
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.Address
{
	public interface IDecodedAddress : IDecodedObject
	{
		string StreetNumber { get; }

		string Direction { get; }

		string StreetName { get; }

		string Suffix { get; }

		string PostDirection { get; }

		string SecondaryUnit { get; }

		string SecondaryNumber { get; }

		string City { get; }

		State? State { get; }

		string ZipCode { get; }

		string County { get; }

		string Country { get; }

		string Line1 { get; }
	}
}
