/*
 * Control visual states as combinable flags, plus a single-value enum whose members take the same
 * numbers, so a cast between the two keeps each state's meaning; for example, Disabled is 4 in
 * both.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro
{
    [Flags]
    public enum MetroControlStates
    {
        Normal = 0x0,
        Hover = 0x1,
        Press = 0x2,
        Disabled = 0x4,
        All = Normal | Hover | Press | Disabled
    }

    public enum MetroControlState
    {
        Normal = (int)MetroControlStates.Normal,
        Hover = (int)MetroControlStates.Hover,
        Press = (int)MetroControlStates.Press,
        Disabled = (int)MetroControlStates.Disabled
    }
}
