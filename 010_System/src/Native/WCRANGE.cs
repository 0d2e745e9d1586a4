/*
 * Describes a run of cGlyphs consecutive characters from wcLow, e.g. wcLow 'A' with cGlyphs 26
 * covers 'A' to 'Z'.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    structs
	// TYPE:       WCRANGE
	//----------------------
	[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Structs are always passed along with GDI functions")]
	public struct WCRANGE
	{
		public char wcLow;
		public ushort cGlyphs;
	}
}
