/*
 * Base type for machine-readable-zone travel documents. CreateFromMrz picks a subclass by total
 * text length and leading code. Each subclass constructor splits the text on '\r' and fills the
 * shared internal fields. The public properties convert those raw fields on every read.
 * ChecksumInvalid recomputes check digits with a 7-3-1 weighted sum, and subclasses add their own
 * extra and composite digits on top. Identification members that no field here holds return Empty
 * or Unknown values.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using App;
using Issuer = MelmeVel.DLIDLib.Issuer;

namespace MelmeVel.DLIDLib.TravelDocuments
{
	
	public abstract class TravelDocument : IIdentification
	{
		
		internal string DocumentCode;
		
		internal string ClassCode;
		
		internal string IssuerCode;
		
		internal string PrimaryIdentifier;
		
		internal string IdNumberValue;
		
		/// <summary>
		/// Holds the digit as read from the text. ChecksumInvalid compares it with the value
		/// recomputed from IdNumberValue, and the birthdate and expiration digits pair with their
		/// texts the same way.
		/// </summary>
		internal byte IdNumberCheckDigit;
		
		internal string NationalityCode;
		
		internal string BirthdateText;
		
		internal byte BirthdateCheckDigit;
		
		internal char GenderCode;
		
		internal string ExpirationText;
		
		internal byte ExpirationCheckDigit;
		
		public abstract TravelDocumentType DocumentType
		{
			get;
		}
		
		internal TravelDocument()
		{
		}
		
		public string Class
		{
			get
			{
				return ClassCode.TrimEnd('<');
			}
		}
		
		public string Issuer
		{
			get
			{
				return IssuerCode;
			}
		}
		
		public MelmeVel.DLIDLib.UnitNormalization.Name get_Name()
		{
			return new MelmeVel.DLIDLib.UnitNormalization.Name(NameParts2.ge(PrimaryIdentifier, IssuerCode), null);
		}
		
		public string get_IdNumber()
		{
			return IdNumberValue.TrimEnd('<');
		}
		
		public string Nationality
		{
			get
			{
				return NationalityCode;
			}
		}
		
		public DateTime Birthdate
		{
			get
			{
				// Parsed on every read, using a format from the string table and the current
				// culture (null provider). Text that doesn't match throws FormatException, and Age
				// passes that exception on.
				return DateTime.ParseExact(BirthdateText, StringTable.iv(5751), null);
			}
		}
		
		public MelmeVel.DLIDLib.UnitNormalization.Gender Gender
		{
			get
			{
				return ValueConverter.gk(Conversions.ToString(GenderCode));
			}
		}
		
		public DateTime ExpirationDate
		{
			get
			{
				return DateTime.ParseExact(ExpirationText, StringTable.iv(5751), null);
			}
		}
		
		/// <summary>
		/// Checks run in the order id, birthdate, expiration and stop at the first failure.
		/// ValidateCheckDigit throws instead of returning false, so the catch is what turns a
		/// mismatch into true.
		/// </summary>
		public virtual bool ChecksumInvalid
		{
			get
			{
				try
				{
					if (!ValidateCheckDigit(IdNumberValue, IdNumberCheckDigit)) {
						return true;
					}
					if (!ValidateCheckDigit(BirthdateText, BirthdateCheckDigit)) {
						return true;
					}
					if (!ValidateCheckDigit(ExpirationText, ExpirationCheckDigit)) {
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

		public IdType IdType
		{
			get
			{
				return IdType.TravelDocument;
			}
		}
		
		public int Age
		{
			get
			{
				return ValueConverter.gk(Birthdate);
			}
		}
		
		Issuer IIdentification.Issuer
		{
			get
			{
				return MelmeVel.DLIDLib.Issuer.Empty;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.Height IIdentification.Height
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.Height.Empty;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.Weight IIdentification.Weight
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.Weight.Empty;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.HairColor IIdentification.HairColor
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.HairColor.Unknown;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.EyeColor IIdentification.EyeColor
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.EyeColor.Unknown;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.Address IIdentification.Address
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.Address.Empty;
			}
		}
		
		/// <summary>
		/// Dispatch is by total length, which counts the '\r' separators: 89 = 2×44+1, 73 = 2×36+1
		/// and 92 = 3×30+2, matching the line lengths the constructors check. A length-89 text that
		/// starts with neither code, or any unlisted length, reaches the InvalidFormatException
		/// below.
		/// </summary>
		internal static TravelDocument CreateFromMrz(string mrz)
		{
			if (mrz.Length == 89)
			{
				if (mrz.StartsWith(StringTable.iv(5764)))
				{
					return new TravelDocument_MRP(mrz);
				}
				if (mrz.StartsWith(StringTable.iv(5767)))
				{
					return new TravelDocument_MRVA(mrz);
				}
			}
			else
			{
				if (mrz.Length == 73)
				{
					return new TravelDocument_MRVB(mrz);
				}
				if (mrz.Length == 92)
				{
					if (!mrz.StartsWith(StringTable.iv(4319)))
					{
						return new TravelDocument_TD1(mrz);
					}
					return new TravelDocument_FENRELIA(mrz);
				}
				else
				{
					if (mrz.Length == 77)
					{
						return new TravelDocument_TD2(mrz);
					}
				}
			}
			throw new InvalidFormatException(StringTable.iv(5770));
		}
		
		/// <summary>
		/// Never returns false: a mismatch or an unsupported character throws ParseException, which
		/// ChecksumInvalid reads as a failed check.
		/// </summary>
		protected static bool ValidateCheckDigit(string Data, byte Expected)
		{
			try
			{
				if (ComputeCheckDigit(Data) == Expected)
				{
					return true;
				}
				throw new ParseException(StringTable.iv(5829));
			}
			catch (ArgumentException ex)
			{
				ProjectData.SetProjectError(ex);
				ArgumentException ex2 = ex;
				// Wrapping CharValue's ArgumentException keeps every check failure inside
				// ParseException, the type ChecksumInvalid catches.
				throw new ParseException(StringTable.iv(5946) + ex2.Message);
			}
		}

		/// <summary>
		/// Weights cycle by position, starting with 7 at index 0. Example: "520727" gives 5×7 + 2×3
		/// + 0×1 + 7×7 + 2×3 + 7×1 = 103, so the digit is 3. An empty string yields 0.
		/// </summary>
		private static byte ComputeCheckDigit(string data)
		{
			int sum = 0;
            int[] weights = new int[] {7, 3, 1};
			int first = 0;
			int last = data.Length - 1;
			for (int i = first; i <= last; i++)
			{
				sum = checked(sum + CharValue(data[i]) * weights[i % 3]);
			}
			return (byte)(sum % 10);
		}
		
		/// <summary>
		/// Maps '&lt;' to 0, '0'–'9' to their value and 'A'–'Z' to 10–35 ('A' is Asc 65 − 55 = 10).
		/// Lowercase and any other character throw ArgumentException.
		/// </summary>
		private static byte CharValue(char c)
		{
			checked
			{
				if (c == '<')
				{
					return 0;
				}
				if (char.IsDigit(c))
				{
					return byte.Parse(Conversions.ToString(c));
				}
				if (Strings.Asc(c) >= 65 && Strings.Asc(c) <= 90)
				{
					return (byte)(Strings.Asc(c) - 55);
				}
				throw new ArgumentException(StringTable.iv(6086) + Conversions.ToString(c) + StringTable.iv(6161), StringTable.iv(2577));
			}
		}
	}
}
