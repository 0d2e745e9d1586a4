/*
 * Intermediate parser base for CV-type military IDs. It adds pay grade, GCC and blood type fields,
 * plus a 23-character data header taken through ReadSubtypeFields. ParseCV builds the header from
 * the raw text, and only version 3 yields an object; any other version throws
 * InvalidFormatException.
 */
using Microsoft.VisualBasic;
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public abstract class MilitaryID_TeslinCV : MilitaryID_Teslin
    {
        // Private Fields
        internal string dataHeader;
        internal string payGradeValue;
        internal string gccValue;
        internal string bloodTypeValue;
        internal string extraData;

        // Constructor
        internal MilitaryID_TeslinCV(DlidHeader mtext, string rawData) : base(mtext, rawData)
        {
            // This check runs after the base constructor has already read the common fields, so a
            // mismatched type still fails construction, but only after that reading.
            if (!mtext.FileType.StartsWith(DlidHeader.mCVdo))
            {
                throw new InvalidFormatException(string.Format(LicensingModule.Culture, "Illegal type {0}, This parser class only handles CV versions", mtext.FileType));
            }
        }

        // Properties
        public string PayGrade => payGradeValue;
        public string GCC => gccValue;
        public string BloodType => bloodTypeValue;

        // Shared Methods
        internal static MilitaryID_TeslinCV ParseCV(string rawData)
        {
            if (rawData.Length <= 9 || !rawData.StartsWith(DlidHeader.mCVdo))
            {
                throw new InvalidFormatException("Not valid Magnetic Stripe MilitaryID");
            }

            // Unlike ParseTeslin, this passes the whole raw string to DlidHeader.
            var mstruct = new DlidHeader(rawData);

            switch (mstruct.Version)
            {
                case 3:
                    {
                        return new MilitaryID_TeslinCV3(mstruct, rawData);
                    }

                default:
                    {
                        throw new InvalidFormatException("cvTeslin() - Unknown CHAMPUS Identification parser version: " + mstruct.Version.ToString());
                    }
            }
        }

        // New Overridden Methods
        internal override void ReadSubtypeFields(FieldParser bag)
        {
            dataHeader = bag.EatChars(23);
        }
    }
}
