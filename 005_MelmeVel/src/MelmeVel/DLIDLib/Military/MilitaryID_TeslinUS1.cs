/*
 * Version-1 US parser. For sponsor cards its ReadVariantFields reads the Geneva Conventions and
 * blood type codes; for non-sponsor cards with header version 1 it reads a Sponsor record.
 */
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public class MilitaryID_TeslinUS1 : MilitaryID_TeslinUS
    {
        // Constructor
        internal MilitaryID_TeslinUS1(DlidHeader mtext, string rawData) : base(mtext, rawData)
        {
            // The GetType check lets only the most derived class read the variant fields, once,
            // after every base constructor has run, so reader is not consumed twice.
            if (GetType() == typeof(MilitaryID_TeslinUS1))
            {
                ReadVariantFields();
            }
        }

        internal virtual void ReadVariantFields()
        {
            if (sponsorFlag)
            {
                genevaCode = reader.EatChars(3).TrimEnd();
                bloodTypeCode = reader.EatChars(3).TrimEnd();
            }
            else if (header.Version == 1)
            {
                sponsorInfo = new Sponsor(header, reader);
            }
        }
    }
}
