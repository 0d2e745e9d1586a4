using System;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Immigration;
using DriverLicense;

namespace MelmeVel.DLIDLib.Immigration
{
	/// <summary>
	/// Parses a Type 1 machine-readable zone of three 30-character lines; field widths are fixed,
	/// so every field is read in order by position.
	/// </summary>
	public sealed class EAD_MRZ : EAD
	{
		private byte idChecksum;
		private byte dobChecksum;
		private byte expChecksum;
		private byte overallChecksum;

		internal EAD_MRZ(string ead)
		{
			string[] lines;
			// Lines must be separated by carriage return alone; a trailing CR or CRLF pairs leave
			// extra or padded lines and fail the count or length checks.
			lines = ead.Split('\r');
			if (lines.Length != 3) {
				throw new InvalidFormatException("Unexpected line count (" + lines.Length + "). Must be formatted as a Type 1 MRZ.");
			}

			try {
				if (lines[0].Length != 30) {
					throw new InvalidFormatException("Unexpected line 1 length (" + lines[0].Length + "). Must be formatted as a Type 1 MRZ.");
				}

				FieldParser sc;
				sc = new FieldParser(lines[0]);
				// EatChars(2) reads the document code before the position-based fields, so the
				// issuer starts at column 3.
				if (sc.EatChars(2) != "I<") {
					throw new InvalidFormatException("Document code must be 'I<' for U.S. EAD. Please make sure you are scanning the rear-facing MZR on the card please.");
				}

				_Issuer = sc.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				_IdNumber = sc.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
				// A non-digit check character makes byte.Parse throw, which surfaces as
				// ParseException below.
				idChecksum = byte.Parse(sc.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				// 2 + 3 + 9 + 1 + 15 = 30, so this field runs to the end of line 1.
				_CardNumber = sc.EatNextValue(15, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');

				if (lines[1].Length != 30) {
					throw new InvalidFormatException("Unexpected line 2 length (" + lines[1].Length + "). Must be formatted as a Type 1 MRZ.");
				}

				sc = new FieldParser(lines[1]);
				_DOB = sc.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				dobChecksum = byte.Parse(sc.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				_Gender = sc.EatChar();
				_Expiration = sc.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				expChecksum = byte.Parse(sc.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				// 6 + 1 + 1 + 6 + 1 + 14 + 1 = 30 characters on line 2, with the composite check
				// digit last.
				_Nationality = sc.EatNextValue(14, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');
				overallChecksum = byte.Parse(sc.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));

				if (lines[2].Length != 30) {
					throw new InvalidFormatException("Unexpected line 3 length (" + lines[2].Length + "). Must be formatted as a Type 1 MRZ.");
				}

				sc = new FieldParser(lines[2]);
				_Name = sc.EatNextValue(30, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');
			} catch (InvalidFormatException) {
				throw;
			} catch (Exception ex) {
				throw new ParseException("Error parsing MRZ: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Returns true if the checksum of any of the segments is incorrect.
		/// </summary>
		public bool ChecksumInvalid {
			// A mismatch returns true; characters outside the MRZ set throw ParseException from
			// ValidateCheckDigit.
			get {
				if (!ValidateCheckDigit(_IdNumber, idChecksum)) {
					return true;
				}
				if (!ValidateCheckDigit(_DOB, dobChecksum)) {
					return true;
				}
				if (!ValidateCheckDigit(_Expiration, expChecksum)) {
					return true;
				}
				// The composite digit covers the id, line 1 optional data, date of birth, expiry and
				// line 2 optional data with their own digits appended as text, e.g. byte 5 appends "5".
				if (!ValidateCheckDigit(_IdNumber + idChecksum + _CardNumber.PadRight(15, '<') + _DOB + dobChecksum + _Expiration + expChecksum + _Nationality.PadRight(14, '<').Substring(3), overallChecksum)) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Call to perform checksum validation of individually Type 1 MRZ fields.
		/// </summary>
		/// <param name="Data"></param>
		/// <param name="Expected"></param>
		/// <returns></returns>
		protected static bool ValidateCheckDigit(string Data, byte Expected)
		{
			try {
				byte actual = getCheckDigit(Data);
				if (actual == Expected) {
					return true;
				} else {
					return false;
				}
			} catch (ArgumentException ex) {
				throw new ParseException("Encountered Invalid MRZ Data: " + ex.Message);
			}
		}

		/// <summary>
		/// Given a part of a Type 1 MRZ, calcuate its checksum value.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private static byte getCheckDigit(string data)
		{
			int total = 0;
			int[] scale = new int[] {
				7,
				3,
				1
			};
			for (int i = 0; i <= data.Length - 1; i++) {
				total = total + getCheckDigit(data[i]) * scale[i % 3];
			}
			return (byte)(total % 10);
		}

		/// <summary>
		/// Helper method to help translate character to numeral when calculating checksums
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		private static byte getCheckDigit(char c)
		{
			byte retVal;
			if (c == '<') {
				retVal = 0;
			} else if (Char.IsDigit(c)) {
				retVal = byte.Parse(c.ToString());
			} else if (Strings.Asc(c) >= 'A' && Strings.Asc(c) <= 'Z') {
				// Letters map A=10 to Z=35, since 'A' is 65 and 65 - 55 = 10.
				retVal = (byte)(Strings.Asc(c) - 55);
			} else {
				// Lower-case letters and spaces also land here, since only '<', digits and A-Z are
				// accepted.
				throw new ArgumentException("Invalid characters in MRZ: '" + c + "'", "data");
			}
			return retVal;
		}
	}
}
