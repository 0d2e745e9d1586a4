/*
 * Sequential Unicode layout holding logical font metrics plus full name and style. Because CharSet
 * is Unicode, each ByValTStr buffer is inline wide characters whose widths come from the private
 * constants.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	// http://msdn.microsoft.com/library/en-us/dnnetdev/html/UsingFontEnumeratorsDotNETCF.asp?frame=true
	[StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	public struct ENUMLOGFONT
	{
		/// <summary>
		/// ByValTStr keeps one slot for the terminator, so face and style names longer than 31
		/// characters are truncated.
		/// </summary>
		private const int LF_FACESIZE = 32;
		private const int LF_FULLFACESIZE = 64;

		public int Height;
		public int Width;
		public int Escapement;
		public int Orientation;
		public FW Weight;
		[MarshalAs(UnmanagedType.Bool)]
		public bool Italic;
		[MarshalAs(UnmanagedType.Bool)]
		public bool Underline;
		[MarshalAs(UnmanagedType.Bool)]
		public bool StrikeOut;
		public CHARSET CharSet;
		public OUT_PRECIS OutPrecision;
		public CLIP_PRECIS ClipPrecision;
		public QUALITY Quality;
		public FF PitchAndFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=LF_FACESIZE)]
		public string FaceName;
		/// <summary>
		/// The full name gets twice the face width, 64 characters, or 63 visible once the
		/// terminator is counted.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=LF_FULLFACESIZE)]
		public string FullName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=LF_FACESIZE)]
		public string Style;
	}
}
