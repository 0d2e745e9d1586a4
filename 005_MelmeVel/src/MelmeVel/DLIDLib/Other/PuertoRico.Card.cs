namespace MelmeVel.DLIDLib.Other
{
    public sealed partial class PuertoRico
    {
        /// <summary>
        /// Neither copy of the library holds the layout of the 220-character Puerto Rico card
        /// (the fields DeQue hands out), so such data is reported as not parsable.
        /// </summary>
        internal PuertoRico(string RawData)
        {
            throw new InvalidFormatException("The Puerto Rico card layout cannot be read by this build.");
        }
    }
}
