namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary>
    /// Value 2 has no name here.
    /// </summary>
    enum PrintMode: int
    {
        /// <summary> ESC/P mode. </summary>
        EscP = 0,

        /// <summary> Raster mode. </summary>
        Raster = 1,
        
        /// <summary> PTouch mode. </summary>
        Ptouch = 3
    }
}
