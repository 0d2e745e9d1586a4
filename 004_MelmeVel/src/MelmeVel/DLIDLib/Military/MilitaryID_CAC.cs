/*
 * Holds the values of a Defense Common Access Card identification string behind read-only
 * properties. Interface members the card does not carry, such as address, gender, height and
 * colors, answer Empty or Unspecified. Age is worked out from the stored birthdate on every read.
 * Two static helpers turn card text into numbers and dates: DecodeBase32 folds each character into
 * a base-32 value, and DecodeDate treats that value as a count of days from 1 January 1000.
 */
using System;
using System.Linq;
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A class that parses a U.S. Department of Defense Common Access Card ("CAC")
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         This class parses an Identification String read from a U.S. Department of Defense Common Access Card ("CAC")
    ///     </para>
    /// </remarks>
    public sealed class MilitaryID_CAC : IIdentification, IMilitaryID
    {
        private Char versionValue;
        private String pdiValue;
        private Char pdtcValue;
        private String edipiValue;
        private Name nameValue;
        /// <summary>
        /// Single source for both Birthdate and Age; until a value is assigned it holds DateTime's
        /// default of 1 January 0001.
        /// </summary>
        private DateTime dobValue;
        private String pccValue;
        private String branchValue;
        private String pectValue;
        private String rankValue;
        private String ppcValue;
        private String ppgcValue;
        private DateTime issueDateValue;
        private DateTime expireDateValue;
        private Char instanceValue;

        public Char Version
        {
            get
            {
                Char result = versionValue;
                return result;
            }
        }

        public String PDI
        {
            get
            {
                String result = pdiValue;
                return result;
            }
        }

        public DateTime Birthdate
        {
            get
            {
                DateTime result = dobValue;
                return result;
            }
        }

        public DateTime IssueDate
        {
            get
            {
                DateTime result = issueDateValue;
                return result;
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                DateTime result = expireDateValue;
                return result;
            }
        }

        public Char PDTC
        {
            get
            {
                Char result = pdtcValue;
                return result;
            }
        }

        public String EDIPI
        {
            get
            {
                String result = edipiValue;
                return result;
            }
        }

        public String PCC
        {
            get
            {
                String result = pccValue;
                return result;
            }
        }

        public String Branch
        {
            get
            {
                String result = branchValue;
                return result;
            }
        }

        public String PECT
        {
            get
            {
                String result = pectValue;
                return result;
            }
        }

        public String Rank
        {
            get
            {
                String result = rankValue;
                return result;
            }
        }

        public String PPC
        {
            get
            {
                String result = ppcValue;
                return result;
            }
        }

        public String PPGC
        {
            get
            {
                String result = ppgcValue;
                return result;
            }
        }

        public Char Instance
        {
            get
            {
                Char result = instanceValue;
                return result;
            }
        }

        public IdType IdType
        {
            get
            {
                var result = MelmeVel.DLIDLib.IdType.Military;
                return result;
            }
        }

        public Issuer Issuer
        {
            get
            {
                var result = MelmeVel.DLIDLib.Issuer.USStateDepartment;
                return result;
            }
        }

        public Name Name
        {
            get
            {
                var result = nameValue;
                return result;
            }
        }

        /// <summary>
        /// Recomputed from dobValue on each read through ValueConverter; nothing is cached.
        /// </summary>
        public int Age
        {
            get
            {
                int result = ValueConverter.ConvertBirthDateToAge(dobValue);
                return result;
            }
        }

        /// <summary>
        /// This and the explicit interface members below are reachable only through an
        /// IIdentification reference. Each returns a fixed empty or unspecified value because this
        /// class keeps no field for it.
        /// </summary>
        Address IIdentification.Address
        {
            get
            {
                var result = Address.Empty;
                return result;
            }
        }

        Gender IIdentification.Gender
        {
            get
            {
                var result = Gender.Unspecified;
                return result;
            }
        }

        Height IIdentification.Height
        {
            get
            {
                var result = Height.Empty;
                return result;
            }
        }

        Weight IIdentification.Weight
        {
            get
            {
                var result = Weight.Empty;
                return result;
            }
        }

        HairColor IIdentification.HairColor
        {
            get
            {
                var result = HairColor.Unspecified;
                return result;
            }
        }

        EyeColor IIdentification.EyeColor
        {
            get
            {
                var result = EyeColor.Unspecified;
                return result;
            }
        }

        /// <summary>
        /// Private and constant: it always reports Unspecified.
        /// </summary>
        private OptionalYesNo SponsorIndicator
        {
            get
            {
                var result = OptionalYesNo.Unspecified;
                return result;
            }
        }

        /// <summary>
        /// Reads value as base-32 digits, most significant first. Characters below 'A' count as
        /// digits, so '0' gives 0, and 'A' and above count from 10, so "1A" gives 1 × 32 + 10 = 42.
        /// An empty string returns 0. The arithmetic is checked, so a total too large for a long
        /// throws OverflowException.
        /// </summary>
        internal static long DecodeBase32(String value)
        {
            long result = default(long);
            const int ascii0 = 48;
            const int ascii65 = 65;
            int bits;
            int i;

            // For an empty string loopTo is -1, so the loop body never runs.
            var loopTo = checked(value.Length - 1);
            for (i = 0; i <= loopTo; i++)
            {
                // Strings.Asc returns the character code, which is the plain ASCII value for ASCII
                // input; for example 'B' gives 66 and so digit 11.
                bits = Strings.Asc(value[i]);
                if (bits < ascii65)
                {
                    bits = checked(bits - ascii0);
                }
                else
                {
                    bits = checked(bits - ascii65 + 10);
                }

                // Multiplying the running total by 32 before adding shifts earlier characters up
                // one base-32 place, which keeps them most significant.
                result = checked(result * 32L + bits);
            }

            return result;
        }

        /// <summary>
        /// Turns base-32 text into a date by adding its decoded value as days to 1 January 1000.
        /// For example "1A" decodes to 42 and gives 12 February 1000, while "" decodes to 0 and
        /// gives the base date itself.
        /// </summary>
        internal static DateTime DecodeDate(String text)
        {
            DateTime result;
            DateTime dt = new DateTime(1000, 1, 1);
            // The checked cast throws OverflowException for values beyond int range. AddDays then
            // throws ArgumentOutOfRangeException if the sum passes DateTime.MaxValue.
            int tmp = checked((int)DecodeBase32(text));
            dt = dt.AddDays(tmp);
            result = dt;
            return result;
        }
    }
}
