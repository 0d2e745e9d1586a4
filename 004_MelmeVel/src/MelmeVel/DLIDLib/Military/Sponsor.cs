/*
 * Reads a sponsor record from the shared card reader in fixed-width fields, one after another, and
 * serves the values through read-only properties.
 */
using System;
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A class that represents the Sponsor field associated with Reserve and Guard Active ID cards.
    /// </summary>
    public sealed class Sponsor
    {
        internal string statusValue;
        internal string branchValue;
        internal string rankValue;
        internal string payGradeValue;
        internal Name nameValue;
        internal string pdiValue;
        internal string relationshipValue;

        /// <summary>
        /// Consumes 6 + 5 + 6 + 27 + 9 + 6 = 59 characters, or 63 when the revision is 2 or higher
        /// and a 4-character pay grade follows the rank. Branch and rank are trimmed of trailing
        /// spaces; status, pay grade, PDI and relationship keep theirs.
        /// </summary>
        internal Sponsor(DlSubfile header, FieldParser text)
        {
            statusValue = text.EatChars(6);
            branchValue = text.EatChars(5).TrimEnd();
            rankValue = text.EatChars(6).TrimEnd();
            // At revision 1 PayGrade stays null, and the name field begins right after the rank.
            if (header.Revision >= 2)
                payGradeValue = text.EatChars(4);
            // Name.FromCardData decodes the 27-character name block, using the header revision.
            nameValue = Name.FromCardData(text.EatChars(27), Issuer.USStateDepartment,
                SourceFormat.PDF417, header.Revision, 0);
            pdiValue = text.EatChars(9);
            relationshipValue = text.EatChars(6);
        }

        public string Status
        {
            get
            {
                string result = statusValue;
                return result;
            }
        }

        public string Branch
        {
            get
            {
                string result = branchValue;
                return result;
            }
        }

        public string Rank
        {
            get
            {
                string result = rankValue;
                return result;
            }
        }

        public string PayGrade
        {
            get
            {
                string result = payGradeValue;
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

        public string PDI
        {
            get
            {
                string result = pdiValue;
                return result;
            }
        }

        public string Relationship
        {
            get
            {
                string result = relationshipValue;
                return result;
            }
        }
    }
}
