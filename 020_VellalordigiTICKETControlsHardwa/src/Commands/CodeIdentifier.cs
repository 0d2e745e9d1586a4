namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.Commands
{
    /// <summary>
    /// The values come from the two-character prefix on scanned data. None also covers data with no
    /// prefix or an unknown one.
    /// </summary>
    internal enum CodeIdentifier
    {
        #region Values

        /// <summary>
        /// Barcode UPC-A, UPC-E, 
        /// EAN 13 (ISBN), EAN 8
        /// </summary>
        None = 0,

        /// <summary>
        /// Code 39 Barcode.
        /// </summary>
        Code39 = 1,

        /// <summary>
        /// Code 128
        /// </summary>
        Cod128 = 2,

        /// <summary>
        /// PDF / PDF417 
        /// </summary>
        Pdf417 = 3,

        /// <summary>
        /// MagStripe.
        /// </summary>
        MagStripe = 4,

        #endregion Values
    }
}
