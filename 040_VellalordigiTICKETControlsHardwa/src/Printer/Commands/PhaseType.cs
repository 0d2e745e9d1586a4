namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary> Represents phase type. </summary>
    enum PhaseType: byte
    {
        /// <summary>
        /// Phase value reported in status replies.
        /// </summary>
        Receiving = 0x00,

        Printing = 0x01
    }
}
