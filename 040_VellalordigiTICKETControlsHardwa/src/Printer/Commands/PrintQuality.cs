namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary>
    /// Value for the print quality setting.
    /// </summary>
    enum PrintQuality: int
    {
        /// <summary> Low resolution. </summary>
        Low = 0,

        /// <summary> High resolution. </summary>
        High = 1
    }
}
