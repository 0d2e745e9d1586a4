namespace DriverLicense
{
    /// <summary>
    /// Token orders ParsedName splits a name field by (L last, F first, M middle, S suffix, T
    /// title); the LFM family needs at least two tokens.
    /// </summary>
    internal enum NameFormat
    {
        LF = 0,
        LFM = 1,
        LFMT = 2,
        LFMS = 3,
        LFMST = 4
    }
}
