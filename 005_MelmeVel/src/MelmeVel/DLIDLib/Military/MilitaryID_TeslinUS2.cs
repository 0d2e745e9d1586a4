/*
 * Version-2 US parser. It adds a pay grade code before the version-1 sponsor-card fields, and
 * reads a Sponsor record for non-sponsor cards when the header version is 2 or higher.
 */
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public class MilitaryID_TeslinUS2 : MilitaryID_TeslinUS1
    {
        // Constructor
        internal MilitaryID_TeslinUS2(DlidHeader mtext, string rawData) : base(mtext, rawData)
        {
            if (GetType() == typeof(MilitaryID_TeslinUS2))
            {
                ReadVariantFields();
            }
        }

        // Private Fields
        internal string payGradeCode;


        // Properties
        public string PayGrade => payGradeCode;


        // New Overridden Methods
        internal override void ReadVariantFields()
        {
            // For sponsor cards the 4-character pay grade is read first, then the Geneva and blood
            // type codes through the US1 code. A non-sponsor card with header version below 2
            // reads nothing here.
            if (sponsorFlag)
            {
                payGradeCode = reader.EatChars(4).TrimEnd();
                base.ReadVariantFields();
            }
            else
            {
                if (header.Version >= 2)
                {
                    sponsorInfo = new Sponsor(header, reader);
                }
            }
        }
    }
}
