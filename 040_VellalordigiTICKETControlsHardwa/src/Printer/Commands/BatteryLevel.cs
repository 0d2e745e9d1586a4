/*
 * Byte codes for battery state, with a separate code for when the AC adapter is in use.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary> Represents battery level. </summary>
    enum BatteryLevel: byte
    {
        Full = 0x00,

        Half = 0x01,

        Low = 0x02,

        RequiresChanging = 0x03,

        AcAdapterInUse = 0x04
    }
}
