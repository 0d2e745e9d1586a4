/*
 * Revision 3 Civilian Volunteer ID: after the base constructors run, it reads the sponsor-only
 * fields from the shared reader.
 */
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A class that represents a Civilian Volunteer ID
    /// </summary>
    public sealed class MilitaryID_TeslinCV3 : MilitaryID_TeslinCV
    {
        internal MilitaryID_TeslinCV3(DlSubfile header, string text) : base(header, text)
        {
            ReadCvFields();
        }

        internal void ReadCvFields()
        {
            // Sponsor cards only: 45 more characters, split 4, 3, 3 and 35, kept untrimmed.
            if (this.sponsorFlag)
            {
                payGradeValue = this.reader.EatChars(4);
                gccValue = this.reader.EatChars(3);
                bloodTypeValue = this.reader.EatChars(3);
                remainderText = this.reader.EatChars(35);
            }
        }
    }
}
