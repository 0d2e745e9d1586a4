namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary> Represents country code. </summary>
    enum CountryCode: byte
    {
        /// <summary>
        /// Only one value is defined; any other byte from a reply has no name here.
        /// </summary>
        Default = 0x30,
    }
}
