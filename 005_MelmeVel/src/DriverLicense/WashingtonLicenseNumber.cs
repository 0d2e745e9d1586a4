/*
 * Builds an ID number from the last name, the initials and the birth date, then fills each '*'
 * position with a check digit from GetCheckDigit. IsConsistentWith accepts an exact match;
 * otherwise it recomputes the check digit from the supplied number and requires the result to
 * reproduce that number.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;

namespace DriverLicense
{
    internal sealed partial class WashingtonLicenseNumber : IdNumberBase
    {
        public readonly string NameCode; // The first five letters of the last name, right-padded with *
        public readonly char FirstInitial; // The first letter of the first name
        public readonly char MiddleInitial; // The first letter of the middle name
        public readonly int YearOffset; // The two-digit birth year subtracted from 100
        public readonly byte CheckDigit;
        public readonly char MonthCode; // The month
        public readonly char DayCode; // The day

        private static readonly string[] CheckTables = new string[] { "335345750284059027750286143514950859", "12357" };
        internal WashingtonLicenseNumber(MelmeVel.DLIDLib.UnitNormalization.Name name, System.DateTime birthdate)
        {
            // Last names under five characters are padded, e.g. "LEE" gives "LEE**"; those stars,
            // and a '*' used for a missing initial, are later replaced by the check digit.
            NameCode = Strings.Left(name.LastName, 5).PadRight(5, '*');

            if (name.FirstName.Length > 0) { FirstInitial = name.FirstName[0]; } else { FirstInitial = '*'; }

            if (!string.IsNullOrEmpty(name.MiddleNames) && name.MiddleNames.Length > 0) { MiddleInitial = name.MiddleNames[0]; } else { MiddleInitial = '*'; }

            // Born 1985 gives 100 - 85 = 15; a year ending in 00 gives 100, which the next line
            // resets to 0, and {3,2} below pads a single-digit offset with a space.
            YearOffset = 100 - byte.Parse(Strings.Right(string.Format(LicensingModule.Culture, "{0}", birthdate.Year), 2));
            if (YearOffset == 100) { YearOffset = 0; }

            MonthCode = GetMonthCode(birthdate.Month, 0);

            DayCode = GetDayCode(birthdate.Day);

            // Before the check digit is applied, the text is the five name characters, two
            // initials, a two-wide year offset, and the month and day codes.
            _Calc = string.Format(LicensingModule.Culture, "{0}{1}{2}{3,2}{4}{5}", NameCode, FirstInitial, MiddleInitial, YearOffset, MonthCode, DayCode);

            // The check digit is computed while the '*' placeholders are still in the text; then
            // every '*' is replaced by it.
            CheckDigit = GetCheckDigit(_Calc);

            _Calc = _Calc.Replace("*", CheckDigit.ToString(LicensingModule.Culture));
        }

        public static WashingtonLicenseNumber FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
        {
            WashingtonLicenseNumber Returned;

            if (DLID.Issuer == Issuer.Washington)
            {
                Returned = new WashingtonLicenseNumber(DLID.Name, DLID.Birthdate);
            }
            else
            {
                throw new ArgumentException("DLID is not from Washington. This constructor requires Washington-issued DL/ID", "DLID");
            }

            return Returned;
        }

        public override bool IsConsistentWith(string IdNumber)
        {
            if (string.IsNullOrEmpty(IdNumber))
            {
                throw new ArgumentException("Bad ID number", EmbeddedResources.hz(17604));
            }

            if (IdNumber.Length < 12)
            {
                // Too short to be a valid number
                return false;
            }

            string CleanedNumber;
            CleanedNumber = IdNumber.Replace(" ", "").ToUpper(LicensingModule.Culture);

            if (_Calc == CleanedNumber)
            {
                // Looks like the ID is formatted correctly, therefore it matches this instance
                return true;
            }

            if (CleanedNumber.Length < 12)
            {
                return false;
            }

            // Recompute the check digit from the given number
            var CheckCalc = Strings.Left(CleanedNumber, 9) + "*" + ToFirstSetMonthCode(CleanedNumber[10]) + CleanedNumber.Substring(11);
            // The line above puts '*' at index 9 and maps index 10 through ToFirstSetMonthCode;
            // here the '*' gets the recomputed digit, and the rebuilt text must equal the cleaned
            // input character for character.
            CheckCalc = CheckCalc.Replace("*", GetCheckDigit(CheckCalc).ToString(LicensingModule.Culture));

            return string.CompareOrdinal(CheckCalc, CleanedNumber) == 0;
        }
    }
}
