/*
 * Flag sets for when up-down buttons show and when the mouse wheel acts; Always (7) includes both
 * the Focus and MouseOver bits, so a flag test for either one passes.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [Flags]
    public enum NumericUpDownButtonsVisibility
    {
        Never = 0,
        Focus = 1,
        MouseOver = 2,
        Always = 7
    }

    [Flags]
    public enum NumericUpDownMouseWheelMode
    {
        Never = 0,
        Focus = 1,
        MouseOver = 2,
        Always = 7
    }
}
