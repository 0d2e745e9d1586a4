/*
 * Version 2 Defense ID: adds pay grade and overrides the sponsor-section read, which runs once,
 * from this constructor or from the version 3 constructor.
 */
using System;
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A class that represents a U.S. Department of Defense ID, version 2
    /// </summary>
    public class MilitaryID_TeslinUS2 : MilitaryID_TeslinUS1
    {
        internal string payGradeValue;

        internal MilitaryID_TeslinUS2(DlSubfile header, string text) : base(header, text)
        {
            Type myType = GetType();
            var tmp = typeof(MilitaryID_TeslinUS2);
            if (myType == tmp)
            {
                // Only an exact MilitaryID_TeslinUS2 instance reads here; a version 3 instance
                // calls this override from its own constructor instead.
                ReadSponsorSection();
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

        internal override void ReadSponsorSection()
        {
            if (sponsorFlag)
            {
                // Sponsor cards read 4 pay-grade characters, then the version 1 Geneva code and
                // blood type, 10 characters in all.
                this.payGradeValue = this.reader.EatChars(4).TrimEnd();
                base.ReadSponsorSection();
            }
            else if (header.Revision >= 2)
            {
                this.sponsorValue = new Sponsor(header, this.reader);
            }
        }
    }
}
