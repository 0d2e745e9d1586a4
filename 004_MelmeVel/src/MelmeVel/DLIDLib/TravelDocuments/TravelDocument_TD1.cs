using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.TravelDocuments
{
	
	public sealed class TravelDocument_TD1 : TravelDocument
	{
		
		private string[] OptionalData;
		
		private byte CompositeCheckDigit;
		
		internal TravelDocument_TD1(string mrz)
		{
			OptionalData = new string[2];
			string[] array = mrz.Split('\r');
			if (array.Length != 3)
			{
				throw new InvalidFormatException(string.Format(StringTable.iv(7876), array.Length));
			}
			try
			{
				if (array[0].Length != 30)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(7967), array[0].Length));
				}
				FieldParser parser = new FieldParser(array[0]);
				DocumentCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				// Accepts the code if it occurs anywhere in the StringTable.iv(8058) value, so
				// this is a containment test, not an equality test.
				if (StringTable.iv(8058).IndexOf(DocumentCode) <= -1)
				{
					throw new InvalidFormatException(StringTable.iv(8065));
				}
				ClassCode = parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
				IssuerCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				IdNumberValue = parser.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
				IdNumberCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				// Whatever ParseData holds after the first 15 characters is stored untrimmed,
				// because the composite check uses it as read.
				OptionalData[0] = parser.ParseData;
				if (array[1].Length != 30)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(8136), array[1].Length));
				}
				parser = new FieldParser(array[1]);
				BirthdateText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				BirthdateCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				GenderCode = parser.EatChar();
				ExpirationText = parser.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
				ExpirationCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				NationalityCode = parser.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
				OptionalData[1] = parser.EatNextValue(11, FieldParser.TrimStyles.TrimBoth);
				CompositeCheckDigit = byte.Parse(parser.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
				if (array[2].Length != 30)
				{
					throw new InvalidFormatException(string.Format(StringTable.iv(8227), array[2].Length));
				}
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
				throw new ParseException(StringTable.iv(8318) + ex3.Message, ex3);
			}
		}
		
		/// <summary>
		/// A ClassCode equal to iv(5767) gives Invalid before DocumentCode is examined. Otherwise,
		/// DocumentCode iv(7873) yields CrewMemberCertificate only with ClassCode iv(2577).
		/// DocumentCode iv(2543) yields PassportCard with ClassCode iv(5764) and Invalid with
		/// iv(2577). Every other combination is Unknown.
		/// </summary>
		public override TravelDocumentType DocumentType
		{
			get
			{
				if (Operators.CompareString(ClassCode, StringTable.iv(5767), false) == 0)
				{
					return TravelDocumentType.Invalid;
				}
				string code = DocumentCode;
				if (Operators.CompareString(code, StringTable.iv(7873), false) == 0)
				{
					if (Operators.CompareString(ClassCode, StringTable.iv(2577), false) == 0)
					{
						return TravelDocumentType.CrewMemberCertificate;
					}
					return TravelDocumentType.Unknown;
				}
				if (Operators.CompareString(code, StringTable.iv(2577), false) == 0)
				{
					return TravelDocumentType.Unknown;
				}
				if (Operators.CompareString(code, StringTable.iv(2543), false) != 0)
				{
					return TravelDocumentType.Unknown;
				}
				string documentClass = ClassCode;
				if (Operators.CompareString(documentClass, StringTable.iv(5764), false) == 0)
				{
					return TravelDocumentType.PassportCard;
				}
				if (Operators.CompareString(documentClass, StringTable.iv(5767), false) == 0 || Operators.CompareString(documentClass, StringTable.iv(2577), false) == 0)
				{
					return TravelDocumentType.Invalid;
				}
				return TravelDocumentType.Unknown;
			}
		}
		
		/// <summary>
		/// Index 0 is the line-1 block and index 1 the line-2 block. Any other index throws
		/// IndexOutOfRangeException from the two-element array. Trailing '&lt;' is removed only in
		/// this view.
		/// </summary>
		[IndexerName("Optional")]
		public string this[int Index]
		{
			get
			{
				return OptionalData[Index].TrimEnd('<');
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
                    // Here OptionalData[0] follows the id digit and OptionalData[1] comes last.
                    // Both are the untrimmed text as stored, and each byte appends as its decimal
                    // text.
                    if (!ValidateCheckDigit(IdNumberValue + IdNumberCheckDigit + OptionalData[0] + BirthdateText + BirthdateCheckDigit + ExpirationText + ExpirationCheckDigit + OptionalData[1], CompositeCheckDigit))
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
