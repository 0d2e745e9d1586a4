/*
 * Declares the native mixer structures and the flag and code enums used to query mixer lines and
 * controls and to read or write control values. Structures are marshaled with fixed layouts:
 * strings as fixed-size inline character buffers, and a details header that points to a
 * caller-supplied array of value structs. Several enums are bit fields whose parts are pulled out
 * with the MASK or QUERYMASK members, so values are built and tested with AND and OR, not compared
 * as whole numbers.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    #region Native wrap structures

    [StructLayout(LayoutKind.Sequential)]
    struct MIXERLINE
    {
        /// <summary>
        /// ByValTStr buffers are inline and fixed size; a name longer than SizeConst − 1 characters
        /// is cut short, and the terminator takes the last slot.
        /// </summary>
        private const int MIXER_SHORT_NAME_CHARS = 16;
        public const int MIXER_LONG_NAME_CHARS = 64;

        public int Struct;
        public int Destination;
        public int Source;
        public int LineID;

        /// <summary>
        /// The type is uint-based: SOURCE sets bit 31, and ACTIVE and DISCONNECTED are tested as
        /// separate bits.
        /// </summary>
        public MIXERLINE_LINEF Line;
        public uint User;
        public MIXERLINE_COMPONENTTYPE ComponentType;
        public int Channels;
        public int Connections;
        public int Controls;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
        public string ShortName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
        public string Name;

        /// <summary>
        /// Embedded inline, so its fields, including its own fixed 32-character name, follow Name
        /// directly in the marshaled block.
        /// </summary>
        public TargetStruct Target;

        [StructLayout(LayoutKind.Sequential)]
        public struct TargetStruct
        {
            private const int MAXPNAMELEN = 32;

            public MIXERLINE_TARGETTYPE Type;
            public uint DeviceID;
            public ushort Mid;
            public ushort Pid;
            public MMVERSION DriverVersion;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAXPNAMELEN)]
            public string Name;
        }
    }

    /// <summary>
    /// The offsets are fixed by hand. Owner and MultipleItems share offset 12, so writing one
    /// overwrites the other. Details points to a caller-allocated array of DetailsSize-byte value
    /// structs, such as the BOOLEAN, SIGNED, UNSIGNED or LISTTEXT types below.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    struct MIXERCONTROLDETAILS
    {
        [FieldOffset(0)]
        public int Struct;

        [FieldOffset(4)]
        public int ControlID;

        [FieldOffset(8)]
        public int Channels;

        [FieldOffset(12)]
        public IntPtr Owner;

        [FieldOffset(12)]
        public int MultipleItems;

        [FieldOffset(16)]
        public int DetailsSize;

        [FieldOffset(20)]
        public IntPtr Details;
    }

    /// <summary>
    /// The native value is an int; any nonzero value counts as true.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct MIXERCONTROLDETAILS_BOOLEAN
    {
        public int Value;
    }

    [StructLayout(LayoutKind.Sequential)]
    struct MIXERCONTROLDETAILS_LISTTEXT
    {
        public const int MIXER_LONG_NAME_CHARS = 64;

        public uint Param1;
        public uint Param2;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
        public string Name;
    }

    [StructLayout(LayoutKind.Sequential)]
    struct MIXERCONTROLDETAILS_SIGNED
    {
        public int Value;
    }

    [StructLayout(LayoutKind.Sequential)]
    struct MIXERCONTROLDETAILS_UNSIGNED
    {
        public uint Value;
    }

    #endregion

    #region Flags

    [Flags]
    enum MIXERCONTROL_CONTROLF : uint
    {
        UNIFORM = 0x00000001,  // m_lValue and m_lMinimum are valid
        MULTIPLE = 0x00000002,  // uMultipleItems is valid
        DISABLED = 0x80000000,
    }

    [Flags]
    enum MIXERLINE_LINEF : uint
    {
        ACTIVE = 0x00000001,  // line is active
        DISCONNECTED = 0x00008000,  // line is disconnected
        SOURCE = 0x80000000
    }

    /// <summary>
    /// QUERYMASK (0xF) isolates the low nibble that picks the query kind, and VALUE is 0 within it.
    /// </summary>
    enum MIXER_GETCONTROLDETAILSF
    {
        VALUE = 0x00000000,  // pDetails is a pointer to a xxxx_CONTROLDETAILS struct
        LISTTEXT = 0x00000001,
        QUERYMASK = 0x0000000F
    }

    [Flags]
    enum MIXER_GETLINECONTROLSF : uint
    {
        ALL = 0x00000000,
        ONEBYID = 0x00000001,
        ONEBYTYPE = 0x00000002,
        GETLINECONTROLSF_QUERYMASK = 0x0000000F
    }

    /// <summary>
    /// Marked [Flags], but values 0 to 4 are choices inside QUERYMASK, not independent bits;
    /// COMPONENTTYPE (3) equals SOURCE | LINEID numerically. Compare with (flags &amp; QUERYMASK)
    /// == member, not with HasFlag.
    /// </summary>
    [Flags]
    enum MIXER_GETLINEINFOF
    {
        DESTINATION = 0x00000000,
        SOURCE = 0x00000001,
        LINEID = 0x00000002,
        COMPONENTTYPE = 0x00000003,
        TARGETTYPE = 0x00000004,
        QUERYMASK = 0x0000000F,
    }

    /// <summary>
    /// The top nibble holds the id kind, and HANDLE (0x80000000) marks the id as an open handle;
    /// for example HWAVEIN = 0x20000000 | 0x80000000 = 0xA0000000. AUX has no handle form here.
    /// </summary>
    [Flags]
    enum MIXER_OBJECTF : uint
    {
        MIXER = 0x00000000,
        HANDLE = 0x80000000,  // uMxId is a mixer handle (HMIXEROBJ)
        HMIXER = HANDLE,
        WAVEOUT = 0x10000000,  // uMxId is an HWAVEOUT
        HWAVEOUT = WAVEOUT | HANDLE,
        WAVEIN = 0x20000000,  // uMxId is an HWAVEIN
        HWAVEIN = WAVEIN | HANDLE,
        MIDIOUT = 0x30000000,  // uMxId is an HMIDIOUT
        HMIDIOUT = MIDIOUT | HANDLE,
        MIDIIN = 0x40000000,  // uMxId is an HMIDIIN
        HMIDIIN = MIDIIN | HANDLE,
        AUX = 0x50000000
    }

    enum MIXER_SETCONTROLDETAILSF
    {
        VALUE = 0x00000000,  // pDetails is a pointer to a xxxx_CONTROLDETAILS struct
        CUSTOM = 0x00000001,
        QUERYMASK = 0x0000000F,
    }

    #endregion
    #region Enums

    /// <summary>
    /// Each type packs a class (mask 0xF0000000), a subclass (0x0F000000), units (0x00FF0000) and a
    /// low-word index. For example VOLUME 0x50030001 is FADER class, UNSIGNED units, index 1.
    /// MILLITIME 0x61030000 is TIME class, TIME_MILLISECS subclass, UNSIGNED units.
    /// </summary>
    enum MIXERCONTROL_CONTROLTYPE : uint
    {
        CUSTOM = 0x00000000,  // custom control
        BOOLEANMETER = 0x10010000,
        SIGNEDMETER = 0x10020000,
        PEAKMETER = 0x10020001,
        UNSIGNEDMETER = 0x10030000,
        BOOLEAN = 0x20010000,
        ONOFF = 0x20010001,
        MUTE = 0x20010002,
        MONO = 0x20010003,
        LOUDNESS = 0x20010004,
        STEREOENH = 0x20010005,
        BASS_BOOST = 0x20012277,
        BUTTON = 0x21010000,
        DECIBELS = 0x30040000,  // in 10ths
        SIGNED = 0x30020000,
        UNSIGNED = 0x30030000,
        PERCENT = 0x30050000,  // in 10ths
        SLIDER = 0x40020000,
        PAN = 0x40020001,
        QSOUNDPAN = 0x40020002,
        FADER = 0x50030000,
        VOLUME = 0x50030001,
        BASS = 0x50030002,
        TREBLE = 0x50030003,
        EQUALIZER = 0x50030004,
        SINGLESELECT = 0x70010000,
        MUX = 0x70010001,
        MULTIPLESELECT = 0x71010000,
        MIXER = 0x71010001,
        MICROTIME = 0x60030000,
        MILLITIME = 0x61030000
    }

    enum MIXERCONTROL_CT_CLASS : uint
    {
        MASK = 0xF0000000,
        CUSTOM = 0x00000000,
        METER = 0x10000000,
        SWITCH = 0x20000000,
        NUMBER = 0x30000000,
        SLIDER = 0x40000000,
        FADER = 0x50000000,
        TIME = 0x60000000,
        LIST = 0x70000000
    }

    /// <summary>
    /// Several members share a value (0 or 0x01000000), because the same subclass bits mean
    /// different things in each control class; read them together with the class.
    /// </summary>
    enum MIXERCONTROL_CT_SC : uint
    {
        MASK = 0x0F000000,
        SWITCH_BOOLEAN = 0x00000000,  // ON/OFF switch
        SWITCH_BUTTON = 0x01000000,  // momentary switch
        METER_POLLED = 0x00000000,  // polled meter
        TIME_MICROSECS = 0x00000000,  // microseconds
        TIME_MILLISECS = 0x01000000,  // milliseconds
        LIST_SINGLE = 0x00000000,  // single selection
        LIST_MULTIPLE = 0x01000000
    }

    /// <summary>
    /// Unlike the class and subclass enums this one is int-based, so a uint control type must be
    /// cast before being ANDed with MASK.
    /// </summary>
    enum MIXERCONTROL_CT_UNITS : int
    {
        MASK = 0x00FF0000,
        CUSTOM = 0x00000000,  // no units defined
        BOOLEAN = 0x00010000,  // boolean values
        SIGNED = 0x00020000,  // signed values
        UNSIGNED = 0x00030000,  // unsigned values
        DECIBELS = 0x00040000,  // decibel value
        PERCENT = 0x00050000  // percent value
    }

    /// <summary>
    /// Destination types run from 0 to 8 and source types from 0x1000 to 0x100A; FIRST and LAST
    /// repeat their end members so a range check can test them, for example SRC_MICROPHONE =
    /// 0x1003.
    /// </summary>
    enum MIXERLINE_COMPONENTTYPE : int
    {
        DST_FIRST = 0x00000000,
        DST_UNDEFINED = DST_FIRST,
        DST_DIGITAL = 1,
        DST_LINE = 2,
        DST_MONITOR = 3,
        DST_SPEAKERS = 4,
        DST_HEADPHONES = 5,
        DST_TELEPHONE = 6,
        DST_WAVEIN = 7,
        DST_VOICEIN = 8,
        DST_LAST = DST_VOICEIN,
        SRC_FIRST = 0x00001000,
        SRC_UNDEFINED = SRC_FIRST,
        SRC_DIGITAL = SRC_FIRST + 1,
        SRC_LINE = SRC_FIRST + 2,
        SRC_MICROPHONE = SRC_FIRST + 3,
        SRC_SYNTHESIZER = SRC_FIRST + 4,
        SRC_COMPACTDISC = SRC_FIRST + 5,
        SRC_TELEPHONE = SRC_FIRST + 6,
        SRC_PCSPEAKER = SRC_FIRST + 7,
        SRC_WAVEOUT = SRC_FIRST + 8,
        SRC_AUXILIARY = SRC_FIRST + 9,
        SRC_ANALOG = SRC_FIRST + 10,
        SRC_LAST = SRC_ANALOG
    }

    enum MIXERLINE_TARGETTYPE : int
    {
        UNDEFINED = 0,
        WAVEOUT = 1,
        WAVEIN = 2,
        MIDIOUT = 3,
        MIDIIN = 4,
        AUX = 5
    }

    /// <summary>
    /// LASTERROR repeats NODRIVERCB (20). The wave errors start at 32, so STILLPLAYING is 33,
    /// UNPREPARED 34 and BADSYNC 35.
    /// </summary>
    enum MMSYSERR : uint
    {
        NOERROR = 0,
        ERROR = 1,
        BADDEVICEID = 2,
        NOTENABLED = 3,
        ALLOCATED = 4,
        INVALHANDLE = 5,
        NODRIVER = 6,
        NOMEM = 7,
        NOTSUPPORTED = 8,
        BADERRNUM = 9,
        INVALFLAG = 10,
        INVALPARAM = 11,
        HANDLEBUSY = 12,
        INVALIDALIAS = 13,
        BADDB = 14,
        KEYNOTFOUND = 15,
        READERROR = 16,
        WRITEERROR = 17,
        DELETEERROR = 18,
        VALNOTFOUND = 19,
        NODRIVERCB = 20,
        LASTERROR = 20,
        BADFORMAT = 32,
        STILLPLAYING = (BADFORMAT + 1),
        UNPREPARED = (BADFORMAT + 2),
        BADSYNC = (BADFORMAT + 3)
    }

    /// <summary>
    /// The messages are listed out of order: output open, close and done are 955 to 957, input
    /// open, close and data are 958 to 960, and WOM_ATTENUATED stands apart at 984.
    /// </summary>
    enum MM
    {
        WIM_CLOSE = 959,
        WIM_DATA = 960,
        WIM_OPEN = 958,
        WOM_OPEN = 955,
        WOM_ATTENUATED = 984,
        WOM_CLOSE = 956,
        WOM_DONE = 957
    }

    #endregion
}
