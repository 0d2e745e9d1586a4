/*
 * Builds and checks an ID number made of a Soundex code of the last name, then the birth day,
 * month and two-digit year, then a sequence number. The public constructor derives these parts
 * from a name and birth date. The private one splits a supplied number at fixed positions so that
 * IsConsistentWith can compare the parts one by one, ignoring the sequence.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;

namespace DriverLicense
{
    internal sealed class QuebecLicenseNumber : IdNumberBase
    {
        public readonly Soundex NameCode;
        public readonly byte BirthDay; // dd
        public readonly byte BirthMonth; // MM
        public readonly byte BirthYear; // YY
        public readonly byte Sequence; // N

        internal QuebecLicenseNumber(MelmeVel.DLIDLib.UnitNormalization.Name name, System.DateTime birthdate)
        {
            NameCode = new Soundex(name.LastName, 4);

            // Keeps the last two digits of the year's text, e.g. 1985 gives 85 and 2007 gives
            // "07", stored as the byte 7.
            BirthYear = byte.Parse(Strings.Right(string.Format(LicensingModule.Culture, "{0}", birthdate.Year), 2));

            // Month and day are always within 1 to 31, so the checked casts to byte cannot
            // overflow.
            BirthMonth = checked((byte)birthdate.Month);

            BirthDay = checked((byte)birthdate.Day);

            // Sequence is not assigned here and formats as 0, and the ,2 alignments pad with
            // spaces, not zeros: S530 with 5 July 1985 gives "S530 5 7850".
            _Calc = string.Format(LicensingModule.Culture, "{0}{1,2}{2,2}{3,2}{4}", NameCode.ToString(), BirthDay, BirthMonth, BirthYear, Sequence);
        }

        private QuebecLicenseNumber(string number)
        {
            // Fixed positions: 0-4 name code, 5-6 day, 7-8 month, 9-10 year, 11-12 sequence; a
            // non-digit in any numeric part makes Parse throw, and IsConsistentWith does not catch
            // the exception.
            NameCode = new Soundex(number.Substring(0, 5));

            BirthDay = byte.Parse(number.Substring(5, 2));
            BirthMonth = byte.Parse(number.Substring(7, 2));
            BirthYear = byte.Parse(number.Substring(9, 2));
            Sequence = byte.Parse(number.Substring(11, 2));

            _Calc = string.Format(LicensingModule.Culture, "{0}{1,2}{2,2}{3,2}{4}", NameCode.ToString(), BirthDay, BirthMonth, BirthYear, Sequence);
        }

        public static QuebecLicenseNumber FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
        {
            QuebecLicenseNumber Returned;

            if (DLID.Issuer == Issuer.Quebec)
            {
                Returned = new QuebecLicenseNumber(DLID.Name, DLID.Birthdate);
            }
            else
            {
                throw new ArgumentException("DLID is not from Quebec. This constructor requires Quebec-issued DL/ID", "DLID");
            }

            return Returned;
        }

        public override bool IsConsistentWith(string IdNumber)
        {
            if (string.IsNullOrEmpty(IdNumber))
            {
                throw new ArgumentException("Bad ID number", EmbeddedResources.hz(17604));
            }

            if (IdNumber.Length < 13)
            {
                // Too short to be a valid number
                return false;
            }

            string CleanedNumber;
            // Spaces are removed and letters upper-cased with the invariant culture before any
            // comparison.
            CleanedNumber = IdNumber.Replace(" ", "").ToUpper(LicensingModule.Culture);

            if (_Calc == CleanedNumber)
            {
                // Looks like the ID is formatted correctly, therefore it matches this instance
                return true;
            }

            if (CleanedNumber.Length < 13)
            {
                return false;
            }

            var TargetToCheck = new QuebecLicenseNumber(CleanedNumber);

            if (string.CompareOrdinal(NameCode.ToString(), TargetToCheck.NameCode.ToString()) == 0)
            {
                if (BirthDay == TargetToCheck.BirthDay)
                {
                    if (BirthMonth == TargetToCheck.BirthMonth)
                    {
                        if (BirthYear == TargetToCheck.BirthYear)
                        {
                            // The sequence number cannot be verified
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
