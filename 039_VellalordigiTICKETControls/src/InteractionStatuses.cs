/*
 * Bit flags for a control's interaction state. Three groups of eight levels each fill the lower
 * bytes: highlight in the lowest byte, warning in the next and error in the third, and each group
 * has a mask that isolates it. Three further independent states sit in the top byte. For example,
 * Highlight2 | Warning1 is 0x102, and masking it with HighlightMask leaves 0x2.
 */
using System;

namespace Vellalor.digiTICKET.Controls
{
    [Flags]
    public enum InteractionStatuses : uint
    {
        None = 0,
        Highlight1 = 0x1,
        Highlight2 = 0x2,
        Highlight3 = 0x4,
        Highlight4 = 0x8,
        Highlight5 = 0x10,
        Highlight6 = 0x20,
        Highlight7 = 0x40,
        Highlight8 = 0x80,
        HighlightMask = Highlight1 | Highlight2 | Highlight3 | Highlight4 | Highlight5 | Highlight6 | Highlight7 | Highlight8,
        Warning1 = 0x100,
        Warning2 = 0x200,
        Warning3 = 0x400,
        Warning4 = 0x800,
        Warning5 = 0x1000,
        Warning6 = 0x2000,
        Warning7 = 0x4000,
        Warning8 = 0x8000,
        WarningMask = Warning1 | Warning2 | Warning3 | Warning4 | Warning5 | Warning6 | Warning7 | Warning8,
        Error1 = 0x10000,
        Error2 = 0x20000,
        Error3 = 0x40000,
        Error4 = 0x80000,
        Error5 = 0x100000,
        Error6 = 0x200000,
        Error7 = 0x400000,
        Error8 = 0x800000,
        ErrorMask = Error1 | Error2 | Error3 | Error4 | Error5 | Error6 | Error7 | Error8,
        /// <summary>
        /// Gives 0x00FFFFFF; the top byte holds the states below, which have no Metro style.
        /// </summary>
        All = HighlightMask | WarningMask | ErrorMask,
        /// <summary>
        /// Alias with the same value as Warning1, 0x100, so the two names compare equal and
        /// ToString of that value may print either one.
        /// </summary>
        Warning = Warning1,
        Required = 0x1000000,
        Completed = 0x2000000,
        ReadOnly = 0x4000000,
    }
}
