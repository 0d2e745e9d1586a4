/*
 * Describes a decoded location of one LocationType kind: street parts for an address, plus city,
 * state, ZIP, county, country, optional coordinates and five free-text fields.
 */
using System;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.Location
{
	public interface IDecodedLocation : IDecodedObject
	{
		LocationType LocationType { get; }

		String TravelDirection { get; }
		String Direction { get; }
		String StreetName { get; }
        String Suffix { get; }
		String PostDirection { get; }
        
        /// <summary>
        /// The cross-street parts mirror the main street parts one for one.
        /// </summary>
        String CrossDirection { get; }
        String CrossStreetName { get; }
        String CrossSuffix { get; }
        String CrossPostDirection { get; }

		String StreetNumber { get; }
		String Code { get; }
		String CodeNumber { get; }
		String City { get; }
		State? State { get; }
		String ZipCode { get; }
		String County { get; }
		String Country { get; }
		Decimal? Latitude { get; }
		Decimal? Longitude { get; }
		String AdditionalInfo1 { get; }
		String AdditionalInfo2 { get; }
		String AdditionalInfo3 { get; }
		String AdditionalInfo4 { get; }
		String AdditionalInfo5 { get; }
	}

	/// <summary>
	/// Address is the first member, so it is the default LocationType.
	/// </summary>
	public enum LocationType
	{
		Address,
		Intersection,
		LatLong,
		FreeForm,
		Other
	}
}
