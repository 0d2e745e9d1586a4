/*
 * Abstract base for parsing a military ID from its raw magnetic-stripe text. ParseTeslin reads the
 * 9-character DlidHeader and picks a concrete subclass by file type and version. The base
 * constructor slices the fixed-width field block after the header into a FieldParser kept in
 * reader, calls ReadCommonFields, and keeps everything after that block as photo data. Subclass
 * constructors then continue reading from the same reader, so the order of reads decides which
 * characters each field gets. The photo is built lazily on first access.
 */
using System;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.SymbologyPDF;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public abstract partial class MilitaryID_Teslin : IIdentification, IMilitaryID
    {
        // Private Fields
        internal DlidHeader header;
        internal bool sponsorFlag;
        internal Name nameValue;
        internal string pdiValue;
        internal string fsnValue;
        internal string secondaryCode;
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
        internal FieldParser reader;
        private bool photoProcessed;
        private Photo photo;

        /// <summary>
        /// Abstract hook that each branch implements to read its own fields from the FieldParser it
        /// is given.
        /// </summary>
        internal abstract void ReadSubtypeFields(FieldParser bag);


        // Constructor
        internal MilitaryID_Teslin(DlidHeader mtext, string rawData)
        {
            this.header = mtext;
            // The field block is header.JurisdictionVersion characters long and starts right after
            // the 9-character header. With a value of 100 it spans indices 9 to 108, and the photo
            // data starts at 109. Raw data shorter than that makes Substring throw
            // ArgumentOutOfRangeException.
            reader = new FieldParser(rawData.Substring(9, header.JurisdictionVersion));
            // This runs before any subclass constructor body, so subclasses read their fields
            // after the common ones.
            ReadCommonFields();
            photoData = rawData.Substring(9 + header.JurisdictionVersion);
        }

        // Properties
        public string Type => header.FileType;
        public byte Version => header.Version;
        public bool IsSponsor => sponsorFlag;
        public string PDI => pdiValue;
        public string FSN => fsnValue;
        public string DDS => ddsCode;
        public DateTime Birthdate => birthdateValue;
        public string FormNumber => formNumberValue;
        public DateTime IssueDate => issueDateValue;
        public DateTime ExpirationDate => expirationDateValue;
        public string SecurityCode => securityCodeValue;
        public string SCC => sccValue;
        public string Status => statusValue;
        public string Branch => branchValue;
        public string Rank => rankValue;

        public Photo Photo
        {
            get
            {
                // photoProcessed caches the outcome, including a null photo when there is no photo
                // data, so Photo is built at most once per instance.
                if (!photoProcessed)
                {
                    if (!string.IsNullOrEmpty(photoData))
                    {
                        photo = new Photo(photoData, EmbeddedImageFormat.JPEG, this);
                    }
                    photoProcessed = true;
                }
                return photo;
            }
        }


        // IParsedID + IIdentification implementation

        public IdType IdType => IdType.Military;

        public Issuer Issuer => Issuer.USStateDepartment;

        public Name Name => nameValue;

        public int Age => AgeCalculator.Calculate(birthdateValue);

        public Height Height => heightValue;

        public Weight Weight => weightValue;

        public HairColor HairColor => hairColorValue;

        public EyeColor EyeColor => eyeColorValue;

        Gender IIdentification.Gender => Gender.Unspecified;

        Address IIdentification.Address => Address.Empty;

        internal static MilitaryID_Teslin ParseTeslin(string rawData)
        {
            // Input must be longer than the header and start with the ANSI designator; the header
            // is then built from the first nine characters only.
            if (rawData.Length <= 9 || !rawData.StartsWith(SubFileTypes.ANSI))
            {
                throw new InvalidFormatException("Not valid Magnetic Stripe MilitaryID");
            }

            var mstruct = new DlidHeader(rawData.Substring(0, 9));

            // Only the two known file types are routed here. For either of them, an unsupported
            // version drops out of the if and reaches the unknown-version exception at the end.
            if (mstruct.FileType == DlidHeader.mhKNDT)
            {
                switch (mstruct.Version)
                {
                    case 1:
                        {
                            return new MilitaryID_TeslinUS1(mstruct, rawData);
                        }
                    case 2:
                        {
                            return new MilitaryID_TeslinUS2(mstruct, rawData);
                        }
                    case 3:
                        {
                            return new MilitaryID_TeslinUS3(mstruct, rawData);
                        }
                }
            }
            else if (mstruct.FileType == DlidHeader.mCVdo)
            {
                if (mstruct.Version == 3)
                {
                    return new MilitaryID_TeslinCV3(mstruct, rawData);
                }
            }
            else
            {
                // Any other file type fails here, with the type appended to the message.
                throw new InvalidFormatException("mbTeslin() - Not valid Magnetic Stripe Comman Access Card" + mstruct.FileType);
            }

            throw new InvalidFormatException("mbTeslin() - Unknown MILITARYI DENTIFICATION parser version: " + mstruct.Version.ToString());
        }
    }
}
