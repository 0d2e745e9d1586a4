namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    /// <summary>
    /// Lists five barcode symbologies, from Code 39 to PDF417 and Aztec.
    /// </summary>
    public enum BarcodeSymbology
    {
        Code39,
        Code93,
        Code128,
        CodePdf417,
        Aztec,
    }
}
