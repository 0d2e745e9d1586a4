/*
 * Enumerations of printer setting values for print mode, print quality, cutting, print-start
 * trigger and FNC1 replacement.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    internal enum PrintMode
    {
        EscP = 0,
        Raster = 1,
        /// <summary>
        /// No member has the value 2.
        /// </summary>
        Ptouch = 3,
    }

    internal enum PrintQuality
    {
        Low = 0,
        High = 1,
    }

    internal enum CutOption
    {
        Off = 0,
        On = 1,
    }

    internal enum PrintStartTriggerType
    {
        TextReceived = 0x01,
        AllObjectsReceived = 0x02,
        NumberOfCharsReceived = 0x03,
    }

    internal enum Fnc1Replacement
    {
        Off = 0x00,
        On = 0x01,
    }
}
