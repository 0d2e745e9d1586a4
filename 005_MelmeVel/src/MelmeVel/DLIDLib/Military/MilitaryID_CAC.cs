/*
 * Holds the fields of a military ID card and exposes them read-only through IIdentification and
 * IMilitaryID. Address, gender, height, weight, hair color and eye color always return empty or
 * unspecified values. Two static helpers turn base-32 digit strings into numbers, and day counts
 * into dates.
 */
using System;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public sealed partial class MilitaryID_CAC : IIdentification, IMilitaryID
    {
        // Private Fields
        private char version;
        private string pdi;
        private DateTime birthdate;
        private char pdtc;
        private string edipi;
        private string pcc;
        private string branch;
        private string pect;
        private string rank;
        private string ppc;
        private string ppgc;
        private DateTime issueDate;
        private DateTime expirationDate;
        private char instance;
        private Name name;

        // Properties
        public char Version => version;
        public string PDI => pdi;
        public DateTime Birthdate => birthdate;
        public DateTime IssueDate => issueDate;
        public DateTime ExpirationDate => expirationDate;
        public char PDTC => pdtc;
        public string EDIPI => edipi;
        public string PCC => pcc;
        public string Branch => branch;
        public string PECT => pect;
        public string Rank => rank;
        public string PPC => ppc;
        public string PPGC => ppgc;
        public char Instance => instance;
        public IdType IdType => IdType.Military;
        public Issuer Issuer => Issuer.USStateDepartment;
        public Name Name => name;
        public int Age => AgeCalculator.Calculate(birthdate);
        Address IIdentification.Address => Address.Empty;
        Gender IIdentification.Gender => Gender.Unspecified;
        Height IIdentification.Height => Height.Empty;
        Weight IIdentification.Weight => Weight.Empty;
        HairColor IIdentification.HairColor => HairColor.Unspecified;
        EyeColor IIdentification.EyeColor => EyeColor.Unspecified;

        // Private Methods
        internal static long ParseBase32Number(string digits)
        {
            // Each character is one base-32 digit: characters at or above 'A' count from 10 (A=10,
            // B=11), and the others count from '0'. The number is built most significant digit
            // first, so 1A gives 1*32+10 = 42, and an empty string gives 0.
            const int CodeOfA = 65;
            const int CodeOfZero = 48;
            int letterValue;
            long result = 0;

            for (int i = 0; i < digits.Length; i++)
            {
                letterValue = Convert.ToInt32(digits[i]);
                if (letterValue >= CodeOfA)
                {
                    letterValue = letterValue - CodeOfA + 10;
                }
                else
                {
                    letterValue = letterValue - CodeOfZero;
                }

                // checked makes a value too large for long throw OverflowException instead of
                // wrapping.
                result = checked(result * 32 + letterValue);
            }

            return result;
        }

        internal static DateTime ParseDateFromDays(string days)
        {
            // The result is the fixed base date plus the decoded number of days, so the input 1A
            // yields 42 days after it.
            var returnValue = new DateTime(1000, 1, 1);
            // The checked cast throws OverflowException when the decoded count exceeds int range;
            // AddDays throws ArgumentOutOfRangeException if the result passes DateTime.MaxValue.
            int uu = checked((int)ParseBase32Number(days));
            returnValue = returnValue.AddDays(uu);
            return returnValue;
        }
    }
}
