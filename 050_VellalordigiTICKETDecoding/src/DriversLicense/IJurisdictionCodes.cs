/*
 * Pairs a raw code string with its description, for licence codes.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
	public interface IJurisdictionCodes : IDecodedObject
	{
		String Codes { get; }

		String Description { get; }
	}
}
