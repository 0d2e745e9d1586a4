/*
 * Byte codes for the kind of status message the printer sent, from a plain reply to a phase
 * change.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary> Represents status type. </summary>
    enum StatusType: byte
    {
        Reply = 0x00,

        PrintCompleted = 0x01,

        Error = 0x02,

        TurnedOff = 0x04,

        Notification = 0x05,

        PhaseChange = 0x06
    }
}
