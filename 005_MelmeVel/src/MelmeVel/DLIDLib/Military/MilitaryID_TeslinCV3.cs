/*
 * Version-3 CV parser that, for sponsor cards only, reads pay grade, GCC, blood type and 35
 * further characters after the base fields.
 */
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public sealed class MilitaryID_TeslinCV3 : MilitaryID_TeslinCV
    {
        // Constructor
        internal MilitaryID_TeslinCV3(DlidHeader mtext, string rawData) : base(mtext, rawData)
        {
            ReadCVFields();
        }

        // New Overridden Methods
        internal void ReadCVFields()
        {
            // Reads 4, 3, 3 and 35 characters in that order, 45 in all; non-sponsor cards leave
            // these fields null.
            if (sponsorFlag)
            {
                payGradeValue = reader.EatChars(4);
                gccValue = reader.EatChars(3);
                bloodTypeValue = reader.EatChars(3);
                extraData = reader.EatChars(35);
            }
        }
    }
}
