namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary>
    /// Setting value for FNC1 replacement.
    /// </summary>
    enum Fnc1Replacement: int
    {
        /// <summary> FNC1 is not replaced. </summary>
        Off = 0,

        /// <summary> FNC1 is replaced. </summary>
        On = 1
    }
}
