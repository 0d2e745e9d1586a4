using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Format blocks of AM_MEDIA_TYPE.formattype (FORMAT_* in uuids.h).
	/// </summary>
	[ComVisible(false)]
	public static class FormatType
	{
		/// <summary>
		/// A media type's formattype is compared against one of these before its format block is
		/// read as the matching structure, since each identifier names a different block layout.
		/// </summary>
		public static readonly Guid DolbyAC3 = new Guid("e06d80e4-db46-11cf-b4d1-00805f6cbbea");
		public static readonly Guid Mpeg2Video = new Guid("e06d80e3-db46-11cf-b4d1-00805f6cbbea");
		public static readonly Guid MpegVideo = new Guid("05589f82-c356-11ce-bf01-00aa0055595a");
		public static readonly Guid Mpeg2Audio = new Guid("e06d80e5-db46-11cf-b4d1-00805f6cbbea");
		public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
		public static readonly Guid VideoInfo2 = new Guid("f72a76a0-eb0a-11d0-ace4-0000c0cc16ba");
		public static readonly Guid WaveEx = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");
	}
}
