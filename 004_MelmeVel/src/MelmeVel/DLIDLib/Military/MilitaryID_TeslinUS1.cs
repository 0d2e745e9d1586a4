/*
 * Version 1 Defense ID: after the base constructors run, it reads a sponsor section whose content
 * depends on sponsorFlag.
 */
using System;
using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A class that represents a U.S. Department of Defense ID, version 1
    /// </summary>
    public class MilitaryID_TeslinUS1 : MilitaryID_TeslinUS
    {

        internal MilitaryID_TeslinUS1(DlSubfile header, string text) : base(header, text)
        {
            // The type test keeps derived classes from reading the section here.
            // MilitaryID_TeslinUS2 and MilitaryID_TeslinUS3 trigger it themselves, so the reader
            // advances past it only once.
            if (GetType() == typeof(MilitaryID_TeslinUS1)) ReadSponsorSection();
        }

        internal virtual void ReadSponsorSection()
        {
            if (sponsorFlag)
            {
                genevaCodeValue = reader.EatChars(3).TrimEnd();
                bloodTypeValue = reader.EatChars(3).TrimEnd();
            }
            else if (header.Revision == 1)
            {
                sponsorValue = new Sponsor(header, reader);
            }
        }
    }
}
