/*
 * Derives an expected ID prefix from a person's initials and birthdate and checks ID numbers
 * against it. The constructor formats the birth month, the first and last letters of the last
 * name, the first initial, a two-digit year and the day into _Calc. FromDLID accepts only
 * Issuer.NewHampshire records. IsConsistentWith removes hyphens, uppercases the input and tests
 * whether it starts with _Calc.
 */
using System;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;
using AAMVA = MelmeVel.DLIDLib.AAMVA;
using UnitNormalization = MelmeVel.DLIDLib.UnitNormalization;

namespace App
{
  sealed class InitialsBirthdateId : IdNumberCalculator
  {
    #region Fields

    public readonly byte BirthMonth;
    public readonly char LastNameFirstInitial;
    public readonly char LastNameFinalInitial;
    public readonly char FirstNameInitial;
    public readonly byte BirthYearShort;
    public readonly byte BirthDay;

    #endregion

    #region Constructors

    internal InitialsBirthdateId(UnitNormalization.Name NameObj, DateTime Birthdate)
    {
      BirthMonth = (Byte)Birthdate.Month;
      // LastName and FirstName must be non-empty, or indexing throws IndexOutOfRangeException.
      LastNameFirstInitial = NameObj.LastName[0];
      LastNameFinalInitial = NameObj.LastName[NameObj.LastName.Length - 1];
      FirstNameInitial = NameObj.FirstName[0];
      // Keeps the last two characters of the formatted year and parses them as a byte.
      BirthYearShort = Byte.Parse(Strings.Right(String.Format(SharedState.Culture, StringTable.iv(17117), Birthdate.Year), 2));
      BirthDay = (Byte)Birthdate.Day;
      _Calc = String.Format(SharedState.Culture, StringTable.iv(18029), BirthMonth, LastNameFirstInitial, LastNameFinalInitial, FirstNameInitial, BirthYearShort, BirthDay);
    }

    public static InitialsBirthdateId FromDLID(AAMVA.DLID DLID)
    {
      switch (DLID.Issuer)
      {
        case Issuer.NewHampshire:
          return new InitialsBirthdateId(DLID.Name, DLID.Birthdate);
        default:
          throw new ArgumentException("Only North Dakota licences are verifiable through this method. Use one of the other FromDLID functions to validate records for other issuers/jurisdictions.", "Issuer");
      }
    }
    #endregion

    #region Methods

    public override bool IsConsistentWith(string IdNumber)
    {
      if (String.IsNullOrEmpty(IdNumber))
        throw new ArgumentException("Driver's licence number may not be null.", "IdNumber");

      // The length test runs on the raw input, so hyphens count toward the minimum of 9.
      if (IdNumber.Length < 9)
        return false;

      string BareID = IdNumber.Replace("-", "").ToUpper(SharedState.Culture);
      if (BareID.StartsWith(_Calc))
        return true;

      return false;
    }
    #endregion
  }
}
