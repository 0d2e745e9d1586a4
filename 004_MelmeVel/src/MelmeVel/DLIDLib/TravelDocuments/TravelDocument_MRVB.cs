/*
 * Parses a two-line visa MRZ of 36 characters per line, which CreateFromMrz chooses from a
 * 73-character total. Field order matches the 44-character visa parser. Only the line width and
 * the 8-character optional block differ. There is no composite digit, so checksum validation is
 * the base class's three checks.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.TravelDocuments
{
	
	public sealed class TravelDocument_MRVB : TravelDocument
	{
		
		private string OptionalData;
		
		internal TravelDocument_MRVB(string mrz)
		{
			// Lines split on '\r' only, so two lines give 36+1+36 = 73 characters.
			string[] array = mrz.Split('\r');
			if (array.Length != 2)
			{
				throw new InvalidFormatException(string.Format(StringTable.iv(7446), array.Length));
			}
			try
			{
				if (array[0].Length != 36)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(7539), array[0].Length));
				}
				FieldParser parser = new FieldParser(array[0]);
				DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				// Requires the same code as the 44-character visa parser, although CreateFromMrz
				// picks this class by length alone.
				if (Operators.CompareString(DocumentCode, StringTable.iv(5767), false) != 0)
				{
					throw new InvalidFormatException(StringTable.iv(7632));
				}
				ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				IssuerCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				PrimaryIdentifier = parser.ParseData.TrimEnd('<');
				if (array[1].Length != 36)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(7729), array[1].Length));
				}
				parser = new FieldParser(array[1]);
				IdNumberValue = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
				IdNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				GenderCode = parser.EatChar();
				ExpirationText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				ExpirationCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				// The widths 9+1+3+6+1+1+6+1+8 add up to 36. The optional block keeps its '<'
				// fillers here, and Optional trims them on each read.
				OptionalData = parser.EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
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
				throw new ParseException(StringTable.iv(7822) + ex3.Message, ex3);
			}
		}
		
		public override TravelDocumentType DocumentType
		{
			get
			{
				return TravelDocumentType.Visa;
			}
		}
		
		public string Optional
		{
			get
			{
				return OptionalData.TrimEnd('<');
			}
		}
	}
}
