/*
 * Checks whether a printed license or ID number agrees with the holder's name, birthdate and other
 * card data, using one IdNumberBase subclass per numbering scheme. Each constructor computes the
 * expected number into _Calc. A static FromDLID usually picks the needed fields from a DLID.
 * IsConsistentWith normalizes a given number, compares it exactly, and then applies a looser rule
 * of its own scheme. CounterfeitChecker passes only DLID_PDF objects on to
 * GetKnownCounterfeitReasons, and two small exception types carry issuer-rule and date-range
 * failures.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MelmeVel.DLIDLib.Validation;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib;

namespace DriverLicense
{
	sealed partial class CounterfeitChecker
    {
		public CounterfeitChecker()
        {
        }
		
		public static CounterfeitReasons IsCounterfeit(IIdentification ID)
        {
            // Any other type, and null (for which the is test is false), returns None without
            // inspection.
            if (ID is MelmeVel.DLIDLib.AAMVA.DLID_PDF)
			{
                return CounterfeitChecker.GetKnownCounterfeitReasons((MelmeVel.DLIDLib.AAMVA.DLID_PDF)(ID));
			}
            return CounterfeitReasons.None;
		}
	}
	
	sealed class IssuerRuleException : DLIDLibException
    {
		internal IssuerRuleException(string Message = null) : base(Message)
        {
        }
	}

	sealed class BirthdateRangeException : DLIDLibException
    {
		internal BirthdateRangeException(string Message) : base(Message)
        {
        }
	}

	sealed partial class StateFormatIdNumber : IdNumberBase
    {
		/// <summary>
		/// NameKey is a four-character Soundex of the last name. BirthYear and DateCode stay zero
		/// when Birthdate is DateTime.MinValue, so a missing birthdate still yields a number, with
		/// "00" and "000" in those positions.
		/// </summary>
		internal StateFormatIdNumber(Name Name, DateTime Birthdate, Gender Gender, Issuer Issuer, DLIDType DLIDType)
        {
			this.Issuer = Issuer;
			this.IdType = DLIDType;
			this._Name = Name;
			this._Birthdate = Birthdate;
			this._Gender = Gender;
			this.NameKey = new Soundex(Name.LastName, 4);
			this.NameCode = GetNameCode(Name.FirstName, Name.MiddleNames);
			if (DateTime.Compare(Birthdate, DateTime.MinValue) > 0)
            {
				this.BirthYear = byte.Parse(Strings.Right(string.Format(LicensingModule.Culture, "{0:yyyy}", Birthdate.Year), 2));
				this.DateCode = GetDateCode(Birthdate, Gender, Issuer);
			}
			// Florida and Wisconsin share one layout, although Florida state IDs are refused
			// first. Illinois licenses use the same layout. Illinois state IDs put the Soundex
			// numeric part first and its letter last. Any other Illinois type returns with _Calc
			// unset.
			switch (Issuer)
            {
			case Issuer.Florida:
			case Issuer.Wisconsin:
				if (Issuer == Issuer.Florida && DLIDType == DLIDType.StateID)
                {
					throw new IssuerRuleException("State ID numbers from this issuer are not calculated from name and birthdate.");
				}
				// Widths are fixed by zero padding. For example, NameCode 123, BirthYear 7 and
				// DateCode 42 print as "0123", "07" and "042" after the Soundex text.
				this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:00}{3:000}", new object[]
				{
					this.NameKey.ToString(),
					this.NameCode,
					this.BirthYear,
					this.DateCode
				});
				return;
			case Issuer.Illinois:
				if (DLIDType == DLIDType.License)
				{
					this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:00}{3:000}", new object[]
					{
						this.NameKey.ToString(),
						this.NameCode,
						this.BirthYear,
						this.DateCode
					});
					return;
				}
				if (DLIDType == DLIDType.StateID)
				{
					this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:00}{3:000}{4}", new object[]
					{
						this.NameKey.CodeValue.ToString(LicensingModule.Culture),
						this.NameCode,
						this.BirthYear,
						this.DateCode,
						this.NameKey.FirstLetter
					});
					return;
				}
				return;
			}
            var message = "dependency cálculo MelmeVel.DLIDLib.Issuer emisor no soportado";
            // Every issuer not matched by the switch ends here.
            throw new ArgumentException(message, nameof(Issuer));
		}
		
		public static StateFormatIdNumber FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
		{
			return new StateFormatIdNumber(DLID.Name, DLID.Birthdate, DLID.Gender, DLID.Issuer, DLID.DLIDType);
		}
		
		public override bool IsConsistentWith(string IdNumber)
		{
			bool result;
			// The 12-character minimum is checked before dashes are removed. Letters are then
			// upper-cased before the comparison.
			if (IdNumber.Length >= 12)
			{
				string text = IdNumber.Replace("-", "").ToUpper(LicensingModule.Culture);
				if (this.IsSameNumber(text, this._Calc))
				{
					result = true;
				}
				else
				{
					// When the first match fails, the number is rebuilt from the name after
					// passing it through JoinFamilyNameParticle and compared again, so a second
					// name form can also count as consistent.
					result = this.IsSameNumber(text, new StateFormatIdNumber(ConfigurationModule.JoinFamilyNameParticle(this._Name), this._Birthdate, this._Gender, this.Issuer, this.IdType).ToString());
				}
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		public readonly Issuer Issuer;

		public readonly DLIDType IdType;

		/// <summary>
		/// The name, birthdate and gender are kept so that IsConsistentWith can build a second
		/// number from an adjusted name.
		/// </summary>
		private Name _Name;

		public readonly Soundex NameKey;

		public readonly int NameCode;

		public readonly byte BirthYear;

		public readonly int DateCode;

		private DateTime _Birthdate;

		private Gender _Gender;
	}

	sealed partial class DateCodedIdNumber : IdNumberBase
    {
		/// <summary>
		/// GetNameCodes fills FirstCode and MiddleCode through ref, and BirthdateCode stays zero
		/// for a MinValue birthdate. Maryland, Michigan and Minnesota share one layout. Minnesota
		/// first throws BirthdateRangeException when IssueDate is on or after a fixed cutoff given
		/// in ticks.
		/// </summary>
		internal DateCodedIdNumber(Name Name, DateTime Birthdate, Issuer Issuer, DateTime IssueDate)
        {
			this.Issuer = Issuer;
			this.IssueDate = IssueDate;
			this._Birthdate = Birthdate;
			this.NameKey = new Soundex(Name.LastName, 4);
			ConfigurationModule.GetNameCodes(Name, ref this.FirstCode, ref this.MiddleCode);
			if (DateTime.Compare(Birthdate, DateTime.MinValue) > 0)
            {
				this.BirthdateCode = GetDateCode(Birthdate);
			}
			if (Issuer == Issuer.Maryland || Issuer == Issuer.Michigan)
			{
				this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:00}{3:000}", new object[]
				{
					this.NameKey.ToString(),
					this.FirstCode,
					this.MiddleCode,
					this.BirthdateCode
				});
				return;
			}
			if (Issuer == Issuer.Minnesota)
            {
				if (DateTime.Compare(IssueDate, new DateTime(632384928000000000L)) >= 0)
				{
					throw new BirthdateRangeException("Dependency Birthdate <= 12/31/2006 Minnesota pre-dependency licenses");
				}
				this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:00}{3:000}", new object[]
				{
					this.NameKey.ToString(),
					this.FirstCode,
					this.MiddleCode,
					this.BirthdateCode
				});
				return;
			}
            var message = "dependency cálculo MelmeVel.DLIDLib.Issuer emisor no soportado";
            throw new ArgumentException(message, nameof(Issuer));
		}
		
		public static DateCodedIdNumber FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
		{
			// Only Minnesota uses IssueDate, taken from a DLID_PDF when one is present. Otherwise
			// it stays default(DateTime), which lies before the cutoff, so the Minnesota check
			// passes.
			DateTime issueDate = default(DateTime);
			DateCodedIdNumber result;
			if (DLID.Issuer == Issuer.Minnesota)
			{
				if (DLID is MelmeVel.DLIDLib.AAMVA.DLID_PDF)
                {
					MelmeVel.DLIDLib.AAMVA.DLID_PDF dlid_PDF = (MelmeVel.DLIDLib.AAMVA.DLID_PDF)(DLID);
					if (dlid_PDF.IssueDate.HasValue)
                    {
						issueDate = dlid_PDF.IssueDate.Value;
					}
				}
			}
			else if (DLID.Issuer == Issuer.Michigan && DLID is MelmeVel.DLIDLib.AAMVA.DLID_Mag)
			{
				// Michigan magnetic-stripe data gets no number at all.
				result = null;
				return result;
			}
            try
			{
				result = new DateCodedIdNumber(DLID.Name, DLID.Birthdate, DLID.Issuer, issueDate);
			}
			catch (BirthdateRangeException)
            {
				// A date-range refusal yields null here instead of an exception.
				result = null;
			}
			return result;
		}
		
		public override bool IsConsistentWith(string IdNumber)
		{
			var message = "Invalid ID Number";
            if (string.IsNullOrEmpty(IdNumber))
            {
				throw new ArgumentException(message, "IdNumber");
			}
			// The 13-character minimum is checked before dashes and spaces are removed.
			if (IdNumber.Length >= 13)
            {
				string text = IdNumber.Replace("-", "").Replace(" ", "").ToUpper(LicensingModule.Culture);
				if (Operators.CompareString(text, this._Calc, false) == 0)
                {
					return true;
				}
				// After an exact miss, a number whose text without its last three characters is a
				// prefix of _Calc is checked again, with those three characters read as a printed
				// date code.
				if (this._Calc.StartsWith(Strings.Left(text, checked(text.Length - 3))))
				{
					// int.Parse throws FormatException if the last three characters are not
					// digits.
					int printedCode = int.Parse(text.Substring(checked(text.Length - 3)), LicensingModule.Culture);
					int lowerBound;
					// The code passes when it lies strictly between the codes of the neighbouring
					// days. On January 1 and December 31 the bounds become 0 and 999, so no
					// neighbour from another year is computed. Example: if the previous day codes
					// to 100 and the next day to 110, printed codes 101 through 109 are accepted.
					if (this._Birthdate.Month == 1 && this._Birthdate.Day == 1)
                    {
						lowerBound = 0;
					}
					else
					{
						lowerBound = checked(GetDateCode(this._Birthdate.AddDays(-1.0)) + 1);
					}
					int upperBound;
					if (this._Birthdate.Month == 12 && this._Birthdate.Day == 31)
					{
						upperBound = 999;
					}
					else
					{
						upperBound = checked(GetDateCode(this._Birthdate.AddDays(1.0)) - 1);
					}
					if (printedCode >= lowerBound && printedCode <= upperBound)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		public readonly Issuer Issuer;

		public readonly DateTime IssueDate;

		public readonly Soundex NameKey;

		public readonly int FirstCode;

		public readonly int MiddleCode;

		public readonly int BirthdateCode;

		/// <summary>
		/// The birthdate is kept for the neighbouring-day bounds in IsConsistentWith.
		/// </summary>
		private DateTime _Birthdate;
	}

	sealed class NewHampshireIdNumber : IdNumberBase
    {
		/// <summary>
		/// The number is built from a two-digit month, the first and last letters of the last name,
		/// the first-name initial, a two-digit year and a two-digit day. For example, March 7 puts
		/// "03" at the start and "07" at the end. An empty last or first name makes the indexing
		/// throw.
		/// </summary>
		internal NewHampshireIdNumber(Name Name, DateTime Birthdate)
        {
			this.BirthMonth = checked((byte)Birthdate.Month);
			this.LastNameInitial = Name.LastName[0];
			this.LastNameFinal = Name.LastName[checked(Name.LastName.Length - 1)];
			this.FirstNameInitial = Name.FirstName[0];
			this.BirthYear = byte.Parse(Strings.Right(string.Format(LicensingModule.Culture, "{0:yyyy}", Birthdate.Year), 2));
			this.BirthDay = checked((byte)Birthdate.Day);
			this._Calc = string.Format(LicensingModule.Culture, "{0:00}{1}{2}{3:0}{4:00}{5:00}", new object[]
			{
				this.BirthMonth,
				this.LastNameInitial,
				this.LastNameFinal,
				this.FirstNameInitial,
				this.BirthYear,
				this.BirthDay
			});
		}

		public static NewHampshireIdNumber FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
		{
			// Any other issuer throws ArgumentException.
			if (DLID.Issuer == Issuer.NewHampshire)
            {
				return new NewHampshireIdNumber(DLID.Name, DLID.Birthdate);
			}
            var message = "corresponde Issuer co este clase";
            throw new ArgumentException(message, nameof(DLID));
		}
		
		public override bool IsConsistentWith(string IdNumber)
		{
			var message = "Invalid ID Number";
            if (string.IsNullOrEmpty(IdNumber))
            {
                throw new ArgumentException(message, nameof(IdNumber));
            }
			bool result;
			// The number passes when, after dashes are dropped and letters upper-cased, it starts
			// with _Calc, so trailing characters are ignored. Input under 9 characters before
			// normalizing fails.
			if (IdNumber.Length >= 9)
			{
				string text = IdNumber.Replace("-", "").ToUpper(LicensingModule.Culture);
				result = text.StartsWith(this._Calc);
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		public readonly byte BirthMonth;
		
		public readonly char LastNameInitial;
		
		public readonly char LastNameFinal;
		
		public readonly char FirstNameInitial;
		
		public readonly byte BirthYear;
		
		public readonly byte BirthDay;
	}

	sealed partial class NewJerseyIdNumber : IdNumberBase
        {
		public readonly char LastNameInitial;

		public readonly int LastNameCode;
		
		public readonly int FirstNameCode;
		
		public readonly byte MiddleInitialCode;
		
		public readonly byte MonthCode;
		
		public readonly byte YearCode;
		
		public readonly byte EyeColorCode;
		private Name _Name;
		
		/// <summary>
		/// Only the last-name characters after the initial feed LastNameCode. MiddleInitialCode
		/// stays zero without a middle name. For females 50 is added to the month, so June gives
		/// 56.
		/// </summary>
		internal NewJerseyIdNumber(Name Name, DateTime Birthdate, Gender Gender, EyeColor EyeColor)
        {
			this._Name = Name;
			this.LastNameInitial = Name.LastName[0];
			// Only the last-name characters after the initial are coded. GetSoundexDigits is
			// given the widths 4 and 3 used in the format string below.
			this.LastNameCode = GetSoundexDigits(Name.LastName.Substring(1), 4);
			this.FirstNameCode = GetSoundexDigits(Name.FirstName, 3);
			if (!string.IsNullOrEmpty(Name.MiddleNames))
            {
				this.MiddleInitialCode = GetMiddleInitialCode(Name.MiddleNames[0]);
			}
			this.MonthCode = checked((byte)(Birthdate.Month + ((Gender == Gender.Female) ? 50 : 0)));
			this.YearCode = byte.Parse(Strings.Right(string.Format(LicensingModule.Culture, "{0:yyyy}", Birthdate.Year), 2));
			// Eye colors not listed leave EyeColorCode at zero.
			switch (EyeColor)
            {
			case EyeColor.Black:
				this.EyeColorCode = 1;
				break;
			case EyeColor.Brown:
				this.EyeColorCode = 2;
				break;
			case EyeColor.Gray:
				this.EyeColorCode = 3;
				break;
			case EyeColor.Blue:
				this.EyeColorCode = 4;
				break;
			case EyeColor.Hazel:
				this.EyeColorCode = 5;
				break;
			case EyeColor.Green:
				this.EyeColorCode = 6;
				break;
			}
			this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:000}{3:000}{4:00}{5:00}", new object[]
			{
				this.LastNameInitial,
				this.LastNameCode,
				this.FirstNameCode,
				this.MiddleInitialCode,
				this.MonthCode,
				this.YearCode,
				this.EyeColorCode
			});
		}
		
		/// <summary>
		/// Reads fixed positions from a normalized number: one letter, then 4, 3, 2, 2 and 2
		/// digits, with everything from index 14 on taken as the eye code. Fewer than 15 characters
		/// or non-digit text makes Substring or Parse throw.
		/// </summary>
		private NewJerseyIdNumber(string IdNumber)
        {
			this.LastNameInitial = IdNumber[0];
			this.LastNameCode = int.Parse(IdNumber.Substring(1, 4), LicensingModule.Culture);
			this.FirstNameCode = int.Parse(IdNumber.Substring(5, 3), LicensingModule.Culture);
			this.MiddleInitialCode = byte.Parse(IdNumber.Substring(8, 2));
			this.MonthCode = byte.Parse(IdNumber.Substring(10, 2));
			this.YearCode = byte.Parse(IdNumber.Substring(12, 2));
			this.EyeColorCode = byte.Parse(IdNumber.Substring(14));
			this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:000}{3:000}{4:00}{5:00}", new object[]
			{
				this.LastNameInitial,
				this.LastNameCode,
				this.FirstNameCode,
				this.MiddleInitialCode,
				this.MonthCode,
				this.YearCode,
				this.EyeColorCode
			});
		}
		
		/// <summary>
		/// Takes the initial and the last-name, first-name and middle-initial codes from the name.
		/// The month, year and eye fields are copied from the printed number.
		/// </summary>
		private NewJerseyIdNumber(Name Name, string IdNumber)
        {
			this.LastNameInitial = Name.LastName[0];
			this.LastNameCode = GetSoundexDigits(Name.LastName.Substring(1), 4);
			this.FirstNameCode = GetSoundexDigits(Name.FirstName, 3);
			if (!string.IsNullOrEmpty(Name.MiddleNames))
            {
				this.MiddleInitialCode = GetMiddleInitialCode(Name.MiddleNames[0]);
			}
			this.MonthCode = byte.Parse(IdNumber.Substring(10, 2));
			this.YearCode = byte.Parse(IdNumber.Substring(12, 2));
			this.EyeColorCode = byte.Parse(IdNumber.Substring(14));
			this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:000}{3:000}{4:00}{5:00}", new object[]
			{
				this.LastNameInitial,
				this.LastNameCode,
				this.FirstNameCode,
				this.MiddleInitialCode,
				this.MonthCode,
				this.YearCode,
				this.EyeColorCode
			});
		}

		public static NewJerseyIdNumber FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
		{
			if (DLID.Issuer == Issuer.NewJersey)
			{
				return new NewJerseyIdNumber(DLID.Name, DLID.Birthdate, DLID.Gender, DLID.EyeColor);
			}
            var message = "corresponde Issuer co este clase";
            throw new ArgumentException(message, nameof(DLID));
		}
		
		public override bool IsConsistentWith(string IdNumber)
		{
			var message = "Invalid ID Number";
            if (string.IsNullOrEmpty(IdNumber))
            {
                throw new ArgumentException(message, nameof(IdNumber));

            }
			// A second check through MatchesNameAndBirth on the parsed number is tried only when
			// the exact string comparison fails.
			if (IdNumber.Length >= 15)
            {
				string text = IdNumber.Replace("-", "").Replace(" ", "").ToUpper(LicensingModule.Culture);
				if (Operators.CompareString(this._Calc, text, false) == 0)
                {
					return true;
				}
				if (this.MatchesNameAndBirth(new NewJerseyIdNumber(text)))
				{
					return true;
				}
			}
			return false;
		}
	}

	sealed partial class OntarioIdNumber : IdNumberBase
    {
		/// <summary>
		/// At most four characters after the initial are coded, fewer for short names; a one-letter
		/// last name passes 0. FirstNameCode is always zero here, and for females 50 is added to
		/// the month. The layout is 1 + 4 + 4 + 2 + 2 + 2 = 15 characters.
		/// </summary>
		internal OntarioIdNumber(Name Name, DateTime Birthdate, Gender Gender)
        {
			this.LastNameInitial = Name.LastName[0];
			this.LastNameCode = GetSoundexDigits(Name.LastName.Substring(1), Math.Min(checked(Name.LastName.Length - 1), 4));
			this.FirstNameCode = 0;
			this.YearCode = byte.Parse(Strings.Right(string.Format(LicensingModule.Culture, "{0:yyyy}", Birthdate.Year), 2));
			this.MonthCode = checked((byte)Birthdate.Month);
			this.DayCode = checked((byte)Birthdate.Day);
			this.Gender = Gender;
			if (Gender == Gender.Female)
			{
				this.MonthCode = checked((byte)(this.MonthCode + 50));
			}
			this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:0000}{3:00}{4:00}{5:00}", new object[]
			{
				this.LastNameInitial,
				this.LastNameCode,
				this.FirstNameCode,
				this.YearCode,
				this.MonthCode,
				this.DayCode
			});
		}
		
		private OntarioIdNumber(string IdNumber)
        {
			this.LastNameInitial = IdNumber[0];
			this.LastNameCode = int.Parse(IdNumber.Substring(1, 4), LicensingModule.Culture);
			this.FirstNameCode = int.Parse(IdNumber.Substring(5, 4), LicensingModule.Culture);
			this.YearCode = byte.Parse(IdNumber.Substring(9, 2));
			this.MonthCode = byte.Parse(IdNumber.Substring(11, 2));
			this.DayCode = byte.Parse(IdNumber.Substring(13, 2));
			// A month code above 50 marks the holder as female; otherwise Gender keeps its default
			// value.
			if (this.MonthCode > 50)
            {
				this.Gender = Gender.Female;
			}
			this._Calc = string.Format(LicensingModule.Culture, "{0}{1:0000}{2:0000}{3:00}{4:00}{5:00}", new object[]
			{
				this.LastNameInitial,
				this.LastNameCode,
				this.FirstNameCode,
				this.YearCode,
				this.MonthCode,
				this.DayCode
			});
		}

		public static OntarioIdNumber FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
		{
			if (DLID.Issuer == Issuer.Ontario)
			{
				return new OntarioIdNumber(DLID.Name, DLID.Birthdate, DLID.Gender);
			}
            var message = "corresponde Issuer co este clase";
            throw new ArgumentException(message, nameof(DLID));
		}
		
		public override bool IsConsistentWith(string IdNumber)
		{
			var message = "Invalid ID Number";
            if (string.IsNullOrEmpty(IdNumber))
            {
                throw new ArgumentException(message, nameof(IdNumber));
            }
			bool result;
			// Only dashes are removed here, not spaces. After an exact miss the number is parsed
			// and accepted when the initial, last-name code, year, month and day all agree. The
			// first-name code and gender are not compared, so any four digits at positions 5 to 8
			// pass.
			if (IdNumber.Length >= 15)
			{
				string text = IdNumber.Replace("-", "").ToUpper(LicensingModule.Culture);
				if (Operators.CompareString(this._Calc, text, false) == 0)
                {
					result = true;
				}
				else
				{
					OntarioIdNumber parsed = new OntarioIdNumber(text);
					if (this.LastNameInitial != parsed.LastNameInitial)
                    {
						result = false;
					}
					else if (this.LastNameCode != parsed.LastNameCode)
					{
						result = false;
					}
					else if (this.YearCode != parsed.YearCode)
					{
						result = false;
					}
					else if (this.MonthCode != parsed.MonthCode)
					{
						result = false;
					}
					else if (this.DayCode != parsed.DayCode)
					{
						result = false;
					}
					else
					{
						result = true;
					}
				}
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		public readonly char LastNameInitial;
		
		public readonly int LastNameCode;
		
		public readonly int FirstNameCode;
		
		public readonly byte YearCode;
		
		public readonly byte MonthCode;
		
		public readonly byte DayCode;
		
		public readonly Gender Gender;
	}

	/// <summary>
	/// Carries a string-to-string dictionary, created empty by the constructor, that callers can
	/// fill through Context with key and value details before throwing.
	/// </summary>
	sealed class ContextualException : ApplicationException
    {
		private Dictionary<string, string> _Context;
		
		public ContextualException(string Message) : base(Message)
        {
			this._Context = new Dictionary<string, string>();
		}
		
		public Dictionary<string, string> Context
		{
			get
			{
				return this._Context;
			}
		}
	}
}
