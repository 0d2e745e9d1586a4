namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary>
    /// Value for the cut option settings.
    /// </summary>
    enum CutOption: int
    {
        /// <summary> No cutting after each label. </summary>
        Off = 0,

        /// <summary> Cuts length of label is set in the receipt print data. </summary>
        On = 1
    }
}
