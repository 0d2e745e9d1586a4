/*
 * The read-only shape of a decoded state decal: record and plate numbers, plate and decal types,
 * registration and expiry dates, and the issuing state.
 */
using System;
using Vellalor.digiTICKET.Decoding.Vin;

namespace Vellalor.digiTICKET.Decoding.StateDecal
{
	public interface IDecodedStateDecal : IDecodedObject
	{
		string RecordNumber { get; }
		/// <summary>
		/// The VIN arrives as its own decoded object.
		/// </summary>
		IDecodedVin DecodedVin { get; }
		DateTime? RegDate { get; }
		string PlateType { get; }
		string DecalType { get; }
		DateTime? ExpDate { get; }
		string PlateNumber { get; }
		Decoding.States.State? DecalState { get; }
	}// end IDecodedStateDecal interface	
}// end namespace
