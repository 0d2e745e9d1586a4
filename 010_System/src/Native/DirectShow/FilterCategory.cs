/*
 * Each category is a static read-only Guid rather than a const, because C# cannot declare a Guid
 * constant; the string is parsed once, when the class is first used.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Filter categories of the system device enumerator (CLSID_*Category in uuids.h).
	/// </summary>
	[ComVisible(false)]
	public static class FilterCategory
	{
		public static readonly Guid AudioCompressorCategory = new Guid("33d9a761-90c8-11d0-bd43-00a0c911ce86");
		public static readonly Guid AudioInputDevice = new Guid("33d9a762-90c8-11d0-bd43-00a0c911ce86");
		public static readonly Guid AudioRendererCategory = new Guid("e0f158e1-cb04-11d0-bd4e-00a0c911ce86");
		public static readonly Guid VideoCompressorCategory = new Guid("33d9a760-90c8-11d0-bd43-00a0c911ce86");
		public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
	}
}
