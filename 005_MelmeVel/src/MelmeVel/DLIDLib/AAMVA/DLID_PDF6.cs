/*
 * Adds no members to DLID_PDF5. Its constructors pass the raw data on with version 6, with a
 * caller-given version, or with a parsed header.
 */
using DriverLicense;
using System.Xml.Serialization;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.AAMVA
{
	public class DLID_PDF6 : DLID_PDF5
	{
		internal DLID_PDF6(string data) : base(data, 6)
		{
		}

		internal DLID_PDF6(string data, byte version) : base(data, version)
		{
		}

		internal DLID_PDF6(DriverLicenseHeader header, string data) : base(header, data)
		{
		}
	}
}
