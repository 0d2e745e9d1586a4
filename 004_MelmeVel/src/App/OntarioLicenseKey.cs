/*
 * Derives a 15-character comparison key from a person's last name, birth date and gender, and
 * stores it in _Calc. IsConsistentWith compares candidate ID numbers against that key. The public
 * path builds it from a DLID, while the private string constructor parses a candidate back into
 * the same fields so each field can be compared.
 */
#pragma warning disable 1591

namespace App
{
    using MelmeVel.DLIDLib;
    using MelmeVel.DLIDLib.AAMVA;
    using Microsoft.VisualBasic;
    using System;
    using System.Diagnostics.CodeAnalysis;

    internal sealed class OntarioLicenseKey : IdNumberCalculator
    {
        public readonly char LastNameInitial;
        public readonly int NameCode;
        public readonly int NameSuffix;
        public readonly byte BirthYearCode;
        public readonly byte BirthMonthCode;
        public readonly byte BirthDayCode;
        public readonly MelmeVel.DLIDLib.UnitNormalization.Gender Gender;

        /// <summary>
        /// The constructor needs a non-empty last name; an empty one makes LastName[0] throw.
        /// </summary>
        internal OntarioLicenseKey(MelmeVel.DLIDLib.UnitNormalization.Name Name, DateTime Birthdate, MelmeVel.DLIDLib.UnitNormalization.Gender Gender)
        {
            this.LastNameInitial = Name.LastName[0];
            // Letters after the initial, at most four, feed GetLettersFromName. A one-letter
            // surname passes an empty string and a count of 0.
            this.NameCode = GetLettersFromName(Name.LastName.Substring(1), Math.Min((int) (Name.LastName.Length - 1), 4));
            this.NameSuffix = 0;
            // The year is formatted with a StringTable pattern and its last two characters are
            // parsed, so the code is in the range 0–99.
            this.BirthYearCode = byte.Parse(Strings.Right(string.Format(SharedState.Culture, StringTable.Get(17117), new object[] { Birthdate.Year }), 2));
            this.BirthMonthCode = (byte) Birthdate.Month;
            this.BirthDayCode = (byte) Birthdate.Day;
            this.Gender = Gender;
            if (Gender == MelmeVel.DLIDLib.UnitNormalization.Gender.Female)
            {
                // Female birth months are shifted by 50, so March becomes 53. The parsing
                // constructor reverses this by testing for values above 50.
                this.BirthMonthCode = (byte) (this.BirthMonthCode + 50);
            }
            this._Calc = string.Format(SharedState.Culture, StringTable.Get(18337), new object[] { this.LastNameInitial, this.NameCode, this.NameSuffix, this.BirthYearCode, this.BirthMonthCode, this.BirthDayCode });
        }

        private OntarioLicenseKey(string Normalized)
        {
            // Fixed positions: 0 initial, 1–4 name code, 5–8 suffix, 9–10 year, 11–12 month, 13–14
            // day. For example, "A12345678875314" gives name 1234, suffix 5678, year 87, month 75
            // (female) and day 14.
            this.LastNameInitial = Normalized[0];
            this.NameCode = int.Parse(Normalized.Substring(1, 4), SharedState.Culture);
            this.NameSuffix = int.Parse(Normalized.Substring(5, 4), SharedState.Culture);
            this.BirthYearCode = byte.Parse(Normalized.Substring(9, 2));
            this.BirthMonthCode = byte.Parse(Normalized.Substring(11, 2));
            this.BirthDayCode = byte.Parse(Normalized.Substring(13, 2));
            // Months of 50 or less leave Gender at its default value.
            if (this.BirthMonthCode > 50)
            {
                this.Gender = MelmeVel.DLIDLib.UnitNormalization.Gender.Female;
            }
            this._Calc = string.Format(SharedState.Culture, StringTable.Get(18337), new object[] { this.LastNameInitial, this.NameCode, this.NameSuffix, this.BirthYearCode, this.BirthMonthCode, this.BirthDayCode });
        }

        public static OntarioLicenseKey FromDLID(DLID DLID)
        {
            if (DLID.Issuer != Issuer.Ontario)
            {
                throw new ArgumentException(StringTable.Get(18250), StringTable.Get(17499));
            }
            return new OntarioLicenseKey(DLID.Name, DLID.Birthdate, DLID.Gender);
        }

        /// <summary>
        /// Checks if the validator is consistent with a DLID number, normalized or not.
        /// </summary>
        /// <param name="IdNumber">The DLID number that we are testing.</param>
        /// <returns>True if the validator is consistent with the DLID number. False otherwise.</returns>
        /// <exception cref="ArgumentException">The passed DLID Number was null or empty.</exception>
        public override bool IsConsistentWith(string IdNumber)
        {
            if (string.IsNullOrEmpty(IdNumber))
            {
                throw new ArgumentException(StringTable.Get(17512), StringTable.Get(17593));
            }
            // The length is checked before separators are removed. A 15-character input that loses
            // characters to the Replace can therefore still reach the parser with too few
            // characters.
            if (IdNumber.Length < 15)
            {
                return false;
            }

            string toTest = IdNumber.Replace(StringTable.Get(4073), "").ToUpper(SharedState.Culture);

            // See if the string matches the normalized format.
            if (string.CompareOrdinal(this._Calc, toTest) == 0)
            {
                return true;
            }

            // It doesn't match, so test it against all the parameters.
            OntarioLicenseKey testValid = new OntarioLicenseKey(toTest);

            // NameSuffix and Gender are not compared; gender is still checked indirectly through
            // the offset month code.
            if (LastNameInitial != testValid.LastNameInitial)
            {
                return false;
            }
            if (NameCode != testValid.NameCode)
            {
                return false;
            }
            if (BirthYearCode != testValid.BirthYearCode)
            {
                return false;
            }
            if (BirthMonthCode != testValid.BirthMonthCode)
            {
                return false;
            }
            if (BirthDayCode != testValid.BirthDayCode)
            {
                return false;
            }

            return true;
        }
    }
}
