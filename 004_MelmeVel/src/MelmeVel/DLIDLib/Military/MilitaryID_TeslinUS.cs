using System;
using System.Globalization;
using System.Linq;
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A base class that represents a U.S. Department of Defense ID
    /// </summary>
    public abstract class MilitaryID_TeslinUS : MilitaryID_Teslin
    {
        internal String directCareValue;
        internal String champusValue;
        internal string commissaryValue;
        internal string mwrValue;
        internal string exchangeValue;
        internal DateTime? champusEffectiveValue;
        internal DateTime? champusExpirationValue;
        internal string genevaCodeValue;
        internal string bloodTypeValue;
        internal Sponsor sponsorValue;

        internal MilitaryID_TeslinUS(DlSubfile header, String text) : base(header, text)
        {
            // This runs after the base constructor, so the body has already been read when a
            // mismatched type is rejected.
            if (!this.header.SubfileType.StartsWith(DlSubfile.idTypeUS))
            {
                throw new InvalidFormatException(string.Format(SharedState.Culture, DlSubfile.idTypeError, this.header.SubfileType));
            }
        }

        /// <summary>
        /// The Direct Care Flag
        /// </summary>
        public string DirectCareFlag
        {
            get
            {
                string result = directCareValue;
                return result;
            }
        }

        /// <summary>
        /// The CHAMPUS Flag
        /// </summary>
        public string CHAMPUSFlag
        {
            get
            {
                string result = champusValue;
                return result;
            }
        }

        /// <summary>
        /// The Commissary Flag
        /// </summary>
        public string CommissaryFlag
        {
            get
            {
                string result = commissaryValue;
                return result;
            }
        }

        /// <summary>
        /// The MWR Flag
        /// </summary>
        public string MWRFlag
        {
            get
            {
                string result = mwrValue;
                return result;
            }
        }

        /// <summary>
        /// The Exchange Flag
        /// </summary>
        public string ExchangeFlag
        {
            get
            {
                string result = exchangeValue;
                return result;
            }
        }

        /// <summary>
        /// CHAMPUS Effective Date
        /// </summary>
        /// <value>
        ///     The CHAMPUS Effective Date is empty if none.
        /// </value>
        public DateTime? CHAMPUSEffectiveDate
        {
            get
            {
                DateTime? result = champusEffectiveValue;
                return result;
            }
        }

        /// <summary>
        /// CHAMPUS Expiration Date
        /// </summary>
        /// <value>
        ///     The CHAMPUS Expiration Date is empty if none.
        /// </value>
        public DateTime? CHAMPUSExpirationDate
        {
            get
            {
                DateTime? result = champusExpirationValue;
                return result;
            }
        }

        /// <summary>
        ///     The cardholder's Geneva Conventions code.
        /// </summary>
        public string GenevaConventionsCode
        {
            get
            {
                string result = genevaCodeValue;
                return result;
            }
        }

        /// <summary>
        ///     The cardholder's blood type.
        /// </summary>
        public string BloodType
        {
            get
            {
                string result = bloodTypeValue;
                return result;
            }
        }

        /// <summary>
        ///     Information describing the sponsor.
        /// </summary>
        public Sponsor Sponsor
        {
            get
            {
                Sponsor result = sponsorValue;
                return result;
            }
        }

        /// <summary>
        ///     Parses the TESLIN format ID.
        /// </summary>
        /// <param name="text">Identification String read from a PDF417 barcode.</param>
        /// <returns>
        ///     <seealso cref="MilitaryID_TeslinUS1" />  - if the Identification String was of a type understood by
        ///     this library.
        ///     <seealso cref="InvalidFormatException" />  - if the Identification was <i>not</i> of a type understood
        ///     by this library.
        /// </returns>
        internal static MilitaryID_TeslinUS ParseUs(string text)
        {
            var length = text.Length;
            var result = default(MilitaryID_TeslinUS);
            if ((length > 9) && text.StartsWith(DlSubfile.idTypeUS))
            {
                DlSubfile header = new DlSubfile(text);
                switch (header.Revision)
                {
                    case var @case when @case == 1:
                        {
                            result = new MilitaryID_TeslinUS1(header, text);
                            break;
                        }
                    case var case1 when case1 == 2:
                        {
                            result = new MilitaryID_TeslinUS2(header, text);
                            break;
                        }
                    case var case2 when case2 == 3:
                        {
                            result = new MilitaryID_TeslinUS3(header, text);
                            break;
                        }
                    default:
                        {
                            throw new InvalidFormatException("Unknown Version: " + header.Revision.ToString());
                        }
                }
            }
            else
            {
                throw new InvalidFormatException("Text is too short.");
            }

            return result;
        }

        /// <summary>
        /// This reads five one-character benefit flags and then two 9-character CHAMPUS dates, 23
        /// characters in all. Changing a width shifts every field read after it.
        /// </summary>
        internal override void ReadBody(FieldParser parser)
        {
            directCareValue = parser.EatChars(1);
            champusValue = parser.EatChars(1);
            commissaryValue = parser.EatChars(1);
            mwrValue = parser.EatChars(1);
            exchangeValue = parser.EatChars(1);
            {
                var text = parser.EatChars(9);
                // A date equal to DlSubfile.MISSING, after trimming trailing spaces, leaves the
                // value null. Any other text must match FILE_DATE_FORMAT exactly or ParseExact
                // throws FormatException. The invariant culture is used as the provider.
                if (!String.Equals(text.TrimEnd(), DlSubfile.MISSING, StringComparison.Ordinal))
                {
                    champusEffectiveValue = DateTime.ParseExact(text, DlSubfile.FILE_DATE_FORMAT, CultureInfo.InvariantCulture);
                }
            }
            {
                var text = parser.EatChars(9);
                if (!String.Equals(text.TrimEnd(), DlSubfile.MISSING, StringComparison.Ordinal))
                {
                    champusExpirationValue = DateTime.ParseExact(text, DlSubfile.FILE_DATE_FORMAT, CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
