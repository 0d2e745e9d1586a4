/*
 * Parses Teslin-format military ID strings and serves their fields. Parse checks for a leading
 * "@", reads a 9-character DlSubfile header and picks a concrete subclass from the subfile type
 * and revision. Every constructor chain starts here: the body after the header, header.SecondFlag
 * characters long, goes into one shared FieldParser, and ReadBody reads the format-specific
 * leading fields. Subclass constructors then keep reading from the same reader, so the order of
 * those reads fixes the field layout. Characters after the body are kept as raw photo data and
 * turned into a Photo only on first access.
 */
using System;
using System.Linq;
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A base class that represents another U.S. Department of Defense ID
    /// </summary>
    public abstract class MilitaryID_Teslin : IIdentification, IMilitaryID
    {
        /// <summary>
        /// The parsed 9-character header; Type and Version read the subfile type and revision
        /// straight from it.
        /// </summary>
        internal DlSubfile header;
        internal bool sponsorFlag;
        internal Name holderName;
        internal String pdiValue;
        internal string fsnValue;
        internal string extraText;
        internal string ddsCode;
        internal Height heightValue;
        internal Weight weightValue;
        internal HairColor hairColorValue;
        internal EyeColor eyeColorValue;
        internal DateTime birthdateValue;
        internal string formNumberValue;
        internal DateTime issueDateValue;
        internal DateTime expirationDateValue;
        internal string securityCodeValue;
        internal string sccValue;
        internal string statusValue;
        internal string branchValue;
        internal string rankValue;
        internal string photoData;
        /// <summary>
        /// Shared cursor over the body. Every field read in this class tree advances it, so reads
        /// in derived constructors continue where ReadBody stopped.
        /// </summary>
        internal FieldParser reader;
        private Photo photo;
        /// <summary>
        /// Set after the first Photo read whether or not a photo was built, so the decode is
        /// attempted only once.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        ///     Constructor for MilitaryID_Teslin line type
        /// </summary>
        internal MilitaryID_Teslin(DlSubfile header, String text)
        {
            // The header must be stored before the body is sliced, because its SecondFlag gives
            // the body length.
            this.header = header;
            // The body starts right after the 9 header characters. Substring throws
            // ArgumentOutOfRangeException if the text is shorter than 9 + SecondFlag.
            this.reader = new FieldParser(text.Substring(9, this.header.SecondFlag));
            // Runs the most derived ReadBody override before any derived constructor body has run.
            // It must therefore read only the leading body fields and rely on nothing those
            // constructors set.
            ReadBody(this.reader);
            // Everything after the body is photo data. For example, SecondFlag 100 and a
            // 150-character text give body characters 9–108 and 41 photo characters from index
            // 109. When the text ends exactly at the body, this is an empty string.
            this.photoData = text.Substring(9 + this.header.SecondFlag);
        }

        // Common fields
        public String Type
        {
            get
            {
                string result = header.SubfileType;
                return result;
            }
        }

        public byte Version
        {
            get
            {
                byte result = header.Revision;
                return result;
            }
        }

        public bool IsSponsor
        {
            get
            {
                bool result = sponsorFlag;
                return result;
            }
        }

        /// <summary>
        ///     The PDI of the ID holder
        /// </summary>
        public string PDI
        {
            get
            {
                string result = pdiValue;
                return result;
            }
        }

        /// <summary>
        ///     First Sponsor Name
        /// </summary>
        public String FSN
        {
            get
            {
                string result = fsnValue;
                return result;
            }
        }

        /// <summary>
        ///     The DDS code.
        /// </summary>
        public String DDS
        {
            get
            {
                string result = ddsCode;
                return result;
            }
        }

        /// <summary>
        ///     Date of Birth.
        /// </summary>
        public DateTime Birthdate
        {
            get
            {
                DateTime result = birthdateValue;
                return result;
            }
        }

        /// <summary>
        ///     Form Number.
        /// </summary>
        public string FormNumber
        {
            get
            {
                string result = formNumberValue;
                return result;
            }
        }

        /// <summary>
        ///     Form issue date.
        /// </summary>
        public DateTime IssueDate
        {
            get
            {
                DateTime result = issueDateValue;
                return result;
            }
        }

        /// <summary>
        ///     Form expiration date.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                DateTime result = expirationDateValue;
                return result;
            }
        }

        /// <summary>
        ///     The security code of the ID.
        /// </summary>
        public string SecurityCode
        {
            get
            {
                string result = securityCodeValue;
                return result;
            }
        }

        /// <summary>
        ///     The Security Coded Class.
        /// </summary>
        public String SCC
        {
            get
            {
                string result = sccValue;
                return result;
            }
        }

        public String Status
        {
            get
            {
                string result = statusValue;
                return result;
            }
        }

        public String Branch
        {
            get
            {
                string result = branchValue;
                return result;
            }
        }

        public String Rank
        {
            get
            {
                string result = rankValue;
                return result;
            }
        }

        /// <summary>
        ///     Embedded Photo.
        /// </summary>
        /// <returns>
        ///     A <seealso cref="MelmeVel.DLIDLib.UnitNormalization.Photo">Photo</seealso> object containing
        ///     the the Embedded Photo.
        /// </returns>
        public MelmeVel.DLIDLib.UnitNormalization.Photo Photo
        {
            get
            {
                // Lazy decode: a null or empty photoData leaves photo null, and that null is
                // returned on this read and every later one.
                if (!this.isLoaded)
                {
                    if (!string.IsNullOrEmpty(this.photoData))
                        this.photo = new Photo(this.photoData, EmbeddedImageFormat.JPEG, this);
                    this.isLoaded = true;
                }
                var result = photo;
                return result;
            }
        }

        /// <summary>
        /// Fixed value: every Teslin ID reports Military here and USStateDepartment as Issuer,
        /// whatever the header says.
        /// </summary>
        public IdType IdType
        {
            get
            {
                var result = IdType.Military;
                return result;
            }
        }

        public Issuer Issuer
        {
            get
            {
                var result = Issuer.USStateDepartment;
                return result;
            }
        }

        public Name Name
        {
            get
            {
                Name result = this.holderName;
                return result;
            }
        }

        public int Age
        {
            get
            {
                int result = ValueConverter.ConvertBirthDateToAge(this.birthdateValue);
                return result;
            }
        }

        /// <summary>
        ///     Height.
        /// </summary>
        public Height Height
        {
            get
            {
                var result = this.heightValue;
                return result;
            }
        }

        /// <summary>
        ///     Weight.
        /// </summary>
        public Weight Weight
        {
            get
            {
                var result = this.weightValue;
                return result;
            }
        }

        /// <summary>
        ///     The cardholder's hair color.
        /// </summary>
        public HairColor HairColor
        {
            get
            {
                var result = this.hairColorValue;
                return result;
            }
        }

        /// <summary>
        ///     The cardholder's eye color.
        /// </summary>
        public EyeColor EyeColor
        {
            get
            {
                EyeColor result = this.eyeColorValue;
                return result;
            }
        }

        /// <summary>
        /// These IDs carry no gender or address, so the interface sees Unspecified and
        /// Address.Empty. Both are visible only through an IIdentification reference.
        /// </summary>
        Gender IIdentification.Gender
        {
            get
            {
                var result = Gender.Unspecified;
                return result;
            }
        }

        Address IIdentification.Address
        {
            get
            {
                var result = Address.Empty;
                return result;
            }
        }

        /// <summary>
        ///     Parses the Identification String and returns the proper ID class.
        /// </summary>
        /// <param name="text">Identification String read from a PDF417 barcode on a military ID.</param>
        /// <returns>
        ///     The <seealso cref="MilitaryID_Teslin" /> subclass matching the identifier and version of the text.
        /// </returns>
        internal static MilitaryID_Teslin Parse(String text)
        {
            // A text of 9 characters or fewer, or one not starting with "@", reaches the final
            // "Text is too short." throw. An unknown subfile type throws "Unknown Identifier", and
            // a known type with an unlisted revision throws "Unknown Version".
            var length = text.Length;
            var result = default(MilitaryID_Teslin);
            if (length > 9)
            {
                if (text.StartsWith("@"))
                {
                    // Only the first 9 characters go to DlSubfile. The full text is passed on to
                    // the subclass, whose base constructor slices past the header again.
                    DlSubfile header = new DlSubfile(text.Substring(0, 9));
                    // A null subfile type is compared as "", which matches no case and ends in the
                    // Unknown Identifier throw.
                    switch (header.SubfileType ?? "")
                    {
                        case DlSubfile.idTypeUS:
                            // US accepts revisions 1, 2 and 3; any other revision leaves result
                            // null for the check below.
                            switch (header.Revision)
                            {
                                case 1:
                                    result = new MilitaryID_TeslinUS1(header, text);
                                    break;
                                case 2:
                                    result = new MilitaryID_TeslinUS2(header, text);
                                    break;
                                case 3:
                                    result = new MilitaryID_TeslinUS3(header, text);
                                    break;
                            }

                            break;
                        case DlSubfile.idTypeCV:
                            // CV is accepted only at revision 3; for example, CV revision 2 ends
                            // in "Unknown Version: 2".
                            switch (header.Revision)
                            {
                                case 3:
                                    result = new MilitaryID_TeslinCV3(header, text);
                                    break;
                            }

                            break;
                        default:
                            throw new InvalidFormatException("Unknown Identifier: " + header.SubfileType);
                    }

                    // Reached with null only when the type was recognised but its revision had no
                    // matching case.
                    if (result == null)
                        throw new InvalidFormatException("Unknown Version: " + header.Revision.ToString());
                    return result;
                }
            }

            throw new InvalidFormatException("Text is too short.");
        }

        /// <summary>
        ///     Reads the format specific fields of the card body.
        /// </summary>
        internal abstract void ReadBody(FieldParser parser);
    }
}
