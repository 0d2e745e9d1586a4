namespace MelmeVel
{
    /// <summary>
    /// Text constants of the parsers. Code under MelmeVel.DLIDLib finds this class before
    /// Microsoft.VisualBasic.Constants, so the line ends it uses are held here too.
    /// </summary>
    internal static class Constants
    {
        internal const string ANSIPDF417HeaderStart = "@";
        internal const string vbLf = Microsoft.VisualBasic.Constants.vbLf;
        internal const string vbNewLine = Microsoft.VisualBasic.Constants.vbNewLine;
    }
}

namespace MelmeVel.DLIDLib
{
    /// <summary>
    /// Document codes that open an MRZ (ICAO 9303): their first characters pick the parser.
    /// </summary>
    internal static class SourceFormatIdentifierPosition
    {
        internal const string MRPPassport = "P<";
        internal const string MRVA = "V<";
        internal const string TD1TravelDocument = "I<";
        internal const string TD1AlienRegistration = "A<";
        internal const string TD1EmployeeAuthorizationDocument = "C<";
    }
}
