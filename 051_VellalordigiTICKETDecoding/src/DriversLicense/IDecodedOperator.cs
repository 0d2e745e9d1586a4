/*
 * Describes a decoded driver or ID holder: a person plus document data such as expiration, ID
 * number and type, issuing State, and endorsement, restriction and class code sets, each with
 * codes and a description; IdType values convert through IdTypeConverter.
 */
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using System.ComponentModel;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using System;

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
	public interface IDecodedOperator : IDecodedPerson
	{
		DateTime? ExpirationDate { get; }

		string IdNumber { get; }

        IdType? IdType { get; }

		string IdStatus { get; }

        State? Issuer { get; }

		IJurisdictionCodes Endorsements { get; }

		IJurisdictionCodes Restrictions { get; }

		IJurisdictionCodes Class { get; }

		byte? JurisdictionVersion { get; }
	}

	public interface IJurisdictionCodes : IDecodedObject
	{
		string Codes { get; }

		string Description { get; }
	}

	/// <summary>
	/// Identification types.
	/// </summary>
    [TypeConverter(typeof(IdTypeConverter))]
	[Flags]
    public enum IdType
	{
		IdOnly = 0,
		Permit = 1,
		License = 2,
        Military = 3
	}
}
