/*
 * Encodes name and personal data into an expected ID and compares candidate IDs with it. The
 * public constructor builds _Calc from the last initial, name-derived digit groups, a
 * middle-initial code, a month code offset for females, two year digits and an eye-color number. A
 * private constructor instead splits an existing bare ID into the same fields at fixed positions.
 * IsConsistentWith tries an exact match first, then passes the split-up candidate to ic.
 */
using System;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;
using AAMVA = MelmeVel.DLIDLib.AAMVA;
using UnitNormalization = MelmeVel.DLIDLib.UnitNormalization;

namespace App
{
  sealed partial class NewJerseyId : IdNumberCalculator
  {
    #region Fields

    public readonly char LastNameInitial;
    public readonly int LastNameDigits;
    public readonly int FirstNameDigits;
    public readonly byte MiddleInitialCode;
    public readonly byte BirthMonthCode;
    public readonly byte BirthYearDigits;
    public readonly byte EyeColorCode;
    private UnitNormalization.Name _NameObj;

    #endregion

    #region Constructors
    internal NewJerseyId(UnitNormalization.Name NameObj, DateTime Birthdate, UnitNormalization.Gender Gender, UnitNormalization.EyeColor EyeColor)
    {
      _NameObj = NameObj;
      // LastName and FirstName must be non-empty. The four last-name digits come from the letters
      // after the initial.
      LastNameInitial = NameObj.LastName[0];
      LastNameDigits = ic(NameObj.LastName.Substring(1), 4);
      FirstNameDigits = ic(NameObj.FirstName, 3);
      // Without middle names, MiddleInitialCode stays 0.
      if (!String.IsNullOrEmpty(NameObj.MiddleNames))
        MiddleInitialCode = yt(NameObj.MiddleNames[0]);

      Byte MonthValue = (Byte)Birthdate.Month;
      // Only Female shifts the month by 50, so a March birthdate gives 3 for other genders and 53
      // for Female.
      switch (Gender)
      {
        case UnitNormalization.Gender.Female:
          MonthValue += 50;
          break;
      }

      BirthMonthCode = MonthValue;

      BirthYearDigits = Byte.Parse(Strings.Right(String.Format(SharedState.Culture, StringTable.iv(17117), Birthdate.Year), 2));
      // Black through Green map to 1 through 6, and any other eye color leaves EyeColorCode at 0.
      switch (EyeColor)
      {
        case (UnitNormalization.EyeColor.Black):
          EyeColorCode = 1;
          break;
        case (UnitNormalization.EyeColor.Brown):
          EyeColorCode = 2;
          break;
        case (UnitNormalization.EyeColor.Gray):
          EyeColorCode = 3;
          break;
        case (UnitNormalization.EyeColor.Blue):
          EyeColorCode = 4;
          break;
        case (UnitNormalization.EyeColor.Hazel):
          EyeColorCode = 5;
          break;
        case (UnitNormalization.EyeColor.Green):
          EyeColorCode = 6;
          break;
      }

      _Calc = String.Format(SharedState.Culture, StringTable.iv(18171), this.LastNameInitial, LastNameDigits, FirstNameDigits, MiddleInitialCode, BirthMonthCode, BirthYearDigits, EyeColorCode);
    }

    private NewJerseyId(string CalcVal)
    {
      // Fixed layout of the bare ID: position 0 is the initial, 1–4 the last-name digits, 5–7 the
      // first-name digits, 8–9 the middle code, 10–11 the month code, 12–13 the year digits, and
      // 14 onward the eye code. Input shorter than 15 characters throws, and non-digits in these
      // ranges make Parse throw FormatException.
      LastNameInitial = CalcVal[0];
      LastNameDigits = int.Parse(CalcVal.Substring(1, 4), SharedState.Culture);
      FirstNameDigits = int.Parse(CalcVal.Substring(5, 3), SharedState.Culture);
      MiddleInitialCode = Byte.Parse(CalcVal.Substring(8, 2));
      BirthMonthCode = Byte.Parse(CalcVal.Substring(10, 2));
      BirthYearDigits = Byte.Parse(CalcVal.Substring(12, 2));
      EyeColorCode = Byte.Parse(CalcVal.Substring(14));

      _Calc = String.Format(SharedState.Culture, StringTable.iv(18171), this.LastNameInitial, LastNameDigits, FirstNameDigits, MiddleInitialCode, BirthMonthCode, BirthYearDigits, EyeColorCode);
    }

    private NewJerseyId(UnitNormalization.Name NameObj, string CalcVal)
    {
      LastNameInitial = NameObj.LastName[0];
      LastNameDigits = ic(NameObj.LastName.Substring(1), 4);
      FirstNameDigits = ic(NameObj.FirstName, 3);
      if (!String.IsNullOrEmpty(NameObj.MiddleNames))
        MiddleInitialCode = yt(NameObj.MiddleNames[0]);
      BirthMonthCode = Byte.Parse(CalcVal.Substring(10, 2));
      BirthYearDigits = Byte.Parse(CalcVal.Substring(12, 2));
      EyeColorCode = Byte.Parse(CalcVal.Substring(14));
      _Calc = String.Format(SharedState.Culture, StringTable.iv(18171), this.LastNameInitial, LastNameDigits, FirstNameDigits, MiddleInitialCode, BirthMonthCode, BirthYearDigits, EyeColorCode);
    }

    /// <summary>
    /// Only Issuer.NewJersey is accepted, and any other issuer throws ArgumentException.
    /// </summary>
    public static NewJerseyId FromDLID(AAMVA.DLID DLID)
    {
      switch (DLID.Issuer)
      {
        case Issuer.NewJersey:
          return new NewJerseyId(DLID.Name, DLID.Birthdate, DLID.Gender, DLID.EyeColor);
        default:
          throw new ArgumentException("Only New Jersey licences are verifiable through this method. Use one of the other FromDLID functions to validate records for other issuers/jurisdictions.", "Issuer");
      }
    }
    #endregion

    #region Methods

    public override bool IsConsistentWith(string IdNumber)
    {
      if (String.IsNullOrEmpty(IdNumber))
        throw new ArgumentException("Driver's licence number may not be null.", "IdNumber");

      // Checked on the raw input, before hyphens and spaces are removed.
      if (IdNumber.Length < 15)
        return false;

      string BareID = IdNumber.Replace("-", "").Replace(" ", "").ToUpper(SharedState.Culture);

      // An exact ordinal match returns true. Otherwise the bare ID is split by the private
      // constructor and the result of ic on that object decides, so a bare ID that cannot be split
      // throws from parsing.
      if (String.Compare(_Calc, BareID, StringComparison.Ordinal) == 0)
        return true;
      else if (ic(new NewJerseyId(BareID)))
        return true;

      return false;
    }
    #endregion
  }
}
