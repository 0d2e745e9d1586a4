/*
 * Window placement laid out flat: the min and max positions and the normal rectangle are separate
 * int fields, so their order must stay x, y and left, top, right, bottom.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    struct: WINDOWPLACEMENT
	// DESCRIPTION: 
	// MEMBERS:      
	//    ptMinPosition_x
	//    ptMinPosition_y
	//    ptMaxPosition_x
	//    ptMaxPosition_y
	//    rcNormalPosition_left
	//    rcNormalPosition_top
	//    rcNormalPosition_right
	//    rcNormalPosition_bottom
	//----------------------
	[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Structs are always passed along with Win32 functions")]
	public struct WINDOWPLACEMENT
	{
		public int length;
		public int flags;
		public SW showCmd;
		public int ptMinPosition_x;
		public int ptMinPosition_y;
		public int ptMaxPosition_x;
		public int ptMaxPosition_y;
		/// <summary>
		/// Size comes from subtraction: left 100 and right 900 give a width of 800.
		/// </summary>
		public int rcNormalPosition_left;
		public int rcNormalPosition_top;
		public int rcNormalPosition_right;
		public int rcNormalPosition_bottom;
	}
}
