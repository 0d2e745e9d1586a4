using System;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib.Validation;

namespace DriverLicense
{
    // The coding steps of the issuers' name-and-birthdate licence numbers.

    sealed partial class StateFormatIdNumber
    {
        // First-name letter codes (A..Z) and middle-initial codes (A..Z) of the Florida family.
        private static readonly int[] FirstLetterCodes = { 0, 60, 100, 160, 200, 240, 280, 320, 400, 420, 500, 520, 540, 620, 640, 660, 700, 720, 780, 800, 840, 860, 880, 940, 960, 980 };
        private static readonly int[] MiddleLetterCodes = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 14, 15, 15, 16, 17, 18, 18, 18, 19, 19, 19, 19 };

        private static int LetterCode(string Value, int[] Codes)
        {
            if (string.IsNullOrEmpty(Value)) return 0;
            int i = char.ToUpperInvariant(Value[0]) - 'A';
            return (i >= 0 && i < 26) ? Codes[i] : 0;
        }

        internal static int FirstNameCode(string FirstName) => LetterCode(FirstName, FirstLetterCodes);
        internal static int MiddleInitialCode(string MiddleNames) => LetterCode(MiddleNames, MiddleLetterCodes);

        /// <summary>Name code: first-name code plus middle-initial code.</summary>
        private static int GetNameCode(string FirstName, string MiddleNames)
        {
            return FirstNameCode(FirstName) + MiddleInitialCode(MiddleNames);
        }

        /// <summary>
        /// Date code: 40 per month before the birth month plus the day (Illinois 31), and 500
        /// more for women (Illinois 600).
        /// </summary>
        private static int GetDateCode(DateTime Birthdate, Gender Gender, Issuer Issuer)
        {
            bool illinois = Issuer == Issuer.Illinois;
            int code = (Birthdate.Month - 1) * (illinois ? 31 : 40) + Birthdate.Day;
            return Gender == Gender.Female ? code + (illinois ? 600 : 500) : code;
        }

        /// <summary>The printed number matches the calculated one.</summary>
        private bool IsSameNumber(string IdNumber, string Calculated)
        {
            return string.CompareOrdinal(IdNumber, Calculated) == 0;
        }
    }

    sealed partial class DateCodedIdNumber
    {
        /// <summary>Date code: 40 per month before the birth month plus the day.</summary>
        private static int GetDateCode(DateTime Birthdate)
        {
            return (Birthdate.Month - 1) * 40 + Birthdate.Day;
        }
    }

    sealed partial class NewJerseyIdNumber
    {
        /// <summary>The Soundex digits of Value, padded or cut to Length digits.</summary>
        private static int GetSoundexDigits(string Value, int Length)
        {
            return NameDigits(Value, Length);
        }

        internal static int NameDigits(string Value, int Length)
        {
            string digits = string.Empty;
            foreach (char c in Value ?? string.Empty)
            {
                byte code = Soundex.GetLetterDigit(c);
                if (code > 0 && digits.Length < Length) digits += code.ToString(LicensingModule.Culture);
            }
            return int.Parse(digits.PadRight(Length, '0'), LicensingModule.Culture);
        }

        /// <summary>Middle initial code: the letter's place in the alphabet.</summary>
        private static byte GetMiddleInitialCode(char Initial)
        {
            int i = char.ToUpperInvariant(Initial) - 'A' + 1;
            return (byte)((i >= 1 && i <= 26) ? i : 0);
        }

        /// <summary>
        /// A printed number fits when the name and birth parts agree; the middle-initial and eye
        /// colour parts may differ.
        /// </summary>
        private bool MatchesNameAndBirth(NewJerseyIdNumber Printed)
        {
            return LastNameInitial == Printed.LastNameInitial && LastNameCode == Printed.LastNameCode && FirstNameCode == Printed.FirstNameCode && MonthCode == Printed.MonthCode && YearCode == Printed.YearCode;
        }
    }

    sealed partial class OntarioIdNumber
    {
        private static int GetSoundexDigits(string Value, int Length)
        {
            return NewJerseyIdNumber.NameDigits(Value, Length);
        }
    }

    sealed partial class Soundex
    {
        /// <summary>Soundex digit of a letter; 0 for vowels, H, W, Y and other characters.</summary>
        internal static byte GetLetterDigit(char Letter)
        {
            int i = char.ToUpperInvariant(Letter) - 'A';
            return (byte)((i >= 0 && i < 26) ? "01230120022455012623010202"[i] - '0' : 0);
        }
    }

    sealed partial class WashingtonLicenseNumber
    {
        private const string MonthCodes = "BCDJKLMNOPQR";
        private const string AlternateMonthCodes = "STUVWXYZ";
        private const string DayCodes = "ABCDEFGHZSJKLMNWOPQR9TUV2XY3456";

        /// <summary>Month code; Set 1 is the alternate set for the first eight months.</summary>
        private static char GetMonthCode(int Month, int Set)
        {
            return (Set == 1 && Month <= 8) ? AlternateMonthCodes[Month - 1] : MonthCodes[Month - 1];
        }

        private static char GetDayCode(int Day)
        {
            return DayCodes[Day - 1];
        }

        /// <summary>A month code of the alternate set as its first-set code.</summary>
        private static char ToFirstSetMonthCode(char MonthCode)
        {
            int i = AlternateMonthCodes.IndexOf(MonthCode);
            return i > -1 ? MonthCodes[i] : MonthCode;
        }

        /// <summary>
        /// Check digit: letter values (A-I 1-9, J-R 1-9, S-Z 2-9, '*' 4, digits as written) summed
        /// with alternating signs, modulo 10; the check position itself is skipped.
        /// </summary>
        private static byte GetCheckDigit(string Number)
        {
            int sum = 0;
            for (int i = 0; i < Number.Length; i++)
            {
                if (i == 9) continue;
                char c = char.ToUpperInvariant(Number[i]);
                int value = c == '*' ? 4 : char.IsDigit(c) ? c - '0' : c <= 'I' ? c - 'A' + 1 : c <= 'R' ? c - 'J' + 1 : c - 'S' + 2;
                sum += (i % 2 == 0) ? value : -value;
            }
            return (byte)(Math.Abs(sum) % 10);
        }
    }

    sealed partial class CounterfeitChecker
    {
        /// <summary>
        /// Reasons a PDF417 card is a known counterfeit; CounterfeitReasons names no reason, so no
        /// card is reported.
        /// </summary>
        private static CounterfeitReasons GetKnownCounterfeitReasons(DLID_PDF DLID)
        {
            return CounterfeitReasons.None;
        }
    }
}
