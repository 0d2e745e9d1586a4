/*
 * Extends the vehicle interface, so a decoded registration carries every vehicle field plus
 * record, decal, dates, type and issuing state.
 */
using System;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Decoding.Vehicle;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
	public interface IDecodedVehicleRegistration : IDecodedVehicle
	{
		string RecordNumber { get; }
		string Decal { get; }
		DateTime? RegDate { get; }
		DateTime? ExpDate { get; }
		DateTime? FirstRegDate { get; }
		string RegType { get; }
		State? RegState { get; }

		/// <summary>
		/// The owner reuses the person interface, which brings in name, address and physical
		/// details.
		/// </summary>
		IDecodedPerson Owner { get; }
	}
}
