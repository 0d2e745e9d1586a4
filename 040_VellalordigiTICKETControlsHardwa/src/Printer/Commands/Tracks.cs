/*
 * Flag set of magnetic stripe tracks; All is 7, which GetTurnMcrOn sends as one character.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    [Flags]
    enum Tracks: int
    {
        Track1 = 1,

        Track2 = 2,

        Track3 = 4,

        All = Track1 | Track2 | Track3
    }
}
