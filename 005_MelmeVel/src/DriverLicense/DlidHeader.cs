/*
 * Reads the fixed header at the front of an ANSI barcode string through the inherited FieldParser
 * cursor, where each read removes its characters from the remaining data. After a length check it
 * takes, in order, a four-character file type that must start with "ANSI", one decimal digit, a
 * two-character unsigned 16-bit value, and two characters stored as their byte codes. ToString
 * lays out these five values on tab-aligned lines.
 */
using System;
using System.IO;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Validation;

namespace DriverLicense
{
	sealed partial class DlidHeader : FieldParser
    {
		
		internal DlidHeader(string DataString) : base(DataString)
        {
			// Nine is the total width of the reads below (4 + 1 + 2 + 1 + 1), so a shorter string
			// would make them run past the end.
			if (DataString.Length < MinimumLength)
            {
				throw new InvalidFormatException("Input is not the correct length for a minimum AAMVA DLID_PDF.");
			}
			FileType = EatChars(4);
			if (!FileType.StartsWith("ANSI"))
            {
				throw new InvalidFormatException("Specified file type is not valid for an ANSI document.");
			}
			Version = EatDigit();
			Offset = EatUInt16();
			Revision = EatByte();
			JurisdictionVersion = EatByte();
		}
		
		public override string ToString()
        {
            string result;
            result = string.Format(LicensingModule.Culture, "File Spec Result:" + "\u0009" + "\u0009" + "\u0009" + "\u0009" + "\u0009" + "{0}" + Constants.vbCrLf + "Version:" + "\u0009" + "\u0009" + "\u0009" + "\u0009" + "\u0009" + "\u0009" + "{1}" + Constants.vbCrLf + "Subfile Num Off:" + "\u0009" + "\u0009" + "\u0009" + "\u0009" + "{2}" + Constants.vbCrLf + "File Spec Major Version:" + "\u0009" + "\u0009" + "\u0009" + "{3}" + Constants.vbCrLf + "File Spec Minor Version:" + "\u0009" + "\u0009" + "\u0009" + "{4}", FileType, Version, Offset, Revision, JurisdictionVersion);
            return result;
        }

		public readonly string FileType;
		
		public readonly byte Version;

		public readonly ushort Offset;

		public readonly byte Revision;

		public readonly byte JurisdictionVersion;
		
		public const int MinimumLength = 9;
	}
}
