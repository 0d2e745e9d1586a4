/*
 * Declares managed mirrors of winmm mixer, auxiliary-device and ACM structures, flags and
 * callbacks, plus the version and configuration blocks of the lame_enc.dll encoder. The structs
 * are laid out sequentially, so field order, field widths and fixed-length strings must match the
 * native headers byte for byte. CharSet and Pack choose the string encoding and alignment the
 * native side expects. Several structs begin with a size field that the native function reads to
 * recognise the layout. Private reserved fields pad each struct to its full native length.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>
    /// One WAVE_FORMAT_* capability bit (mmeapi.h dwFormats) and the masks that group them by
    /// sample size, channel count and sample rate.
    /// </summary>
    [Flags]
    public enum AUDIO_FORMAT : uint
    {
        /// <summary>
        /// M0811 is bit 0 and lies inside three masks: 0x1 &amp; 0xF, 0x1 &amp; 0x333 and 0x1 &amp;
        /// 0x555 are all nonzero. So a capability word of 0x1 passes the SampleRateMask11,
        /// BitsPerSampleMask08 and MonoMask tests.
        /// </summary>
        M0811 = 0x00000001,
        /// <summary>
        /// A mask is tested with AND: a capability word belongs to the group when word &amp; mask
        /// is nonzero.
        /// </summary>
        SampleRateMask11 = 0x0000000F,
        SampleRateMask22 = 0x000000F0,
        BitsPerSampleMask08 = 0x00000333,
        MonoMask = 0x00000555,
    }

    /// <summary>mmeapi.h MIXERCAPS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MIXERCAPS
    {
        public ushort Mid;
        public ushort Pid;
        public uint DriverVersion;
        /// <summary>
        /// The name fills a fixed 32-character inline buffer, so the struct size never depends on
        /// the length of the string.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Name;
        public uint Support;
        public int Destinations;
    }

    /// <summary>mmeapi.h AUXCAPS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct AUXCAPS
    {
        public ushort Mid;
        public ushort Pid;
        public uint DriverVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Product;
        /// <summary>
        /// Technology and Reserved1 are two bytes each, so together they fill the four bytes before
        /// Support and keep Support at its native offset.
        /// </summary>
        public AUXCAPS_TECH Technology;
        private ushort Reserved1;
        public AUXCAPS_SUPPORT Support;
    }

    /// <summary>AUXCAPS technologies (AUXCAPS_*).</summary>
    public enum AUXCAPS_TECH : ushort { }

    /// <summary>AUXCAPS support flags (AUXCAPS_*).</summary>
    [Flags]
    public enum AUXCAPS_SUPPORT : uint { }

    /// <summary>msacm.h ACMSTREAMHEADER.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ACMSTREAMHEADER
    {
        /// <summary>
        /// ACM reads the struct size from this field, so it must hold
        /// Marshal.SizeOf(typeof(ACMSTREAMHEADER)) before the header is prepared.
        /// </summary>
        public int Size;
        public ACMSTREAMHEADER_STATUSF Status;
        public IntPtr User;
        public IntPtr Src;
        public int SrcLength;
        /// <summary>
        /// Set by the conversion to the number of source bytes consumed, at most SrcLength;
        /// DstLengthUsed likewise reports the bytes written to Dest.
        /// </summary>
        public int SrcLengthUsed;
        public IntPtr SrcUser;
        public IntPtr Dest;
        public int DstLength;
        public int DstLengthUsed;
        public IntPtr DstUser;
        /// <summary>
        /// Ten reserved DWORDs keep the managed header exactly as long as the native one.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        private uint[] Reserved;
    }

    /// <summary>msacm.h ACMDRIVERDETAILS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ACMDRIVERDETAILS
    {
        public int Size;
        public uint Type;
        public uint Comp;
        public ushort Mid;
        public ushort Pid;
        public uint VersionAcm;
        public uint VersionDriver;
        public uint Support;
        public uint FormatTags;
        public uint FilterTags;
        public IntPtr Icon;
        /// <summary>
        /// The five strings are inline character arrays of 32, 128, 80, 128 and 512, and they make
        /// up most of the struct's size, so changing any SizeConst breaks the native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ShortName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string LongName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Copyright;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Licensing;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string Features;
    }

    /// <summary>msacm.h ACMFORMATDETAILS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ACMFORMATDETAILS
    {
        public int Size;
        public int FormatIndex;
        public int FormatTag;
        public uint Support;
        /// <summary>
        /// Points to a caller-allocated format buffer of FormatSize bytes;
        /// ACM_METRIC.MAX_SIZE_FORMAT gives a size large enough for any installed format.
        /// </summary>
        public IntPtr Format;
        public int FormatSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string FormatName;
    }

    /// <summary>msacm.h ACMFORMATTAGDETAILS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ACMFORMATTAGDETAILS
    {
        public int Size;
        public int FormatTagIndex;
        public int FormatTag;
        public int FormatSize;
        public uint Support;
        public int StandardFormats;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
        public string FormatTagName;
    }

    /// <summary>acmStreamOpen flags.</summary>
    [Flags]
    public enum ACM_STREAMOPENF : uint
    {
        /// <summary>
        /// Tells the driver it need not keep up with real time while converting.
        /// </summary>
        NONREALTIME = 0x00000004,
    }

    /// <summary>acmStreamSize flags.</summary>
    public enum ACM_STREAMSIZEF : uint
    {
        /// <summary>
        /// Not a Flags enum, because the two modes exclude each other. With DESTINATION the given
        /// byte count is the destination size and acmStreamSize returns the matching source size; 0
        /// asks the other way round.
        /// </summary>
        DESTINATION = 0x00000001,
    }

    /// <summary>acmStreamConvert flags.</summary>
    [Flags]
    public enum ACM_STREAMCONVERTF : uint
    {
        /// <summary>
        /// START marks the first buffer of a stream and END the last, so the driver can reset and
        /// then flush its state. BLOCKALIGN converts only whole source blocks and leaves the
        /// remainder for the next call.
        /// </summary>
        BLOCKALIGN = 0x00000004,
        START = 0x00000010,
        END = 0x00000020,
    }

    /// <summary>acmDriverEnum flags.</summary>
    [Flags]
    public enum ACM_DRIVERENUMF : uint
    {
        None = 0x00000000,
    }

    /// <summary>acmFormatDetails flags.</summary>
    public enum ACM_FORMATDETAILSF : uint
    {
        UNKNOWN = 0x00000000,
    }

    /// <summary>acmFormatEnum flags.</summary>
    [Flags]
    public enum ACM_FORMATENUMF : uint { }

    /// <summary>acmFormatSuggest flags.</summary>
    [Flags]
    public enum ACM_FORMATSUGGESTF : uint { }

    /// <summary>acmMetrics indexes.</summary>
    public enum ACM_METRIC : uint
    {
        /// <summary>
        /// The values are the native acmMetrics indexes, so the gaps between 6 and 20 and between
        /// 24 and 30 must stay. COUNT_* metrics fill in a count, MAX_SIZE_* metrics a byte size.
        /// </summary>
        COUNT_DRIVERS = 1,
        COUNT_CODECS = 2,
        COUNT_CONVERTERS = 3,
        COUNT_FILTERS = 4,
        COUNT_DISABLED = 5,
        COUNT_HARDWARE = 6,
        COUNT_LOCAL_DRIVERS = 20,
        COUNT_LOCAL_CODECS = 21,
        COUNT_LOCAL_CONVERTERS = 22,
        COUNT_LOCAL_FILTERS = 23,
        COUNT_LOCAL_DISABLED = 24,
        HARDWARE_WAVE_INPUT = 30,
        HARDWARE_WAVE_OUTPUT = 31,
        MAX_SIZE_FORMAT = 50,
        MAX_SIZE_FILTER = 51,
        DRIVER_SUPPORT = 100,
        DRIVER_PRIORITY = 101,
    }

    /// <summary>acmDriverEnum callback.</summary>
    public delegate bool ACMDRIVERENUMCB(IntPtr hadid, IntPtr dwInstance, uint fdwSupport);
    /// <summary>acmFormatEnum callback.</summary>
    public delegate bool ACMFORMATENUMCB(IntPtr hadid, ref ACMFORMATDETAILS pafd, IntPtr dwInstance, uint fdwSupport);
    /// <summary>acmFormatTagEnum callback.</summary>
    public delegate bool ACMFORMATTAGENUMCB(IntPtr hadid, IntPtr paftd, IntPtr dwInstance, uint fdwSupport);
    /// <summary>waveInOpen callback.</summary>
    public delegate void WaveInProc(IntPtr hwi, uint uMsg, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2);
    /// <summary>waveOutOpen callback.</summary>
    public delegate void WaveOutProc(IntPtr hwo, uint uMsg, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2);

    /// <summary>lame_enc.dll (BladeEnc interface) error codes.</summary>
    public enum BE_ERR : uint
    {
        /// <summary>
        /// Only the success code is declared, so a result can be checked against SUCCESSFUL; any
        /// other value is one of the encoder's error codes.
        /// </summary>
        SUCCESSFUL = 0x00000000,
    }

    /// <summary>LAME quality presets.</summary>
    public enum LQP : ushort
    {
        NORMAL_QUALITY = 0,
    }

    /// <summary>lame_enc.dll BE_VERSION.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct BE_VERSION
    {
        /// <summary>
        /// Pack = 1 removes all padding, so each field directly follows the previous one; Day,
        /// Month and Year together take four bytes.
        /// </summary>
        public byte DLLMajorVersion;
        public byte DLLMinorVersion;
        public byte MajorVersion;
        public byte MinorVersion;
        public byte Day;
        public byte Month;
        public ushort Year;
        /// <summary>
        /// HomePage is a 129-byte ANSI inline buffer; the 125 reserved bytes after the flag bytes
        /// bring the struct to its full native length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string HomePage;
        public byte AlphaLevel;
        public byte BetaLevel;
        public byte MMXEnabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 125)]
        private byte[] Reserved;
    }

    /// <summary>lame_enc.dll BE_CONFIG in its LAME header version (LHV1) form.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct BE_CONFIG
    {
        /// <summary>
        /// Config tells the DLL which form of its configuration union follows; this struct lays out
        /// only the LHV1 form.
        /// </summary>
        public uint Config;
        public uint StructVersion;
        /// <summary>
        /// StructSize and StructVersion let the DLL check which layout it was given, so StructSize
        /// should equal Marshal.SizeOf of this struct.
        /// </summary>
        public uint StructSize;
        public uint SampleRate;
        public uint ReSampleRate;
        public int Mode;
        public uint Bitrate;
        public uint MaxBitrate;
        /// <summary>
        /// Preset is only two bytes; with Pack = 4, two padding bytes follow it, so MpegVersion and
        /// each later uint stay on a four-byte boundary.
        /// </summary>
        public LQP Preset;
        public uint MpegVersion;
        public uint PsyModel;
        public uint Emphasis;
        public int Private;
        public int CRC;
        public int Copyright;
        public int Original;
        public int WriteVBRHeader;
        public int EnableVBR;
        public int VBRQuality;
        public uint VbrAbr_bps;
        public int VbrMethod;
        public int NoRes;
        public int StrictIso;
        public ushort Quality;
        /// <summary>
        /// The 237 reserved bytes pad the struct to the native size the DLL expects.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 237)]
        private byte[] Reserved;
    }
}

namespace System.Native.Audio
{
    /// <summary>MPEG audio frame header version field.</summary>
    public enum MPEG_VERSION : byte { }
    /// <summary>MPEG audio frame header layer field.</summary>
    public enum MPEG_LAYER : byte { }
    /// <summary>MPEG audio frame header channel mode field.</summary>
    public enum MPEG_CHANNEL : byte { }
    /// <summary>MPEG audio frame header mode extension field.</summary>
    public enum MPEG_MODE_EXTENSIONS : byte { }
    /// <summary>MPEG audio frame header emphasis field.</summary>
    public enum MPEG_EMPHASIS : byte { }

    /// <summary>Handler a wave device calls for its open, data and close messages.</summary>
    public delegate void WaveMessageCallback(IntPtr param1, IntPtr param2);
}
