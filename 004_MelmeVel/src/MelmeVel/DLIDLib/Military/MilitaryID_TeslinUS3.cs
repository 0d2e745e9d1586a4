using App;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Military
{
    /// <summary>
    ///     A class that represents a U.S. Department of Defense ID, version 3
    /// </summary>
    public sealed class MilitaryID_TeslinUS3 : MilitaryID_TeslinUS2
    {
        internal MilitaryID_TeslinUS3(DlSubfile header, string text) : base(header, text)
        {
            // Neither the US1 nor the US2 constructor reads the sponsor section for this type.
            // This call, which resolves to the US2 override, is therefore its single read.
            base.ReadSponsorSection();
        }
    }
}
