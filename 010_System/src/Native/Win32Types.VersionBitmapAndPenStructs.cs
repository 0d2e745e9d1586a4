/*
 * Declares sequential-layout mirrors of three native records and one SDP header enum, for
 * marshalling to native calls and to file data. Field order and the StructLayout settings fix
 * every offset, so reordering or retyping a field changes what the native side reads.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>winnt.h OSVERSIONINFOEXW (VerifyVersionInfo).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct OSVERSIONINFOEX
    {
        /// <summary>
        /// The native side takes this as the record's length, so set it to Marshal.SizeOf of this
        /// struct before passing it.
        /// </summary>
        public int dwOSVersionInfoSize;
        public uint dwMajorVersion;
        public uint dwMinorVersion;
        public uint dwBuildNumber;
        public VER_PLATFORM dwPlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public ushort wServicePackMajor;
        public ushort wServicePackMinor;
        public VER_SUITE wSuiteMask;
        public VER_NT wProductType;
        public byte wReserved;
    }
}

namespace System.Native
{
    /// <summary>The size index in the low three bits of an SDP data element header.</summary>
    public enum SizeIndex
    {
        /// <summary>
        /// Values 0 to 4 give the data size directly (1, 2, 4, 8 or 16 bytes, and 0 also covers
        /// nil). Values 5 to 7 mean a 1, 2 or 4-byte length field follows. For example, low bits of
        /// 6 mean a UInt16 length comes next.
        /// </summary>
        LengthOneByteOrNil = 0,
        LengthTwoBytes = 1,
        LengthFourBytes = 2,
        LengthEightBytes = 3,
        LengthSixteenBytes = 4,
        AdditionalUInt8 = 5,
        AdditionalUInt16 = 6,
        AdditionalUInt32 = 7,
    }
}

namespace System.Native
{
    /// <summary>wingdi.h BITMAPFILEHEADER, packed on 2-byte boundaries as in a .bmp file.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct BITMAPFILEHEADER
    {
        /// <summary>
        /// Pack = 2 puts Size at offset 2 instead of 4, so the header is 14 bytes (2+4+2+2+4), as
        /// stored in the file.
        /// </summary>
        public ushort Type;
        public int Size;
        public ushort Reserved1;
        public ushort Reserved2;
        public uint OffBits;
    }

    /// <summary>wingdi.h EXTLOGPEN.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct EXTLOGPEN
    {
        public uint elpPenStyle;
        public uint elpWidth;
        public uint elpBrushStyle;
        public COLORREF elpColor;
        public IntPtr elpHatch;
        public uint elpNumEntries;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public uint[] elpStyleEntry;
    }
}
