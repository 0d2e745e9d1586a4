using System;

namespace System.Native
{
    #region Added Enums
    /// <summary>
    /// Values after an explicit assignment count up by one, so inserting, removing or reordering a
    /// member shifts every implicit value after it. 8 is never assigned.
    /// </summary>
    internal enum PRODUCT_ID : uint
    {
        MIDI_MAPPER = 1, // Microsoft MIDI mapper
        WAVE_MAPPER = 2, // Microsoft sound mapper driver
        SNDBLST_MIDIOUT = 3, // (in SBPRO.H)
        SNDBLST_MIDIIN = 4, // (in SBPRO.H)
        SNDBLST_SYNTH = 5,
        SNDBLST_WAVEOUT = 6,
        SNDBLST_WAVEIN = 7,
        ADLIB = 9, // (in GENERIC.H, SBPRO.H, and SBP16.H)
        MPU401_MIDIOUT = 10, // (in MPU401.H)
        MPU401_MIDIIN = 11, // (in MPU401.H)
        PC_JOYSTICK = 12, // Joystick adapter
        PCSPEAKER_WAVEOUT = 13, // PC speaker 1-bit pulse-code modulation (PCM) output
        /// <summary>
        /// This member has no explicit value, so it is 14, and each member after it adds one.
        /// MSFT_WSS_OEM_MIXER ends at 31, right before the explicit 32 below.
        /// </summary>
        MSFT_WSS_WAVEIN, // Microsoft Windows Sound System 14
        MSFT_WSS_WAVEOUT, // Microsoft Windows Sound System 15
        MSFT_WSS_FMSYNTH_STEREO, // Microsoft Windows Sound System 16
        MSFT_WSS_MIXER, // Microsoft Windows Sound System 17
        MSFT_WSS_OEM_WAVEIN, // Microsoft Windows Sound System 18
        MSFT_WSS_OEM_WAVEOUT, // Microsoft Windows Sound System 19
        MSFT_WSS_OEM_FMSYNTH_STEREO, // Microsoft Windows Sound System 20
        MSFT_WSS_AUX, // Microsoft Windows Sound System 21
        MSFT_WSS_OEM_AUX, // Microsoft Windows Sound System 22
        MSFT_GENERIC_WAVEIN, // Microsoft Generic Wave Driver 23 (in PASSTHRU.DRV)
        MSFT_GENERIC_WAVEOUT, // Microsoft Generic Wave Driver 24 (in PASSTHRU.DRV)
        MSFT_GENERIC_MIDIIN, // Microsoft Generic Wave Driver 25 (in PASSTHRU.DRV)
        MSFT_GENERIC_MIDIOUT, // Microsoft Generic Wave Driver 26 (in PASSTHRU.DRV)
        MSFT_GENERIC_MIDISYNTH, // Microsoft Generic Wave Driver 27 (in PASSTHRU.DRV)
        MSFT_GENERIC_AUX_LINE, // Microsoft Generic Wave Driver 28 (in PASSTHRU.DRV)
        MSFT_GENERIC_AUX_MIC, // Microsoft Generic Wave Driver 29 (in PASSTHRU.DRV)
        MSFT_GENERIC_AUX_CD, // Microsoft Generic Wave Driver 30 (in PASSTHRU.DRV)
        MSFT_WSS_OEM_MIXER, // Microsoft Windows Sound System 31
        /// <summary>
        /// From 32 the members count on without gaps to MSFT_MSOPL_SYNTH at 76.
        /// </summary>
        MSFT_MSACM = 32, // Microsoft Audio Compression Manager 32 
        MSFT_ACM_MSADPCM, // Microsoft Audio Compression Manager 33
        MSFT_ACM_IMAADPCM, // Microsoft Audio Compression Manager 34
        MSFT_ACM_MSFILTER, // Microsoft Audio Compression Manager 35
        MSFT_ACM_GSM610, // Microsoft Audio Compression Manager 36
        MSFT_ACM_G711, // Microsoft Audio Compression Manager 37
        MSFT_ACM_PCM, // Microsoft Audio Compression Manager 38
        WSS_SB16_WAVEIN, // Sound Blaster 16 WAV recording driver 39
        WSS_SB16_WAVEOUT, // Sound Blaster 16 WAV output driver 40
        WSS_SB16_MIDIIN, // Sound Blaster 16 MIDI input driver 41
        WSS_SB16_MIDIOUT, // Sound Blaster 16 MIDI output driver 42
        WSS_SB16_SYNTH, // Sound Blaster 16 FM synthesizer driver 43
        WSS_SB16_AUX_LINE, // Sound Blaster 16 Line In volume mixer 44
        WSS_SB16_AUX_CD, // Sound Blaster 16 CD volume mixer 45
        WSS_SB16_MIXER, // Sound Blaster 16 DSP mixer 46
        WSS_SBPRO_WAVEIN, // Sound Blaster Pro WAV recording driver 47
        WSS_SBPRO_WAVEOUT, // Sound Blaster Pro WAV output driver 48
        WSS_SBPRO_MIDIIN, // Sound Blaster Pro MIDI input driver 49
        WSS_SBPRO_MIDIOUT, // Sound Blaster Pro MIDI output driver 50
        WSS_SBPRO_SYNTH, // Sound Blaster Pro FM synthesizer driver 51
        WSS_SBPRO_AUX_LINE, // Sound Blaster Pro Line In volume mixer 52
        WSS_SBPRO_AUX_CD, // Sound Blaster Pro CD volume mixer 53
        WSS_SBPRO_MIXER, // Sound Blaster Pro DSP mixer 54
        MSFT_WSS_NT_WAVEIN, // Windows Sound System (Windows NT 4.0 built-in) 55
        MSFT_WSS_NT_WAVEOUT, // Windows Sound System (Windows NT 4.0 built-in) 56
        MSFT_WSS_NT_FMSYNTH_STEREO, // Windows Sound System (Windows NT 4.0 built-in) 57
        MSFT_WSS_NT_MIXER, // Windows Sound System (Windows NT 4.0 built-in) 58
        MSFT_WSS_NT_AUX, // Windows Sound System (Windows NT 4.0 built-in) 59
        MSFT_SB16_WAVEIN, // Sound Blaster 16 (Windows NT 4.0 built-in driver 60
        MSFT_SB16_WAVEOUT, // Sound Blaster 16 (Windows NT 4.0 built-in driver 61
        MSFT_SB16_MIDIIN, // Sound Blaster 16 (Windows NT 4.0 built-in driver 62
        MSFT_SB16_MIDIOUT, // Sound Blaster 16 (Windows NT 4.0 built-in driver 63
        MSFT_SB16_SYNTH, // Sound Blaster 16 (Windows NT 4.0 built-in driver 64
        MSFT_SB16_AUX_LINE, // Sound Blaster 16 (Windows NT 4.0 built-in driver 65
        MSFT_SB16_AUX_CD, // Sound Blaster 16 (Windows NT 4.0 built-in driver 66
        MSFT_SB16_MIXER, // Sound Blaster 16 (Windows NT 4.0 built-in driver 67
        MSFT_SBPRO_WAVEIN, // Sound Blaster Pro (Windows NT 4.0 built-in driver 68
        MSFT_SBPRO_WAVEOUT, // Sound Blaster Pro (Windows NT 4.0 built-in driver 69
        MSFT_SBPRO_MIDIIN, // Sound Blaster Pro (Windows NT 4.0 built-in driver 70
        MSFT_SBPRO_MIDIOUT, // Sound Blaster Pro (Windows NT 4.0 built-in driver 71
        MSFT_SBPRO_SYNTH, // Sound Blaster Pro (Windows NT 4.0 built-in driver 72
        MSFT_SBPRO_AUX_LINE, // Sound Blaster Pro (Windows NT 4.0 built-in driver 73
        MSFT_SBPRO_AUX_CD, // Sound Blaster Pro (Windows NT 4.0 built-in driver 74
        MSFT_SBPRO_MIXER, // Sound Blaster Pro (Windows NT 4.0 built-in driver 75
        MSFT_MSOPL_SYNTH, // Microsoft OPL SYNTH FM synthesizer driver 76
        /// <summary>
        /// The explicit 80 leaves 77 to 79 unassigned. The members after it count on to 92 for
        /// MSFT_ACM_MSG723.
        /// </summary>
        MSFT_VMDMS_LINE_WAVEIN = 80, // Intel 82807 Line Wave In driver
        MSFT_VMDMS_LINE_WAVEOUT, // Intel 82807 Line Wave Out driver
        MSFT_VMDMS_HANDSET_WAVEIN, // Intel 82807 Handset Wave In driver
        MSFT_VMDMS_HANDSET_WAVEOUT, // Intel 82807 Handset Wave Out driver
        MSFT_VMDMW_LINE_WAVEIN, // Intel 82807 Line Wave In driver
        MSFT_VMDMW_LINE_WAVEOUT, // Intel 82807 Line Wave Out driver
        MSFT_VMDMW_HANDSET_WAVEIN, // Intel 82807 Handset Wave In driver
        MSFT_VMDMW_HANDSET_WAVEOUT, // Intel 82807 Handset Wave Out driver
        MSFT_VMDMW_MIXER, // Intel 82807 Wave Mixer driver
        MSFT_VMDM_GAME_WAVEOUT, // Intel 82807 Game Wave Out driver
        MSFT_VMDM_GAME_WAVEIN, // Intel 82807 Game Wave In driver
        MSFT_ACM_MSNAUDIO, // Microsoft Audio Compression Manager driver 91
        MSFT_ACM_MSG723, // Microsoft Audio Compression Manager driver 92
        // WDM driver IDs (Windows Driver Model)
        MSFT_WDMAUDIO_WAVEOUT = 100, // WDM waveOut driver proxy
        /// <summary>
        /// The WDM block runs from 100 to 104.
        /// </summary>
        MSFT_WDMAUDIO_WAVEIN, // WDM waveIn driver proxy
        MSFT_WDMAUDIO_MIDIOUT, // WDM midiOut driver proxy
        MSFT_WDMAUDIO_MIDIIN, // WDM midiIn driver proxy
        MSFT_WDMAUDIO_MIXER, // WDM mixer driver proxy
    }
    #endregion
    #region Ported Enums
    /// <summary>
    /// Each size comes as a CX and CY pair. Only the names tie a pair together.
    /// </summary>
    public enum PROP
    {
        SM_CXDLG = 212,
        SM_CYDLG = 188,
        MED_CXDLG = 227,
        MED_CYDLG = 215,
        LG_CXDLG = 252,
        LG_CYDLG = 218
    }
    #endregion
    #region Fixed Enums
    /// <summary>
    /// MAX equals HELP (6), so it marks the highest index and is not a separate button.
    /// Enum.ToString on 6 may return either name.
    /// </summary>
    public enum PSBTN
    {
        BACK = 0,
        NEXT = 1,
        FINISH = 2,
        OK = 3,
        APPLYNOW = 4,
        CANCEL = 5,
        HELP = 6,
        MAX = 6,
    }

    /// <summary>
    /// These bits are OR'ed together for PROPSHEETHEADER dwFlags. Without [Flags], ToString of a
    /// combination prints a number. The list is not in bit order: AEROWIZARD (0x4000) and WIZARD97
    /// (0x01000000) sit among the others.
    /// </summary>
    public enum PSH
    {
        DEFAULT = 0x00000000,
        PROPTITLE = 0x00000001,
        USEHICON = 0x00000002,
        USEICONID = 0x00000004,
        PROPSHEETPAGE = 0x00000008,
        WIZARDHASFINISH = 0x00000010,
        WIZARD = 0x00000020,
        USEPSTARTPAGE = 0x00000040,
        NOAPPLYNOW = 0x00000080,
        USECALLBACK = 0x00000100,
        HASHELP = 0x00000200,
        MODELESS = 0x00000400,
        RTLREADING = 0x00000800,
        WIZARDCONTEXTHELP = 0x00001000,
        WIZARD97 = 0x01000000,
        WATERMARK = 0x00008000,
        USEHBMWATERMARK = 0x00010000,
        USEHPLWATERMARK = 0x00020000,
        STRETCHWATERMARK = 0x00040000,
        HEADER = 0x00080000,
        USEHBMHEADER = 0x00100000,
        USEPAGELANG = 0x00200000,
        WIZARD_LITE = 0x00400000,
        NOCONTEXTHELP = 0x02000000,
        AEROWIZARD = 0x00004000,
        RESIZABLE = 0x04000000,
        HEADERBITMAP = 0x08000000,
        NOMARGIN = 0x10000000,
    }

    /// <summary>
    /// These bits are for the dwFlags of the PROPSHEETPAGE structs. 0x100 and 0x200 are not
    /// assigned here.
    /// </summary>
    public enum PSP
    {
        DEFAULT = 0x00000000,
        DLGINDIRECT = 0x00000001,
        USEHICON = 0x00000002,
        USEICONID = 0x00000004,
        USETITLE = 0x00000008,
        RTLREADING = 0x00000010,
        HASHELP = 0x00000020,
        USEREFPARENT = 0x00000040,
        USECALLBACK = 0x00000080,
        PREMATURE = 0x00000400,
        HIDEHEADER = 0x00000800,
        USEHEADERTITLE = 0x00001000,
        USEHEADERSUBTITLE = 0x00002000,
        USEFUSIONCONTEXT = 0x00004000,
    }

    /// <summary>
    /// Each value is WM.USER plus an offset, so this enum follows that constant. The offsets are
    /// not sequential: +111 and +115 are unused, and SETTITLE takes +120 and SETFINISHTEXT +121.
    /// Don't renumber by position.
    /// </summary>
    public enum PSM
    {
        PSM_SETCURSEL = ((int)WM.USER + 101),
        PSM_REMOVEPAGE = ((int)WM.USER + 102),
        PSM_ADDPAGE = ((int)WM.USER + 103),
        PSM_CHANGED = ((int)WM.USER + 104),
        PSM_RESTARTWINDOWS = ((int)WM.USER + 105),
        PSM_REBOOTSYSTEM = ((int)WM.USER + 106),
        PSM_CANCELTOCLOSE = ((int)WM.USER + 107),
        PSM_QUERYSIBLINGS = ((int)WM.USER + 108),
        PSM_UNCHANGED = ((int)WM.USER + 109),
        PSM_APPLY = ((int)WM.USER + 110),
        PSM_SETTITLEW = ((int)WM.USER + 120),
        PSM_SETWIZBUTTONS = ((int)WM.USER + 112),
        PSM_PRESSBUTTON = ((int)WM.USER + 113),
        PSM_SETCURSELID = ((int)WM.USER + 114),
        PSM_SETFINISHTEXTW = ((int)WM.USER + 121),
        PSM_GETTABCONTROL = ((int)WM.USER + 116),
        PSM_ISDIALOGMESSAGE = ((int)WM.USER + 117),
        PSM_GETCURRENTPAGEHWND = ((int)WM.USER + 118),
        PSM_INSERTPAGE = ((int)WM.USER + 119),
        PSM_SETHEADERTITLEW = ((int)WM.USER + 126),
        PSM_SETHEADERSUBTITLEW = ((int)WM.USER + 128),
        PSM_HWNDTOINDEX = ((int)WM.USER + 129),
        PSM_INDEXTOHWND = ((int)WM.USER + 130),
        PSM_PAGETOINDEX = ((int)WM.USER + 131),
        PSM_INDEXTOPAGE = ((int)WM.USER + 132),
        PSM_IDTOINDEX = ((int)WM.USER + 133),
        PSM_INDEXTOID = ((int)WM.USER + 134),
        PSM_GETRESULT = ((int)WM.USER + 135),
        PSM_RECALCPAGESIZES = ((int)WM.USER + 136),
        PSM_SETNEXTTEXTW = ((int)WM.USER + 137),
        PSM_SHOWWIZBUTTONS = ((int)WM.USER + 138),
        PSM_ENABLEWIZBUTTONS = ((int)WM.USER + 139),
        PSM_SETBUTTONTEXTW = ((int)WM.USER + 140),
    }

    /// <summary>
    /// Notification codes are negative, written as 0 minus the code. They arrive in the NMHDR at
    /// the start of a PSHNOTIFY, so cast the code to int before comparing. -204 and -211 are not
    /// listed.
    /// </summary>
    public enum PSN
    {
        SETACTIVE = (0 - 200),
        KILLACTIVE = (0 - 201),
        APPLY = (0 - 202),
        RESET = (0 - 203),
        HELP = (0 - 205),
        WIZBACK = (0 - 206),
        WIZNEXT = (0 - 207),
        WIZFINISH = (0 - 208),
        QUERYCANCEL = (0 - 209),
        GETOBJECT = (0 - 210),
        TRANSLATEACCELERATOR = (0 - 212),
        QUERYINITIALFOCUS = (0 - 213),
    }

    public enum PSWIZB
    {
        /// <summary>
        /// Separate bits, OR'ed to name several buttons at once; BACK | NEXT is 0x3.
        /// </summary>
        BACK = 0x00000001,
        NEXT = 0x00000002,
        FINISH = 0x00000004,
        DISABLEDFINISH = 0x00000008,
        CANCEL = 0x00000010,
    }

    public enum PSCB
    {
        PSCB_INITIALIZED = 1,
        PSCB_PRECREATE = 2,
        PSCB_BUTTONPRESSED = 3
    }

    public enum PSNRET
    {
        NOERROR = 0,
        INVALID = 1,
        INVALID_NOCHANGEPAGE = 2,
        MESSAGEHANDLED = 3
    }

    public enum PSWIZBF
    {
        ELEVATIONREQUIRED = 0x00000001
    }

    public enum PSPCB
    {
        ADDREF = 0,
        RELEASE = 1,
        CREATE = 2
    }

    /// <summary>
    /// Backed by uint. The values are sparse and unsorted, from 0 for UNSPECIFIED to 259 for X25,
    /// so every new member needs an explicit value.
    /// </summary>
    public enum PST : uint
    {
        FAX = 33,
        LAT = 257,
        MODEM = 6,
        NETWORK_BRIDGE = 256,
        PARALLELPORT = 2,
        RS232 = 1,
        RS422 = 3,
        RS423 = 4,
        RS449 = 5,
        SCANNER = 34,
        TCPIP_TELNET = 258,
        UNSPECIFIED = 0,
        X25 = 259
    }

    public enum PW : uint
    {
        ALL = 0x00000000,
        CLIENTONLY = 0x00000001
    }

    /// <summary>
    /// The composite members expand to MOUSE 0x0006, INPUT 0x0407, ALLEVENTS 0x04BF and ALLINPUT
    /// 0x04FF. ALLPOSTMESSAGE (0x0100) is in none of them and has to be OR'ed in separately. 0x0200
    /// is unused.
    /// </summary>
    public enum QS
    {
        /// <summary>
        /// WM_KEYUP/DOWN/CHAR HIWORD(lParam) flags
        /// </summary>
        KEY = 0x0001,
        /// <summary>
        /// WM_MOUSEMOVE message
        /// </summary>
        MOUSEMOVE = 0x0002,
        /// <summary>
        /// WM_L/M/RBUTTONUP/DOWN/DBLCLK/ETC message
        /// </summary>
        MOUSEBUTTON = 0x0004,
        /// <summary>
        /// WM_MOUSEMOVE + WM_L/M/RBUTTONUP/DOWN/DBLCLK/ETC message
        /// </summary>
        MOUSE = (QS.MOUSEMOVE | QS.MOUSEBUTTON),
        /// <summary>
        /// posted messages (internal use only)
        /// </summary>
        POSTMESSAGE = 0x0008,
        /// <summary>
        /// WM_TIMER message
        /// </summary>
        TIMER = 0x0010,
        /// <summary>
        /// WM_PAINT message
        /// </summary>
        PAINT = 0x0020,
        /// <summary>
        /// sent messages (internal use only)
        /// </summary>
        SENDMESSAGE = 0x0040,
        /// <summary>
        /// WM_HOTKEY message
        /// </summary>
        HOTKEY = 0x0080,
        /// <summary>
        /// any message posted by a thread to itself.
        /// </summary>
        ALLPOSTMESSAGE = 0x0100,
        /// <summary>
        /// raw mouse and raw keyboard messages (internal use only).
        /// </summary>
        RAWINPUT = 0x0400,
        /// <summary>
        /// key, mouse, raw input and hotkey messages
        /// </summary>
        INPUT = (QS.KEY | QS.MOUSE | QS.RAWINPUT),
        /// <summary>
        /// paint, timer, posted, sent and hotkey messages
        /// </summary>
        ALLEVENTS = (QS.INPUT | QS.POSTMESSAGE | QS.TIMER | QS.PAINT | QS.HOTKEY),
        /// <summary>
        /// all events, including send messages
        /// </summary>
        ALLINPUT = (QS.INPUT | QS.POSTMESSAGE | QS.TIMER | QS.PAINT | QS.HOTKEY | QS.SENDMESSAGE),
    }


    /// <summary>
    /// Backed by byte so a value fits a one-byte field directly. These are plain codes 0 to 6, not
    /// bits.
    /// </summary>
    public enum QUALITY : byte
    {
        DEFAULT = 0,
        DRAFT = 1,
        PROOF = 2,
        NONANTIALIASED = 3,
        ANTIALIASED = 4,
        CLEARTYPE = 5,
        CLEARTYPECOMPAT = 6
    }

    /// <summary>
    /// With no access modifier, this enum is internal. The values count from 1, so QUERY_IS_SAFE is
    /// 14, and inserting a member renumbers those after it.
    /// </summary>
    enum QUERYOPTION
    {
        QUERY_EXPIRATION_DATE = 1,
        QUERY_TIME_OF_LAST_CHANGE,
        QUERY_CONTENT_ENCODING,
        QUERY_CONTENT_TYPE,
        QUERY_REFRESH,
        QUERY_RECOMBINE,
        QUERY_CAN_NAVIGATE,
        QUERY_USES_NETWORK,
        QUERY_IS_CACHED,
        QUERY_IS_INSTALLEDENTRY,
        QUERY_IS_CACHED_OR_MAPPED,
        QUERY_USES_CACHE,
        QUERY_IS_SECURE,
        QUERY_IS_SAFE
    }

    /// <summary>
    /// Backed by uint because the error codes have the top bit set and exceed int.MaxValue.
    /// Comparing against an int status needs an unchecked cast. The top two bits give severity:
    /// 0xC... is an error, while UUID_LOCAL_ONLY and SEND_INCOMPLETE start with 0x4 and are
    /// informational. The next twelve bits hold the facility, 0x002 or 0x003 here.
    /// </summary>
    public enum RPC_NT : uint
    {
        INVALID_STRING_BINDING = 0xC0020001,
        WRONG_KIND_OF_BINDING = 0xC0020002,
        INVALID_BINDING = 0xC0020003,
        PROTSEQ_NOT_SUPPORTED = 0xC0020004,
        INVALID_RPC_PROTSEQ = 0xC0020005,
        INVALID_STRING_UUID = 0xC0020006,
        INVALID_ENDPOINT_FORMAT = 0xC0020007,
        INVALID_NET_ADDR = 0xC0020008,
        NO_ENDPOINT_FOUND = 0xC0020009,
        INVALID_TIMEOUT = 0xC002000A,
        OBJECT_NOT_FOUND = 0xC002000B,
        ALREADY_REGISTERED = 0xC002000C,
        TYPE_ALREADY_REGISTERED = 0xC002000D,
        ALREADY_LISTENING = 0xC002000E,
        NO_PROTSEQS_REGISTERED = 0xC002000F,
        NOT_LISTENING = 0xC0020010,
        UNKNOWN_MGR_TYPE = 0xC0020011,
        UNKNOWN_IF = 0xC0020012,
        NO_BINDINGS = 0xC0020013,
        NO_PROTSEQS = 0xC0020014,
        CANT_CREATE_ENDPOINT = 0xC0020015,
        OUT_OF_RESOURCES = 0xC0020016,
        SERVER_UNAVAILABLE = 0xC0020017,
        SERVER_TOO_BUSY = 0xC0020018,
        INVALID_NETWORK_OPTIONS = 0xC0020019,
        NO_CALL_ACTIVE = 0xC002001A,
        CALL_FAILED = 0xC002001B,
        CALL_FAILED_DNE = 0xC002001C,
        PROTOCOL_ERROR = 0xC002001D,
        UNSUPPORTED_TRANS_SYN = 0xC002001F,
        UNSUPPORTED_TYPE = 0xC0020021,
        INVALID_TAG = 0xC0020022,
        INVALID_BOUND = 0xC0020023,
        NO_ENTRY_NAME = 0xC0020024,
        INVALID_NAME_SYNTAX = 0xC0020025,
        UNSUPPORTED_NAME_SYNTAX = 0xC0020026,
        UUID_NO_ADDRESS = 0xC0020028,
        DUPLICATE_ENDPOINT = 0xC0020029,
        UNKNOWN_AUTHN_TYPE = 0xC002002A,
        MAX_CALLS_TOO_SMALL = 0xC002002B,
        STRING_TOO_LONG = 0xC002002C,
        PROTSEQ_NOT_FOUND = 0xC002002D,
        PROCNUM_OUT_OF_RANGE = 0xC002002E,
        BINDING_HAS_NO_AUTH = 0xC002002F,
        UNKNOWN_AUTHN_SERVICE = 0xC0020030,
        UNKNOWN_AUTHN_LEVEL = 0xC0020031,
        INVALID_AUTH_IDENTITY = 0xC0020032,
        UNKNOWN_AUTHZ_SERVICE = 0xC0020033,
        NOTHING_TO_EXPORT = 0xC0020037,
        INCOMPLETE_NAME = 0xC0020038,
        INVALID_VERS_OPTION = 0xC0020039,
        NO_MORE_MEMBERS = 0xC002003A,
        NOT_ALL_OBJS_UNEXPORTED = 0xC002003B,
        INTERFACE_NOT_FOUND = 0xC002003C,
        ENTRY_ALREADY_EXISTS = 0xC002003D,
        ENTRY_NOT_FOUND = 0xC002003E,
        NAME_SERVICE_UNAVAILABLE = 0xC002003F,
        INVALID_NAF_ID = 0xC0020040,
        CANNOT_SUPPORT = 0xC0020041,
        NO_CONTEXT_AVAILABLE = 0xC0020042,
        INTERNAL_ERROR = 0xC0020043,
        ZERO_DIVIDE = 0xC0020044,
        ADDRESS_ERROR = 0xC0020045,
        FP_DIV_ZERO = 0xC0020046,
        FP_UNDERFLOW = 0xC0020047,
        FP_OVERFLOW = 0xC0020048,
        /// <summary>
        /// Facility 0x003 codes are interleaved with 0x002 ones, so a value can't be inferred from
        /// its neighbours.
        /// </summary>
        NO_MORE_ENTRIES = 0xC0030001,
        NULL_REF_POINTER = 0xC0030009,
        ENUM_VALUE_OUT_OF_RANGE = 0xC003000A,
        BYTE_COUNT_TOO_SMALL = 0xC003000B,
        BAD_STUB_DATA = 0xC003000C,
        CALL_IN_PROGRESS = 0xC0020049,
        NO_MORE_BINDINGS = 0xC002004A,
        GROUP_MEMBER_NOT_FOUND = 0xC002004B,
        CANT_CREATE = 0xC002004C,
        INVALID_OBJECT = 0xC002004D,
        NO_INTERFACES = 0xC002004F,
        CALL_CANCELLED = 0xC0020050,
        BINDING_INCOMPLETE = 0xC0020051,
        COMM_FAILURE = 0xC0020052,
        UNSUPPORTED_AUTHN_LEVEL = 0xC0020053,
        NO_PRINC_NAME = 0xC0020054,
        NOT_RPC_ERROR = 0xC0020055,
        UUID_LOCAL_ONLY = 0x40020056,
        SEC_PKG_ERROR = 0xC0020057,
        NOT_CANCELLED = 0xC0020058,
        INVALID_ES_ACTION = 0xC0030059,
        WRONG_ES_VERSION = 0xC003005A,
        WRONG_STUB_VERSION = 0xC003005B,
        INVALID_PIPE_OBJECT = 0xC003005C,
        INVALID_PIPE_OPERATION = 0xC003005D,
        WRONG_PIPE_VERSION = 0xC003005E,
        PIPE_CLOSED = 0xC003005F,
        PIPE_DISCIPLINE_ERROR = 0xC0030060,
        PIPE_EMPTY = 0xC0030061,
        INVALID_ASYNC_HANDLE = 0xC0020062,
        INVALID_ASYNC_CALL = 0xC0020063,
        PROXY_ACCESS_DENIED = 0xC0020064,
        COOKIE_AUTH_FAILED = 0xC0020065,
        SEND_INCOMPLETE = 0x400200AF,
    }

    /// <summary>
    /// These fill 0xC0030002 to 0xC0030008, between RPC_NT.NO_MORE_ENTRIES and
    /// RPC_NT.NULL_REF_POINTER. The member names keep the SS_ prefix as they stand.
    /// </summary>
    public enum RPC_SS : uint
    {
        SS_CHAR_TRANS_OPEN_FAIL = 0xC0030002,
        SS_CHAR_TRANS_SHORT_FILE = 0xC0030003,
        SS_IN_NULL_CONTEXT = 0xC0030004,
        SS_CONTEXT_MISMATCH = 0xC0030005,
        SS_CONTEXT_DAMAGED = 0xC0030006,
        SS_HANDLES_MISMATCH = 0xC0030007,
        SS_CANNOT_GET_CALL_HANDLE = 0xC0030008
    }


    public enum RTS_CONTROL
    {
        DISABLE = 0x00,
        ENABLE = 0x01,
        HANDSHAKE = 0x02,
        TOGGLE = 0x03
    }
    #endregion
    #region Ported Enums
    /// <summary>
    /// Most values are WM.USER offsets, and some members reuse CCM messages instead. Offsets 1, 5,
    /// 6, 15, 29, 32, 33 and 36 are not used here.
    /// </summary>
    public enum RB
    {
        DELETEBAND = ((int)WM.USER + 2),
        GETBARINFO = ((int)WM.USER + 3),
        SETBARINFO = ((int)WM.USER + 4),
        SETPARENT = ((int)WM.USER + 7),
        HITTEST = ((int)WM.USER + 8),
        GETRECT = ((int)WM.USER + 9),
        INSERTBAND = ((int)WM.USER + 10),
        SETBANDINFO = ((int)WM.USER + 11),
        GETBANDCOUNT = ((int)WM.USER + 12),
        GETROWCOUNT = ((int)WM.USER + 13),
        GETROWHEIGHT = ((int)WM.USER + 14),
        IDTOINDEX = ((int)WM.USER + 16),
        GETTOOLTIPS = ((int)WM.USER + 17),
        SETTOOLTIPS = ((int)WM.USER + 18),
        SETBKCOLOR = ((int)WM.USER + 19),
        GETBKCOLOR = ((int)WM.USER + 20),
        SETTEXTCOLOR = ((int)WM.USER + 21),
        GETTEXTCOLOR = ((int)WM.USER + 22),
        SIZETORECT = ((int)WM.USER + 23),
        SETCOLORSCHEME = (int)CCM.SETCOLORSCHEME,
        GETCOLORSCHEME = (int)CCM.GETCOLORSCHEME,
        BEGINDRAG = ((int)WM.USER + 24),
        ENDDRAG = ((int)WM.USER + 25),
        DRAGMOVE = ((int)WM.USER + 26),
        GETBARHEIGHT = ((int)WM.USER + 27),
        GETBANDINFO = ((int)WM.USER + 28),
        MINIMIZEBAND = ((int)WM.USER + 30),
        MAXIMIZEBAND = ((int)WM.USER + 31),
        GETDROPTARGET = (int)CCM.GETDROPTARGET,
        GETBANDBORDERS = ((int)WM.USER + 34),
        SHOWBAND = ((int)WM.USER + 35),
        SETPALETTE = ((int)WM.USER + 37),
        GETPALETTE = ((int)WM.USER + 38),
        MOVEBAND = ((int)WM.USER + 39),
        SETUNICODEFORMAT = (int)CCM.SETUNICODEFORMAT,
        GETUNICODEFORMAT = (int)CCM.GETUNICODEFORMAT,
        GETBANDMARGINS = ((int)WM.USER + 40),
        SETWINDOWTHEME = (int)CCM.SETWINDOWTHEME,
        SETEXTENDEDSTYLE = ((int)WM.USER + 41),
        GETEXTENDEDSTYLE = ((int)WM.USER + 42),
        PUSHCHEVRON = ((int)WM.USER + 43),
        SETBANDWIDTH = ((int)WM.USER + 44),
    }

    public enum RBAB
    {
        AUTOSIZE = 0x0001,
        ADDBAND = 0x0002
    }

    /// <summary>
    /// Bits for REBARBANDINFO.fMask. Each one marks a group of fields as carrying data, so set the
    /// bit for every field that is filled in.
    /// </summary>
    public enum RBBIM
    {
        STYLE = 0x00000001,
        COLORS = 0x00000002,
        TEXT = 0x00000004,
        IMAGE = 0x00000008,
        CHILD = 0x00000010,
        CHILDSIZE = 0x00000020,
        SIZE = 0x00000040,
        BACKGROUND = 0x00000080,
        ID = 0x00000100,
        IDEALSIZE = 0x00000200,
        LPARAM = 0x00000400,
        HEADERSIZE = 0x00000800,
        CHEVRONLOCATION = 0x00001000,
        CHEVRONSTATE = 0x00002000
    }

    /// <summary>
    /// Style bits for REBARBANDINFO.fStyle. They take effect only with RBBIM.STYLE set in fMask.
    /// </summary>
    public enum RBBS
    {
        BREAK = 0x00000001,
        FIXEDSIZE = 0x00000002,
        CHILDEDGE = 0x00000004,
        HIDDEN = 0x00000008,
        NOVERT = 0x00000010,
        FIXEDBMP = 0x00000020,
        VARIABLEHEIGHT = 0x00000040,
        GRIPPERALWAYS = 0x00000080,
        NOGRIPPER = 0x00000100,
        USECHEVRON = 0x00000200,
        HIDETITLE = 0x00000400,
        TOPALIGN = 0x00000800
    }

    /// <summary>
    /// Compare with ==, not bit tests: CLIENT is 3, the same as CAPTION | NOWHERE, while GRABBER,
    /// CHEVRON and SPLITTER are single bits. The value is read from RBHITTESTINFO.flags.
    /// </summary>
    public enum RBHT : int
    {
        NOWHERE = 0x0001,
        CAPTION = 0x0002,
        CLIENT = 0x0003,
        GRABBER = 0x0004,
        CHEVRON = 0x0008,
        SPLITTER = 0x0010
    }

    public enum RBIM
    {
        IMAGELIST = 0x00000001
    }

    /// <summary>
    /// Negative notification codes, as with PSN. -840 and -843 to -851 are not listed.
    /// </summary>
    public enum RBN
    {
        HEIGHTCHANGE = (0 - 831),
        GETOBJECT = (0 - 832),
        LAYOUTCHANGED = (0 - 833),
        AUTOSIZE = (0 - 834),
        BEGINDRAG = (0 - 835),
        ENDDRAG = (0 - 836),
        DELETINGBAND = (0 - 837),
        DELETEDBAND = (0 - 838),
        CHILDSIZE = (0 - 839),
        CHEVRONPUSHED = (0 - 841),
        SPLITTERDRAG = (0 - 842),
        MINMAX = (0 - 852),
        AUTOBREAK = (0 - 853)
    }

    public enum RBNM
    {
        ID = 0x00000001,
        STYLE = 0x00000002,
        LPARAM = 0x00000004,
    }

    /// <summary>
    /// Window style bits for the rebar, all within 0x0100 to 0x8000, OR'ed with the general window
    /// styles.
    /// </summary>
    public enum RBS
    {
        TOOLTIPS = 0x00000100,
        VARHEIGHT = 0x00000200,
        BANDBORDERS = 0x00000400,
        FIXEDORDER = 0x00000800,
        REGISTERDROP = 0x00001000,
        AUTOSIZE = 0x00002000,
        VERTICALGRIPPER = 0x00004000,
        DBLCLKTOGGLE = 0x00008000,
    }
    
    /// <summary>
    /// Several bits come in opposite pairs: INVALIDATE/VALIDATE, ERASE/NOERASE,
    /// INTERNALPAINT/NOINTERNALPAINT, NOCHILDREN/ALLCHILDREN and FRAME/NOFRAME. Nothing here stops
    /// both bits of a pair from being set.
    /// </summary>
    [Flags]
    public enum RDW : uint
    {
        INVALIDATE = 0x0001,
        INTERNALPAINT = 0x0002,
        ERASE = 0x0004,
        VALIDATE = 0x0008,
        NOINTERNALPAINT = 0x0010,
        NOERASE = 0x0020,
        NOCHILDREN = 0x0040,
        ALLCHILDREN = 0x0080,
        UPDATENOW = 0x0100,
        ERASENOW = 0x0200,
        FRAME = 0x0400,
        NOFRAME = 0x0800
    }

    /// <summary>
    /// Disposition codes, not flags. Only one value comes back.
    /// </summary>
    internal enum REG
    {
        CREATED_NEW_KEY = 0x00000001,
        OPENED_EXISTING_KEY = 0x00000002,
    }

    /// <summary>
    /// Inside an enum initializer, other members of the same enum count as int, which is why RIGHTS
    /// values are cast and mixed with REGSAM members. Every composite clears the SYNCHRONIZE bit,
    /// and EXECUTE is identical to READ. The WOW64 bits are in no composite, so callers OR them in
    /// themselves.
    /// </summary>
    [Flags]
    public enum REGSAM
    {
        QUERY_VALUE = 0x0001,
        SET_VALUE = 0x0002,
        CREATE_SUB_KEY = 0x0004,
        ENUMERATE_SUB_KEYS = 0x0008,
        NOTIFY = 0x0010,
        CREATE_LINK = 0x0020,
        WOW64_64KEY = 0x0100,
        WOW64_32KEY = 0x0200,
        WRITE = ((((int)RIGHTS.STANDARD_READ | REGSAM.SET_VALUE | REGSAM.CREATE_SUB_KEY) & ~(int)RIGHTS.SYNCHRONIZE)),
        READ = ((((int)RIGHTS.STANDARD_READ | REGSAM.QUERY_VALUE | REGSAM.ENUMERATE_SUB_KEYS | REGSAM.NOTIFY) & ~(int)RIGHTS.SYNCHRONIZE)),
        EXECUTE = REGSAM.READ,
        ALL_ACCESS = (((int)RIGHTS.STANDARD_REQUIRED | REGSAM.QUERY_VALUE | REGSAM.SET_VALUE | REGSAM.CREATE_SUB_KEY | REGSAM.ENUMERATE_SUB_KEYS | REGSAM.NOTIFY | REGSAM.CREATE_LINK) & ~(int)RIGHTS.SYNCHRONIZE),
    }

    [Flags]
    public enum REG_NOTIFY_CHANGE
    {
        NAME = 0x00000001,
        ATTRIBUTES = 0x00000002,
        LAST_SET = 0x00000004,
        SECURITY = 0x00000008,
    }

    public enum REG_OPTION
    {
        /// <summary>
        /// NON_VOLATILE is 0, the value when no option is given. The other values are bits.
        /// </summary>
        NON_VOLATILE = 0x00000000,
        VOLATILE = 0x00000001,
        CREATE_LINK = 0x00000002,
        BACKUP_RESTORE = 0x00000004,
    }

    /// <summary>
    /// Combine modes, used one at a time. They are not bits: AND | OR gives 3, which is XOR.
    /// </summary>
    public enum RGN
    {
        AND = 1,
        OR = 2,
        XOR = 3,
        DIFF = 4,
        COPY = 5
    }

    /// <summary>
    /// Bits 16-23 hold the result for every combination of pattern (0xF0), source (0xCC) and
    /// destination (0xAA). For example, SRCCOPY is 0xCC, SRCPAINT 0xEE = 0xCC | 0xAA, SRCAND 0x88 =
    /// 0xCC &amp; 0xAA, SRCINVERT 0x66 = 0xCC ^ 0xAA and PATINVERT 0x5A = 0xF0 ^ 0xAA. The low word
    /// differs per code, so copy full values rather than building them from that byte.
    /// </summary>
    public enum ROP : uint
    {
        SRCCOPY = 0x00CC0020, /* dest = source                   */
        SRCPAINT = 0x00EE0086, /* dest = source OR dest           */
        SRCAND = 0x008800C6, /* dest = source AND dest          */
        SRCINVERT = 0x00660046, /* dest = source XOR dest          */
        SRCERASE = 0x00440328, /* dest = source AND (NOT dest )   */
        NOTSRCCOPY = 0x00330008, /* dest = (NOT source)             */
        NOTSRCERASE = 0x001100A6, /* dest = (NOT src) AND (NOT dest) */
        MERGECOPY = 0x00C000CA, /* dest = (source AND pattern)     */
        MERGEPAINT = 0x00BB0226, /* dest = (NOT source) OR dest     */
        PATCOPY = 0x00F00021, /* dest = pattern                  */
        PATPAINT = 0x00FB0A09, /* dest = DPSnoo                   */
        PATINVERT = 0x005A0049, /* dest = pattern XOR dest         */
        DSTINVERT = 0x00550009, /* dest = (NOT dest)               */
        BLACKNESS = 0x00000042, /* dest = BLACK                    */
        WHITENESS = 0x00FF0062, /* dest = WHITE                    */
        /// <summary>
        /// A flag bit OR'ed onto another code. It is not an operation by itself.
        /// </summary>
        CAPTUREBLT = 0x40000000 /* Include layered windows */
    }
    #endregion
    #region Fixed Enums
    public enum RegionType
    {
        /// <summary>
        /// ERROR is 0, so a zero result means failure; an empty region is NULLREGION (1).
        /// </summary>
        ERROR = 0,
        NULLREGION = 1,
        SIMPLEREGION = 2,
        COMPLEXREGION = 3,
    }

    public enum SB
    {
        HORZ = 0,
        VERT = 1,
        CTL = 2,
        /// <summary>
        /// BOTH is its own value 3, not HORZ | VERT, which would be 1.
        /// </summary>
        BOTH = 3,
    }

    public enum SBARS
    {
        SBARS_SIZEGRIP = 0x0100,
        SBARS_TOOLTIPS = 0x0800,
    }

    /// <summary>
    /// Vertical and horizontal names share values (LINEUP and LINELEFT are both 0), so a value
    /// carries no axis. Enum.ToString may return either name.
    /// </summary>
    public enum SBCommand
    {
        LINEUP = 0,
        LINELEFT = 0,
        LINEDOWN = 1,
        LINERIGHT = 1,
        PAGEUP = 2,
        PAGELEFT = 2,
        PAGEDOWN = 3,
        PAGERIGHT = 3,
        THUMBPOSITION = 4,
        THUMBTRACK = 5,
        TOP = 6,
        LEFT = 6,
        BOTTOM = 7,
        RIGHT = 7,
        ENDSCROLL = 8,
    }
    #endregion
}
