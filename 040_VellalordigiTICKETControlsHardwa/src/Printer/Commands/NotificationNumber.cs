namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary> Represents notification number. </summary>
    enum NotificationNumber: byte
    {
        /// <summary> Not Applicable. </summary>
        Na = 0x00,

        /// <summary> Cooling started. </summary>
        CoolingStarted = 0x03,

        /// <summary> Cooling finished. </summary>
        CoolingFinished = 0x04
    }
}
