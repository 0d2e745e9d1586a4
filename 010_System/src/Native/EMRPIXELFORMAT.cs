/*
 * The header is followed by an inline PIXELFORMATDESCRIPTOR copied by value.
 */
namespace System.Native
{
	public struct EMRPIXELFORMAT
	{
		public EMR emr;
		public PIXELFORMATDESCRIPTOR pfd;
	}
}
