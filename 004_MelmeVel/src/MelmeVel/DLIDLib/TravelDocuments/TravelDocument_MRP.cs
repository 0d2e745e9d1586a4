using System;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.TravelDocuments
{
	
	public sealed class TravelDocument_MRP : TravelDocument
	{
		
		private string PersonalNumber;
		
		private byte PersonalNumberCheckDigit;
		
		private byte CompositeCheckDigit;
		
		internal TravelDocument_MRP(string mrz)
		{
			string[] array = mrz.Split('\r');
			if (array.Length != 2)
			{
				throw new InvalidFormatException(string.Format(StringTable.iv(6650), array.Length));
			}
			try
			{
				if (array[0].Length != 44)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(6741), array[0].Length));
				}
				FieldParser parser = new FieldParser(array[0]);
				DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				// Must equal the prefix CreateFromMrz tested when it chose this class. Any other
				// first character throws InvalidFormatException.
				if (Operators.CompareString(DocumentCode, StringTable.iv(5764), false) != 0)
				{
					throw new InvalidFormatException(StringTable.iv(6832));
				}
				ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				IssuerCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				// ParseData, read after the first 1+1+3 characters are eaten, becomes the name
				// with its trailing '<' removed.
				PrimaryIdentifier = parser.ParseData.TrimEnd('<');
				if (array[1].Length != 44)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(6903), array[1].Length));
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
				PersonalNumber = parser.EatNextValue(14, FieldParser.TrimStyles.TrimBoth);
				PersonalNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				CompositeCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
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
				throw new ParseException(StringTable.iv(6994) + ex3.Message, ex3);
			}
		}
		
		public override TravelDocumentType DocumentType
		{
			get
			{
				return TravelDocumentType.Passport;
			}
		}
		
		public string Personal
		{
			get
			{
				return PersonalNumber.TrimEnd('<');
			}
		}
		
		/// <summary>
		/// Adds two checks after the base ones. First the personal number is checked against its
		/// digit. Then the composite covers the id, birthdate, expiration and personal number, each
		/// followed by its digit as decimal text. Nationality and gender lie outside it. Any
		/// ParseException counts as invalid.
		/// </summary>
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
					if (!ValidateCheckDigit(PersonalNumber, PersonalNumberCheckDigit))
					{
						return true;
					}
                    if (!ValidateCheckDigit(IdNumberValue + IdNumberCheckDigit + BirthdateText + BirthdateCheckDigit + ExpirationText + ExpirationCheckDigit + PersonalNumber + PersonalNumberCheckDigit, CompositeCheckDigit))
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
