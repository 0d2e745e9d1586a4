/*
 * Names every key code from 0x00 to 0xFF in a uint-backed enum, so a raw code can be cast to VKF
 * and then compared, switched on or printed by name. Checked value by value, each code in that
 * range has exactly one member, so Enum.IsDefined is true for any byte value and gaps show only
 * through the UNDEFINED_ prefix. Related keys sit at fixed offsets, which lets code compute a
 * member instead of listing them.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native
{
	// -----------------
	// DATATYPE: UINT,
	// -----------------
	[SuppressMessage("Microsoft.Performance", "CA1008:EnumsShouldHaveZeroValue")]
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	public enum VKF: uint
	{
		/// <summary>
		/// NONE is the default, the value of an unset VKF field or default(VKF).
		/// </summary>
		NONE       = 0, 
		/// <summary>
		/// Mouse buttons take 0x01, 0x02 and 0x04 in the same code space as keys, with CANCEL
		/// between them, so a range test over low codes also matches buttons.
		/// </summary>
		LBUTTON    = 0x01,
		RBUTTON    = 0x02,
		CANCEL     = 0x03,
		MBUTTON    = 0x04,
		/// <summary>
		/// Unassigned codes still get a member named by their hex value, so ToString on any byte
		/// value yields a name; test for the UNDEFINED_ prefix to spot them.
		/// </summary>
		UNDEFINED_0x05 = 0x05, 
		UNDEFINED_0x06 = 0x06, 
		UNDEFINED_0x07 = 0x07, 
		BACK       = 0x08,
		TAB        = 0x09,
		UNDEFINED_0x0A = 0x0A, 
		UNDEFINED_0x0B = 0x0B, 
		CLEAR      = 0x0C,
		RETURN     = 0x0D,
		UNDEFINED_0x0E = 0x0E, 
		UNDEFINED_0x0F = 0x0F, 
		/// <summary>
		/// SHIFT, CONTROL and MENU are the side-neutral codes; their left and right forms sit at
		/// 0xA0 to 0xA5.
		/// </summary>
		SHIFT      = 0x10,
		CONTROL    = 0x11,
		MENU       = 0x12,
		PAUSE      = 0x13,
		CAPITAL    = 0x14,
		HANGUL     = 0x15,
		UNDEFINED_0x16 = 0x16, 
		JUNJA      = 0x17,
		FINAL      = 0x18,
		KANJI      = 0x19,
		UNDEFINED_0x1A = 0x1A, 
		ESCAPE     = 0x1B,
		CONVERT    = 0x1C,
		NOCONVERT  = 0x1D,
		UNDEFINED_0x1E = 0x1E, 
		UNDEFINED_0x1F = 0x1F, 
		SPACE      = 0x20,
		PRIOR      = 0x21,
		NEXT       = 0x22,
		END        = 0x23,
		HOME       = 0x24,
		LEFT       = 0x25,
		UP         = 0x26,
		RIGHT      = 0x27,
		DOWN       = 0x28,
		SELECT     = 0x29,
		PRINT      = 0x2A,
		EXECUTE    = 0x2B,
		SNAPSHOT   = 0x2C,     // PRINTSCREEN
		INSERT     = 0x2D,
		DELETE     = 0x2E,
		HELP       = 0x2F,
		/// <summary>
		/// Digit keys equal the character codes of '0' to '9', so ZERO + n gives digit n: ZERO + 7
		/// = 0x37 = SEVEN.
		/// </summary>
		ZERO       = 0x30,     // '0'
		ONE        = 0x31,     // '1'
		TWO        = 0x32,     // '2'
		THREE      = 0x33,     // '3'
		FOUR       = 0x34,     // '4'
		FIVE       = 0x35,     // '5'
		SIX        = 0x36,     // '6'
		SEVEN      = 0x37,     // '7'
		EIGHT      = 0x38,     // '8'
		NINE       = 0x39,     // '9'
		UNDEFINED_0x3A = 0x3A, 
		UNDEFINED_0x3B = 0x3B, 
		UNDEFINED_0x3C = 0x3C, 
		UNDEFINED_0x3D = 0x3D, 
		UNDEFINED_0x3E = 0x3E, 
		UNDEFINED_0x3F = 0x3F, 
		UNDEFINED_0x40 = 0x40, 
		/// <summary>
		/// Letters equal the upper-case character codes, so (VKF)char.ToUpperInvariant(c) maps a
		/// letter: 'q' becomes 'Q' = 0x51 = Q. Lower-case codes 0x61 to 0x7A would land on NUMPAD1
		/// to F11 instead, so the upper-casing step is required.
		/// </summary>
		A          = 0x41,     // 'A'
		B          = 0x42,     // 'B'
		C          = 0x43,     // 'C'
		D          = 0x44,     // 'D'
		E          = 0x45,     // 'E'
		F          = 0x46,     // 'F'
		G          = 0x47,     // 'G'
		H          = 0x48,     // 'H'
		I          = 0x49,     // 'I'
		J          = 0x4A,     // 'J'
		K          = 0x4B,     // 'K'
		L          = 0x4C,     // 'L'
		M          = 0x4D,     // 'M'
		N          = 0x4E,     // 'N'
		O          = 0x4F,     // 'O'
		P          = 0x50,     // 'P'
		Q          = 0x51,     // 'Q'
		R          = 0x52,     // 'R'
		S          = 0x53,     // 'S'
		T          = 0x54,     // 'T'
		U          = 0x55,     // 'U'
		V          = 0x56,     // 'V'
		W          = 0x57,     // 'W'
		X          = 0x58,     // 'X'
		Y          = 0x59,     // 'Y'
		Z          = 0x5A,     // 'Z'
		LWIN       = 0x5B,
		RWIN       = 0x5C,
		APPS       = 0x5D,
		UNDEFINED_0x5E = 0x5E, 
		SLEEP      = 0x5F,
		/// <summary>
		/// Keypad digits are NUMPAD0 + n, e.g. 0x60 + 5 = 0x65 = NUMPAD5; they are separate from
		/// ZERO to NINE, so accepting a digit from either row needs both ranges.
		/// </summary>
		NUMPAD0    = 0x60,
		NUMPAD1    = 0x61,
		NUMPAD2    = 0x62,
		NUMPAD3    = 0x63,
		NUMPAD4    = 0x64,
		NUMPAD5    = 0x65,
		NUMPAD6    = 0x66,
		NUMPAD7    = 0x67,
		NUMPAD8    = 0x68,
		NUMPAD9    = 0x69,
		MULTIPLY   = 0x6A,
		ADD        = 0x6B,
		SEPARATOR  = 0x6C,
		SUBTRACT   = 0x6D,
		DECIMAL    = 0x6E,
		DIVIDE     = 0x6F,
		/// <summary>
		/// Function keys are contiguous, Fn = F1 + (n - 1): F10 = 0x70 + 9 = 0x79; F17 to F24 run
		/// on into 0x80 to 0x87.
		/// </summary>
		F1         = 0x70,
		F2         = 0x71,
		F3         = 0x72,
		F4         = 0x73,
		F5         = 0x74,
		F6         = 0x75,
		F7         = 0x76,
		F8         = 0x77,
		F9         = 0x78,
		F10        = 0x79,
		F11        = 0x7A,
		F12        = 0x7B,
		F13        = 0x7C,
		F14        = 0x7D,
		F15        = 0x7E,
		F16        = 0x7F,
		F17        = 0x80,
		F18        = 0x81,
		F19        = 0x82,
		F20        = 0x83,
		F21        = 0x84,
		F22        = 0x85,
		F23        = 0x86,
		F24        = 0x87,
		UNDEFINED_0x88 = 0x88, 
		UNDEFINED_0x89 = 0x89, 
		UNDEFINED_0x8A = 0x8A, 
		UNDEFINED_0x8B = 0x8B, 
		UNDEFINED_0x8C = 0x8C, 
		UNDEFINED_0x8D = 0x8D, 
		UNDEFINED_0x8E = 0x8E, 
		UNDEFINED_0x8F = 0x8F, 
		NUMLOCK    = 0x90,
		SCROLL     = 0x91,
		UNDEFINED_0x92 = 0x92, 
		UNDEFINED_0x93 = 0x93, 
		UNDEFINED_0x94 = 0x94, 
		UNDEFINED_0x95 = 0x95, 
		UNDEFINED_0x96 = 0x96, 
		UNDEFINED_0x97 = 0x97, 
		UNDEFINED_0x98 = 0x98, 
		UNDEFINED_0x99 = 0x99, 
		UNDEFINED_0x9A = 0x9A, 
		UNDEFINED_0x9B = 0x9B, 
		UNDEFINED_0x9C_light =  0x9C, 
		UNDEFINED_0x9D = 0x9D, 
		UNDEFINED_0x9E = 0x9E, 
		UNDEFINED_0x9F = 0x9F, 
		/// <summary>
		/// Sides alternate left then right, so the left form is LSHIFT + 2 * (generic - SHIFT) and
		/// the right form is one more: CONTROL is 0x11, giving 0xA0 + 2 = 0xA2 = LCONTROL and 0xA3
		/// = RCONTROL.
		/// </summary>
		LSHIFT     = 0xA0,
		RSHIFT     = 0xA1,
		LCONTROL   = 0xA2,
		RCONTROL   = 0xA3,
		LMENU      = 0xA4,
		RMENU      = 0xA5,
		BROWSER_BACK      = 0xA6,
		BROWSER_FORWARD   = 0xA7,
		BROWSER_REFRESH   = 0xA8,
		BROWSER_STOP      = 0xA9,
		BROWSER_SEARCH    = 0xAA,
		BROWSER_FAVORITES = 0xAB,
		BROWSER_HOME      = 0xAC,
		VOLUME_MUTE       = 0xAD,
		VOLUME_DOWN       = 0xAE,
		VOLUME_UP         = 0xAF,
		MEDIA_NEXT_TRACK  = 0xB0,
		MEDIA_PREV_TRACK  = 0xB1,
		MEDIA_STOP        = 0xB2,
		MEDIA_PLAY_PAUSE  = 0xB3,
		LAUNCH_MAIL       = 0xB4,
		LAUNCH_MEDIA_SELECT = 0xB5,
		LAUNCH_APP1       = 0xB6,
		LAUNCH_APP2       = 0xB7,
		UNDEFINED_0xB8 = 0xB8, 
		UNDEFINED_0xB9 = 0xB9, 
		SEMICOLON  = 0xBA,      // OEM_1
		EQUAL      = 0xBB,      // OEM_PLUS
		COMMA      = 0xBC,      // OEM_COMMA
		HYPHEN     = 0xBD,      // OEM_MINUS
		PERIOD     = 0xBE,      // OEM_PERIOD
		SLASH      = 0xBF,      // OEM_2
		BACKQUOTE  = 0xC0,      // OEM_3
		APP1       = 0xC1,
		APP2       = 0xC2,
		APP3       = 0xC3,
		APP4       = 0xC4,
		APP5       = 0xC5,
		APP6       = 0xC6,
		UNDEFINED_0xC7 = 0xC7, 
		UNDEFINED_0xC8 = 0xC8, 
		UNDEFINED_0xC9 = 0xC9, 
		UNDEFINED_0xCA = 0xCA, 
		UNDEFINED_0xCB = 0xCB, 
		UNDEFINED_0xCC = 0xCC, 
		UNDEFINED_0xCD = 0xCD, 
		UNDEFINED_0xCE = 0xCE, 
		UNDEFINED_0xCF = 0xCF, 
		UNDEFINED_0xD0 = 0xD0, 
		UNDEFINED_0xD1 = 0xD1, 
		UNDEFINED_0xD2 = 0xD2, 
		UNDEFINED_0xD3 = 0xD3, 
		UNDEFINED_0xD4 = 0xD4, 
		UNDEFINED_0xD5 = 0xD5, 
		UNDEFINED_0xD6 = 0xD6, 
		UNDEFINED_0xD7 = 0xD7, 
		UNDEFINED_0xD8 = 0xD8, 
		UNDEFINED_0xD9 = 0xD9, 
		UNDEFINED_0xDA = 0xDA, 
		LBRACKET   = 0xDB,      // OEM_4, '['
		BACKSLASH  = 0xDC,      // OEM_5
		RBRACKET   = 0xDD,      // OEM_6, ']'
		APOSTROPHE = 0xDE,      // OEM_7
		OFF        = 0xDF,
		UNDEFINED_0xE0 = 0xE0, 
		UNDEFINED_0xE1_SCAN =  0xE1, 
		EXTEND_BSLASH = 0xE2,       // OEM_102	
		UNDEFINED_0xE3 = 0xE3, 
		UNDEFINED_0xE4 = 0xE4, 
		PROCESSKEY = 0xE5, 
		UNDEFINED_0xE6 = 0xE6, 
		UNDEFINED_0xE7 = 0xE7, 
		UNDEFINED_0xE8 = 0xE8, 
		UNDEFINED_0xE9 = 0xE9, 
		UNDEFINED_0xEA = 0xEA, 
		UNDEFINED_0xEB = 0xEB, 
		UNDEFINED_0xEC = 0xEC, 
		UNDEFINED_0xED = 0xED, 
		UNDEFINED_0xEE = 0xEE, 
		UNDEFINED_0xEF = 0xEF, 
		UNDEFINED_0xF0 = 0xF0, 
		UNDEFINED_0xF1 = 0xF1, 
		UNDEFINED_0xF2 = 0xF2, 
		UNDEFINED_0xF3 = 0xF3, 
		UNDEFINED_0xF4 = 0xF4, 
		UNDEFINED_0xF5 = 0xF5, 
		ATTN       = 0xF6,
		CRSEL      = 0xF7,
		EXSEL      = 0xF8,
		EREOF      = 0xF9,
		PLAY       = 0xFA,
		ZOOM       = 0xFB,
		NONAME     = 0xFC,
		PA1        = 0xFD,
		OEM_CLEAR  = 0xFE,
		/// <summary>
		/// This is the last member; the type is uint, so a cast value above 0xFF is still legal but
		/// has no name, and ToString returns its digits, e.g. (VKF)0x100 prints 256.
		/// </summary>
		UNDEFINED_0xff = 0xFF, 
	}
}
