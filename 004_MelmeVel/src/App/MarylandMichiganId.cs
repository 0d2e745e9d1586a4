/*
 * Builds an expected ID from a last-name code, two name codes and a birth day number, then checks
 * candidate IDs against it. FromDLID returns null for Michigan magnetic-stripe records and
 * whenever the constructor raises DlidException. An ArgumentException for other issuers is passed
 * on to the caller. IsConsistentWith accepts an exact match, or a matching prefix whose last three
 * digits fall within a window around the birthdate.
 */
using System;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;
using AAMVA = MelmeVel.DLIDLib.AAMVA;
using UnitNormalization = MelmeVel.DLIDLib.UnitNormalization;

namespace App
{
  sealed partial class MarylandMichiganId : IdNumberCalculator
  {
    #region Fields

    public readonly Issuer IssuingState;
    public readonly DateTime IssueDate;
    public readonly az LastNameCode;
    public readonly int NameCodeFirst;
    public readonly int NameCodeSecond;
    public readonly int BirthDayOfYear;
    private DateTime _Birthdate;

    #endregion

    #region Constructors

    internal MarylandMichiganId(UnitNormalization.Name NameObj, DateTime Birthdate, Issuer Issuer, DateTime IssueDate)
    {
      IssuingState = Issuer;
      this.IssueDate = IssueDate;
      _Birthdate = Birthdate;
      LastNameCode = new az(NameObj.LastName, 4);
      LicenseConstants.ij(NameObj, ref NameCodeFirst, ref NameCodeSecond);
      // When the birthdate is not after DateTime.MinValue, BirthDayOfYear stays 0.
      if (DateTime.Compare(Birthdate, DateTime.MinValue) > 0)
        BirthDayOfYear = hn(Birthdate);

      switch (Issuer)
      {
        case Issuer.Maryland:
        case Issuer.Michigan:
          _Calc = String.Format(SharedState.Culture, StringTable.iv(17610), this.LastNameCode.ToString(), NameCodeFirst, NameCodeSecond, BirthDayOfYear);
          break;
        case Issuer.Minnesota:
          // Minnesota records are refused with DlidException when IssueDate is on or after the
          // fixed tick value. A default IssueDate of tick 0 passes this check.
          if (DateTime.Compare(IssueDate, new DateTime(632384928000000000L)) >= 0)
            throw new DlidException("Montana DLs issued berfore RevPoint 008 are not permitted to be processed with this library as they do not possess a DD segment that is needed to perform this validation.");
          _Calc = String.Format(SharedState.Culture, StringTable.iv(17610), this.LastNameCode.ToString(), NameCodeFirst, NameCodeSecond, BirthDayOfYear);
          break;
        default:
          throw new ArgumentException("This type of verification is not possible using this constructor. Use either Issuer as a parameter, or if necessary, the IssuedAsID parameter.", "Issuer");
      }
    }

    public static MarylandMichiganId FromDLID(AAMVA.DLID DLID)
    {
      // Stays at tick 0 unless a Minnesota PDF record carries an issue date.
      DateTime IssuedDate = new DateTime();

      AAMVA.DLID_PDF IsPDFObj = DLID as AAMVA.DLID_PDF;

      switch (DLID.Issuer)
      {
        case Issuer.Minnesota:
          if (IsPDFObj != null)
          {
            if (IsPDFObj.IssueDate != null)
              IssuedDate = IsPDFObj.IssueDate.Value;
          }
          break;
        case Issuer.Michigan:
          if (DLID is AAMVA.DLID_Mag)
            return null;
          break;
      }

      try
      {
        return new MarylandMichiganId(DLID.Name, DLID.Birthdate, DLID.Issuer, IssuedDate);
      }
      catch (DlidException)
      {
        return null;
      }
    }
    #endregion

    #region Methods

    public override bool IsConsistentWith(string IdNumber)
    {
      if (String.IsNullOrEmpty(IdNumber))
        throw new ArgumentException("Driver's licence number may not be null.", "IdNumber");

      if (IdNumber.Length < 13)
        return false;

      string BareID = IdNumber.Replace("-", "").Replace(" ", "").ToUpper(SharedState.Culture);
      if (String.Compare(BareID, _Calc, StringComparison.Ordinal) == 0)
        return true;
      // Everything except the last three characters must be a prefix of _Calc. Those three
      // characters are then read as a number.
      if (!_Calc.StartsWith(Strings.Left(BareID, BareID.Length - 3)))
        return false;

      int DocCount = int.Parse(BareID.Substring(BareID.Length - 3), SharedState.Culture);

      // The window runs from one past the value for the day before the birthdate to one below the
      // value for the day after. It widens to 0 on January 1 and to 999 on December 31. Example:
      // with 100 for the day before and 102 for the day after, only 101 is accepted.
      int StartNumber;
      if (_Birthdate.Month == 1 && _Birthdate.Day == 1)
        StartNumber = 0;
      else
        StartNumber = hn(_Birthdate.AddDays(-1)) + 1;

      int EndNumber;
      if (_Birthdate.Month == 12 && _Birthdate.Day == 31)
        EndNumber = 999;
      else
        EndNumber = hn(_Birthdate.AddDays(1)) - 1;

      if (DocCount >= StartNumber && DocCount <= EndNumber)
        return true;

      return false;
    }

    #endregion
  }
}
