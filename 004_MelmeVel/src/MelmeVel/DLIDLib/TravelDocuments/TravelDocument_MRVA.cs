/*
 * Parses a two-line visa MRZ of 44 characters per line. The layout matches the passport parser up
 * to the expiration digit, followed by a 16-character optional block. There is no personal number
 * and no composite digit, so ChecksumInvalid is just the base three checks.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.TravelDocuments
{
	
	public sealed class TravelDocument_MRVA : TravelDocument
	{
		
		private string OptionalData;
		
		internal TravelDocument_MRVA(string mrz)
		{
			string[] array = mrz.Split('\r');

			if (array.Length != 2)
			{
				throw new InvalidFormatException(string.Format(StringTable.iv(7043), array.Length));
			}
			try
			{
				if (array[0].Length != 44)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(7136), array[0].Length));
				}
				FieldParser parser = new FieldParser(array[0]);
				DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				// Same code CreateFromMrz tested as the 89-character prefix for this class. Any
				// other first character throws InvalidFormatException.
				if (Operators.CompareString(DocumentCode, StringTable.iv(5767), false) != 0)
				{
					throw new InvalidFormatException(StringTable.iv(7229));
				}
				ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				IssuerCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				// The name text is ParseData after the five leading characters are eaten, minus
				// trailing '<'.
				PrimaryIdentifier = parser.ParseData.TrimEnd('<');
				if (array[1].Length != 44)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(7302), array[1].Length));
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
				// The widths 9+1+3+6+1+1+6+1+16 fill all 44 characters. Trailing '<' is stripped
				// here at parse time, so Optional returns the stored value as is.
				OptionalData = parser.EatNextValue(16, FieldParser.TrimStyles.TrimBoth).TrimEnd('<');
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
				throw new ParseException(StringTable.iv(7395) + ex3.Message, ex3);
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
				return OptionalData;
			}
		}
	}
}
