/*
 * Describes a decoded licence or ID holder: the person data plus expiry date, ID number, type and
 * status, issuing state, endorsement, restriction and class codes, a jurisdiction version byte and
 * five free-text additional fields, where the nullable ones may be absent.
 */
using System;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
	public interface IDecodedOperator : IDecodedPerson, IDecodedObject
	{
        DateTime? ExpirationDate { get; }

		String IdNumber { get; }

		IdType? IdType { get; }

        String IdStatus { get; }
		
		State? Issuer { get; }

		IJurisdictionCodes Endorsements { get; }

		IJurisdictionCodes Restrictions { get; }

		IJurisdictionCodes Class { get; }

        Byte? JurisdictionVersion { get; }

		String AdditionalInfo1 { get; }

		String AdditionalInfo2 { get; }

		String AdditionalInfo3 { get; }

		String AdditionalInfo4 { get; }

		String AdditionalInfo5 { get; }
	}
}
