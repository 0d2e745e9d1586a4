/*
 * Sealed end of the version chain with no new members. Its constructors pass the data on with
 * version 9 or with a header.
 */
using DriverLicense;
using System.Xml.Serialization;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.AAMVA
{
	public sealed class DLID_PDF9 : DLID_PDF8
	{
		internal DLID_PDF9(string data) : base(data, 9)
		{
		}

		internal DLID_PDF9(DriverLicenseHeader header, string data) : base(header, data)
		{
		}
	}
}
