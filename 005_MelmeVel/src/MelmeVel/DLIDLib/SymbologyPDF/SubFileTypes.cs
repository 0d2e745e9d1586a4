namespace MelmeVel.DLIDLib.SymbologyPDF
{
    /// <summary>
    /// File types that open a PDF417 identification file header (DlidHeader requires "ANSI").
    /// </summary>
    internal static class SubFileTypes
    {
        internal const string ANSI = "ANSI";
        internal const string IAIN = "AAMVA";
    }
}
