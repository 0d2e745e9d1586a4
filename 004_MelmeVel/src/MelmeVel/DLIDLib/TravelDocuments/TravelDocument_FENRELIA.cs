/*
 * Parses a three-line MRZ of 30 characters per line into the base fields plus a state code, one
 * optional-data block and a composite check digit, and reports itself as EnhancedDriversLicense.
 * Each line's length is checked before that line is parsed. InvalidFormatException passes through
 * unchanged. Any other failure, such as a non-digit check character, is rethrown as ParseException
 * with the original exception as inner.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.TravelDocuments
{
	
	public class TravelDocument_FENRELIA : TravelDocument
	{
		
		private string[] OptionalData;
		
		private string StateCode;
		
		private byte CompositeCheckDigit;
		
		internal TravelDocument_FENRELIA(string mrz)
		{
			OptionalData = new string[1];
			// Only '\r' separates lines. With "\r\n", the '\n' starts the next line and that
			// line's 30-character check fails.
			string[] array = mrz.Split('\r');

			if (array.Length != 3)
			{
				throw new InvalidFormatException(string.Format(StringTable.iv(6166), array.Length));
			}
			try
			{
				if (array[0].Length != 30)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(6257), array[0].Length));
				}
				FieldParser parser = new FieldParser(array[0]);
				ClassCode = parser.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
				if (Operators.CompareString(ClassCode, StringTable.iv(4319), false) != 0)
				{
					throw new InvalidFormatException(StringTable.iv(6348));
				}
				IssuerCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				IdNumberValue = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
				IdNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				if (array[1].Length != 30)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(6419), array[1].Length));
				}
				parser = new FieldParser(array[1]);
				BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				GenderCode = parser.EatChar();
				ExpirationText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				ExpirationCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				OptionalData[0] = parser.EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
				StateCode = parser.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
				parser.EatChar();
				CompositeCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				if (array[2].Length != 30)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(6510), array[2].Length));
				}
				// The whole third line, minus trailing '<', becomes the name text that get_Name
				// uses.
				PrimaryIdentifier = array[2].TrimEnd('<');
			}
			catch (InvalidFormatException ex)
			{
				ProjectData.SetProjectError(ex);
				throw;
			}
			catch (Exception ex2)
			{
				ProjectData.SetProjectError(ex2);
				Exception ex3 = ex2;
				throw new ParseException(StringTable.iv(6601) + ex3.Message, ex3);
			}
		}
		
		public override TravelDocumentType DocumentType
		{
			get
			{
				return TravelDocumentType.EnhancedDriversLicense;
			}
		}
		
		public string State
		{
			get
			{
				return StateCode;
			}
		}
		
		public override bool ChecksumInvalid
		{
			get
			{
				try
				{
					if (base.ChecksumInvalid)
					{
						return true;
					}
                    // The composite input is the id, birthdate and expiration, each followed by
                    // its digit, then StateCode and OptionalData[0]. Bytes append as decimal text,
                    // so 7 becomes "7". Nationality and gender are not covered.
                    if (!ValidateCheckDigit(IdNumberValue + IdNumberCheckDigit + BirthdateText + BirthdateCheckDigit + ExpirationText + ExpirationCheckDigit + StateCode + OptionalData[0], CompositeCheckDigit))
					{
						return true;
					}
					return false;
				}
				catch (ParseException)
				{
					return true;
				}
			}
		}
	}
}
