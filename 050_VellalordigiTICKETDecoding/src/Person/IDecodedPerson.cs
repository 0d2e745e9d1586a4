/*
 * Describes a decoded person: name, address, age, birth date, SSN, physical traits, height and
 * weight, where the nullable value fields may be absent.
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

		Int32? Age { get; }

		DateTime? Birthdate { get; }

		String Ssn { get; }

		EyeColor? EyeColor { get; }

		Gender? Gender { get; }

		HairColor? HairColor { get; }

		String Race { get; }

		IDecodedHeight Height { get; }

		IDecodedWeight Weight { get; }
	}
}
