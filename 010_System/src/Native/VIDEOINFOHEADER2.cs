namespace System.Native
{
    /// <summary>
    /// The first five fields match VIDEOINFOHEADER, but the extra fields push bmiHeader to a
    /// different offset.
    /// </summary>
    public struct VIDEOINFOHEADER2
    {
        public RECT rcSource;
        public RECT rcTarget;
        public int dwBitRate;
        public int dwBitErrorRate;
        public REFERENCE_TIME_100NS AvgTimePerFrame;
        public AMINTERLACE dwInterlaceFlags;
        public AMCOPYPROTECT dwCopyProtectFlags;
        public int dwPictAspectRatioX;
        public int dwPictAspectRatioY;
        public AMCONTROL dwControlFlags;
        public int dwReserved2;
        public BITMAPINFOHEADER bmiHeader;
    }
}
