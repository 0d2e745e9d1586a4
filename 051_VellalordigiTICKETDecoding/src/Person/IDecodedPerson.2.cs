/*
 * The read-only shape of a decoded person: a name, an address, identity details, physical traits,
 * and nested height and weight objects.
 */
using System;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Name;

namespace Vellalor.digiTICKET.Decoding.Person
{
	public interface IDecodedPerson : IDecodedObject
	{
		IDecodedName Name { get; }
		IDecodedAddress Address { get; }

		int? Age { get; }
		DateTime? Birthdate { get; }
		string Ssn { get; }

		/// <summary>
		/// Enum traits are nullable, so an absent value reads as null rather than the first enum
		/// member.
		/// </summary>
		EyeColor? EyeColor { get; }
		Gender? Gender { get; }
		HairColor? HairColor { get; }
		string Race { get; }

		IDecodedHeight Height { get; }
		IDecodedWeight Weight { get; }
	}
}
