#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    Wave Filter Header
	// TYPE:       struct: WAVEFILTER
	// DESCRIPTION: Defines wave filter format.
	// MEMBERS:      
	//    int        Size
	//    int        FilterTag
	//    int        Filter
	//    uint       Reserved[5]
	//----------------------
	[StructLayout(LayoutKind.Sequential)]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]      // justification: on purpose: it is allocated by pinvoke calls
	[SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
	internal struct WAVEFILTER
	{ 
		/// <summary>
		/// Size is the byte count of the whole filter description, and it may be larger than this
		/// struct when filter data follows it.
		/// </summary>
		public int Size;
		public int FilterTag;
		public int Filter;
		/// <summary>
		/// SizeConst keeps five reserved values inline so the marshaled size matches the native
		/// layout; the array must hold exactly five elements when marshaled to native code.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		private uint[ /* 5 */ ] Reserved;
	}
}
