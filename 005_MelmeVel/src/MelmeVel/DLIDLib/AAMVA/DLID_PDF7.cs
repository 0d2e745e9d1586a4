/*
 * Adds no members to DLID_PDF6. Its constructors pass the raw data on with version 7, with a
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
	public class DLID_PDF7 : DLID_PDF6
	{
		internal DLID_PDF7(string data) : base(data, 7)
		{
		}

		internal DLID_PDF7(string data, byte version) : base(data, version)
		{
		}

		internal DLID_PDF7(DriverLicenseHeader header, string data) : base(header, data)
		{
		}
	}
}
