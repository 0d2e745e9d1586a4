/*
 * Pairs a device-context handle with a uint of flags; C# structs are laid out sequentially by
 * default, so keep this order.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    structs
	// TYPE:       WGLSWAP
	//----------------------
	[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Structs are always passed along with GDI functions")]
	public struct WGLSWAP
	{
		public IntPtr hdc;
		public uint uiFlags;
	}
}
