namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.Commands
{
    /// <summary>
    /// These match the texts the scanner sends when the no-read message is on.
    /// </summary>
    internal enum NoReadMessageResponse
    {
        #region Values

        /// <summary>
        /// ERR: Not PDF417
        /// </summary>
        NotPdf417 = 0,

        /// <summary>
        /// ERR: Damaged code words
        /// </summary>
        DamagedCodeWords = 1,

        /// <summary>
        /// ERR: Misread code words
        /// </summary>
        MisreadCodeWords = 2,

        /// <summary>
        /// ERR: Translation error
        /// </summary>
        TranslationError = 3,

        #endregion Values

        // length exceed = ERR: Length
    }
}
