namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary>
    /// Values start at 1, so 0 has no name here.
    /// </summary>
    enum PrintStartTriggerType: int
    {
        /// <summary> When received a text string set with "ESC i X P". </summary>
        TextReceived = 1,

        /// <summary> When received all objects. </summary>
        AllObjectsReceived = 2,

        /// <summary> When specified number of characters are received. </summary>
        NumberOfCharsReceived = 3,
    }
}
