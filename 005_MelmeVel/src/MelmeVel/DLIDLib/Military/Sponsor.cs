/*
 * Reads a sponsor record from the shared FieldParser as consecutive fixed-width fields. In order
 * these are status 6, branch 5, rank 6, a 4-character pay grade only when the header version is 2
 * or more, name 27, PDI 9 and relationship 6: 59 characters for version 1 and 63 after that.
 * Branch and rank lose trailing spaces, and the other string fields are kept as read.
 */
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public sealed class Sponsor
    {
        // Private Fields
        internal string sponsorStatus;
        internal string sponsorBranch;
        internal string sponsorRank;
        internal string sponsorPayGrade;
        internal Name sponsorName;
        internal string sponsorPdi;
        internal string relationshipCode;


        // Constructor
        internal Sponsor(DlidHeader mtext, FieldParser bag)
        {
            sponsorStatus = bag.EatChars(6);
            sponsorBranch = bag.EatChars(5).TrimEnd();
            sponsorRank = bag.EatChars(6).TrimEnd();
            if (mtext.Version >= 2)
            {
                sponsorPayGrade = bag.EatChars(4);
            }

            sponsorName = Name.FromSource(bag.EatChars(27), Issuer.USStateDepartment, SourceFormat.PDF417, mtext.Version, 0b0);
            sponsorPdi = bag.EatChars(9);
            relationshipCode = bag.EatChars(6);
        }

        // Properties
        public string Status => sponsorStatus;
        public string Branch => sponsorBranch;
        public string Rank => sponsorRank;
        public string PayGrade => sponsorPayGrade;
        public Name Name => sponsorName;
        public string PDI => sponsorPdi;
        public string Relationship => relationshipCode;
    }
}
