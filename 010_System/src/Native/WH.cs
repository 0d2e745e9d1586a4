/*
 * Hook type codes as int so MSGFILTER can be -1. Declaration order is not value order, since
 * SHELL1 = 10 comes before 0, and 8 has no member, so code must go by value, never by position in
 * the enum.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//------------------------------
	// SECTION: Enum: WH
	//------------------------------
	[SuppressMessage("Microsoft.Performance", "CA1008:EnumsShouldHaveZeroValue")]
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	public enum WH: int
	{
		MSGFILTER        = (-1),
		/// <summary>
		/// SHELL1 equals 10, the shell hook; JOURNALRECORD equals 0.
		/// </summary>
		SHELL1           = 10,
		JOURNALRECORD    = 0,
		JOURNALPLAYBACK  = 1,
		KEYBOARD         = 2,
		GETMESSAGE       = 3,
		CALLWNDPROC      = 4,
		CBT              = 5,
		SYSMSGFILTER     = 6,
		MOUSE            = 7,
		DEBUG            = 9,
		FOREGROUNDIDLE   = 11,
		CALLWNDPROCRET   = 12,
		KEYBOARD_LL      = 13,
		MOUSE_LL         = 14
	}
}
