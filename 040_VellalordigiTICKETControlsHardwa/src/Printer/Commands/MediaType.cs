namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary> Represents media type. </summary>
    enum MediaType: byte
    {
        /// <summary> No media. </summary>
        None = 0x00,

        /// <summary> Continuous media. </summary>
        Continuous = 0x4A,

        /// <summary> Die-cut label after each label. </summary>
        DieCut = 0x4B
    }
}
