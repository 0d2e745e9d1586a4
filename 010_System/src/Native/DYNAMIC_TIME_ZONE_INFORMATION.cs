using System.Security;
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct DYNAMIC_TIME_ZONE_INFORMATION
	{
		public int Bias;

	    /// <summary>
	    /// LPWStr marshals each name as a pointer to a separate wide string, not inline characters.
	    /// </summary>
	    [MarshalAs(UnmanagedType.LPWStr)]
		public string StandardName;
		public SYSTEMTIME StandardDate;
		public int StandardBias;

	    [MarshalAs(UnmanagedType.LPWStr)]
		public string DaylightName;
		public SYSTEMTIME DaylightDate;
		public int DaylightBias;

	    [MarshalAs(UnmanagedType.LPWStr)]
		public string TimeZoneKeyName;
		[MarshalAs(UnmanagedType.Bool)]
		public bool DynamicDaylightTimeDisabled;
	}
}
