namespace DriverLicense
{
    sealed partial class DlidHeader
    {
        // File types of the military Teslin families (US and CV). The header holds four
        // characters and must begin with "ANSI", so both families share that type; the US family
        // is tried first.
        internal const string mhKNDT = "ANSI";
        internal const string mCVdo = "ANSI";
    }
}
