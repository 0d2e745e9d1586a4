/*
 * Sequential Unicode layout for passing a dynamic time zone record to or from native code. Field
 * order, the two embedded SYSTEMTIME values and the fixed inline string widths together fix the
 * byte layout, so reordering or resizing any field changes the native size.
 */
using System.Security;
using System.Runtime.InteropServices;
namespace System.Native
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct DYNAMIC_TIME_ZONE_INFORMATION
	{
		public int Bias;

	    /// <summary>
	    /// ByValTStr marshals each name as inline wide characters within the struct.
	    /// </summary>
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string StandardName;
		public SYSTEMTIME StandardDate;
		public int StandardBias;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string DaylightName;
		public SYSTEMTIME DaylightDate;
		public int DaylightBias;

	    /// <summary>
	    /// The key name gets 128 characters, four times the width of the display names, and
	    /// ByValTStr keeps one slot for the terminator, so at most 127 characters survive.
	    /// </summary>
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string TimeZoneKeyName;
		/// <summary>
		/// UnmanagedType.Bool marshals this as a 4-byte Win32 BOOL rather than a single byte.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)]
		public bool DynamicDaylightTimeDisabled;
	}
}
