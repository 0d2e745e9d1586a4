/*
 * Adds no members to DLID_PDF2. Its constructors pass the data on with version 3, with a
 * caller-given version, or with a parsed header.
 */
using DriverLicense;
using System.Xml.Serialization;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.AAMVA
{
	public class DLID_PDF3 : DLID_PDF2
	{
		internal DLID_PDF3(string data) : base(data, 3)
		{
		}

		internal DLID_PDF3(string data, byte version) : base(data, version)
		{
		}

		internal DLID_PDF3(DriverLicenseHeader header, string data) : base(header, data)
		{
		}
	}
}
