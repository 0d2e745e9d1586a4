using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Major types of AM_MEDIA_TYPE.majortype (MEDIATYPE_* in uuids.h).
	/// </summary>
	[ComVisible(false)]
	public static class MediaType
	{
		public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00aa00389b71");
	}
}
