/*
 * Managed mirror of the DirectShow media type structure. It holds a CoTaskMem format block
 * (pbFormat, cbFormat bytes) and an optional COM pointer (pUnk). The private constructor is
 * reached by the public constructors, Create and CopyTo. It allocates a new format block, copies
 * the source bytes into it and AddRefs pUnk, so each value built this way owns its own block and
 * reference; Free and FreeFormat release them. Because this is a struct, plain assignment copies
 * only the pointers, so two variables can share one block. The other members compare types, read
 * or rewrite the format as video or wave headers, and append or extract the bytes that follow the
 * header.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
namespace System.Native.DirectShow
{
	[ComVisible(false)]
	public struct AM_MEDIA_TYPE : IEquatable<AM_MEDIA_TYPE>
	{
		/// <summary>
		/// majorType and subType are readonly, so they can be set only through a constructor.
		/// </summary>
		public readonly Guid majorType;
		public readonly Guid subType;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bFixedSizeSamples;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bTemporalCompression;
		public Int32 lSampleSize;
		public Guid formattype;
		public IntPtr pUnk;
		public Int32 cbFormat;
		public IntPtr pbFormat;
		/// <summary>
		/// Defaults to fixed-size samples, no temporal compression, no format block and no COM
		/// pointer.
		/// </summary>
		public AM_MEDIA_TYPE(Guid majorType, Guid subType) : this(majorType, subType, true, false, 0, Guid.Empty, IntPtr.Zero, 0, IntPtr.Zero)
		{
		}
		/// <summary>
		/// formatPtr is read for formatSize bytes. When formatPtr is zero, the new block is
		/// allocated but not filled.
		/// </summary>
		private AM_MEDIA_TYPE(Guid majorType, Guid subType, bool fixedSizeSamples, bool temporalCompression, Int32 sampleSize, Guid formatType, IntPtr unkPtr, Int32 formatSize, IntPtr formatPtr)
		{
			this.majorType = majorType;
			this.subType = subType;
			this.bFixedSizeSamples = fixedSizeSamples;
			this.bTemporalCompression = temporalCompression;
			this.lSampleSize = sampleSize;
			this.formattype = formatType;
			this.pUnk = unkPtr;
			this.cbFormat = formatSize;
			if (formatSize > 0)
			{
				this.pbFormat = Marshal.AllocCoTaskMem(formatSize);
				if (formatPtr != IntPtr.Zero)
				{
					Win32.RtlMoveMemory(this.pbFormat, formatPtr, formatSize);
				}
			}
			else
			{
				this.pbFormat = IntPtr.Zero;
			}
			// This AddRef is balanced by the Release in Free, since every constructed value holds
			// its own reference.
			if (this.pUnk != IntPtr.Zero)
			{
				Marshal.AddRef(this.pUnk);
			}
		}
		public AM_MEDIA_TYPE(ref AM_MEDIA_TYPE mt) : this(mt.majorType, mt.subType, mt.bFixedSizeSamples, mt.bTemporalCompression, mt.lSampleSize, mt.formattype, mt.pUnk, mt.cbFormat, mt.pbFormat)
		{
		}
		/// <summary>
		/// Compares the major, sub and format type GUIDs plus the format size and bytes; the sample
		/// flags, sample size and pUnk are ignored.
		/// </summary>
		public bool Equals(AM_MEDIA_TYPE other)
		{
			return other.majorType == this.majorType && this.subType == other.subType && this.formattype == other.formattype && AM_MEDIA_TYPE.FormatPointersEquals(this.pbFormat, this.cbFormat, other.pbFormat, other.cbFormat);
		}
		/// <summary>
		/// Equal sizes of zero or less count as equal without reading either pointer. For example,
		/// sizes 4 and 4 copy both blocks into arrays and compare them byte by byte.
		/// </summary>
		private static bool FormatPointersEquals(IntPtr x, Int32 xSize, IntPtr y, Int32 ySize)
		{
			bool result = false;
			if (xSize == ySize)
			{
				if (xSize > 0)
				{
					byte[] val;
					byte[] dest;
					val = new byte[xSize];
					dest = new byte[xSize];
					Marshal.Copy(x, val, 0, val.Length);
					Marshal.Copy(y, dest, 0, dest.Length);
					// The indexed Where yields the bytes that differ at the same position, so an
					// empty result means the blocks are equal.
					result = !val.Where(delegate(byte t, int i)
					{
						return dest[i] != t;
					}).Any<byte>();
				}
				else
				{
					result = true;
				}
			}
			return result;
		}
		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR, so each of the last three hashes is scaled by
			// 397 before mixing. Every input here is also checked by Equals, so equal values hash
			// equally.
			int hash = this.majorType.GetHashCode() ^ this.subType.GetHashCode() * 397 ^ this.formattype.GetHashCode() * 397 ^ this.cbFormat.GetHashCode() * 397;
			for (int i = 0; i < this.cbFormat; i++)
			{
				hash ^= (MarshalIntPtr.ReadByte(this.pbFormat, i).GetHashCode() * 397);
			}
			return hash;
		}
		/// <summary>
		/// Pointers are zeroed after release, so a second call on the same variable does nothing,
		/// but a struct copy made earlier still holds the old pointers.
		/// </summary>
		public void Free()
		{
			this.FreeFormat();
			if (this.pUnk != IntPtr.Zero)
			{
				Marshal.Release(this.pUnk);
				this.pUnk = IntPtr.Zero;
			}
		}
		public void FreeFormat()
		{
			if (this.pbFormat != IntPtr.Zero)
			{
				Marshal.FreeCoTaskMem(this.pbFormat);
				this.pbFormat = IntPtr.Zero;
			}
			// cbFormat is reset even when pbFormat was already zero, which keeps the size and the
			// pointer consistent.
			this.cbFormat = 0;
		}
		public bool IsValid()
		{
			return this.majorType != Guid.Empty;
		}
		public bool IsPartiallySpecified()
		{
			// A type is partial when the major type or the format type is empty; subType is not
			// checked.
			return this.majorType == Guid.Empty || this.formattype == Guid.Empty;
		}
		/// <summary>
		/// Empty GUIDs in dst act as wildcards. A set format type also requires the same size and
		/// identical bytes; for example, a dst with only majorType set matches any subtype and any
		/// format.
		/// </summary>
		public bool MatchesPartial(ref AM_MEDIA_TYPE dst)
		{
			bool result;
			if (dst.majorType != Guid.Empty && this.majorType != dst.majorType)
			{
				result = false;
			}
			else
			{
				if (dst.subType != Guid.Empty && this.subType != dst.subType)
				{
					result = false;
				}
				else
				{
					if (dst.formattype != Guid.Empty)
					{
						if (this.formattype != dst.formattype)
						{
							result = false;
							return result;
						}
						if (this.cbFormat != dst.cbFormat)
						{
							result = false;
							return result;
						}
						if (this.cbFormat > 0)
						{
							byte[] format = new byte[this.cbFormat];
							byte[] dstFormat = new byte[this.cbFormat];
							Marshal.Copy(this.pbFormat, format, 0, format.Length);
							Marshal.Copy(dst.pbFormat, dstFormat, 0, dstFormat.Length);
							for (int i = 0; i < format.Length; i++)
							{
								if (dstFormat[i] != format[i])
								{
									result = false;
									return result;
								}
							}
						}
					}
					result = true;
				}
			}
			return result;
		}
		public bool Update(Size resolution, UInt16 bitsPerPixel)
		{
			bool result = false;
			// Reads pbFormat as a VIDEOINFOHEADER without checking formattype or cbFormat, so the
			// block must hold one.
			VIDEOINFOHEADER videoInfo = (VIDEOINFOHEADER)Marshal.PtrToStructure(this.pbFormat, typeof(VIDEOINFOHEADER));
			// A zero width, height or bit count leaves that field unchanged. A negative stored
			// dimension keeps its sign; for example, biHeight -480 with a requested height of 720
			// becomes -720.
			if (resolution.Width != 0 && Math.Abs(videoInfo.bmiHeader.biWidth) != resolution.Width)
			{
				videoInfo.bmiHeader.biWidth = ((videoInfo.bmiHeader.biWidth < 0) ? (resolution.Width * -1) : resolution.Width);
				result = true;
			}
			if (resolution.Height != 0 && Math.Abs(videoInfo.bmiHeader.biHeight) != resolution.Height)
			{
				videoInfo.bmiHeader.biHeight = ((videoInfo.bmiHeader.biHeight < 0) ? (resolution.Height * -1) : resolution.Height);
				result = true;
			}
			if (bitsPerPixel != 0 && videoInfo.bmiHeader.biBitCount != bitsPerPixel)
			{
				videoInfo.bmiHeader.biBitCount = bitsPerPixel;
				result = true;
			}
			// The block is written back only when a field changed. fDeleteOld is false, so nothing
			// in the old contents is freed first.
			if (result)
			{
				Marshal.StructureToPtr(videoInfo, this.pbFormat, false);
			}
			return result;
		}
		/// <summary>
		/// Frees any existing block first, so an nSize of zero or less leaves pbFormat zero and
		/// cbFormat 0. New memory is not initialised.
		/// </summary>
		public void AllocFormat(Int32 nSize)
		{
			this.FreeFormat();
			if (nSize > 0)
			{
				this.pbFormat = Marshal.AllocCoTaskMem(nSize);
				this.cbFormat = nSize;
			}
		}
		/// <summary>
		/// Stages the array in a temporary block because the IntPtr overload copies from unmanaged
		/// memory. A null array or non-positive size does nothing, and nSize must not exceed
		/// format.Length.
		/// </summary>
		public void SetFormat(byte[] format, int nSize)
		{
			if (format != null && nSize > 0)
			{
				IntPtr intPtr = Marshal.AllocCoTaskMem(nSize);
				Marshal.Copy(format, 0, intPtr, nSize);
				this.SetFormat(intPtr, nSize);
				Marshal.FreeCoTaskMem(intPtr);
			}
		}
		public void SetFormat(IntPtr pFormat, Int32 nSize)
		{
			// When pFormat is zero, the block is allocated at nSize bytes but left unfilled.
			this.AllocFormat(nSize);
			if (pFormat != IntPtr.Zero)
			{
				Win32.RtlMoveMemory(this.pbFormat, pFormat, this.cbFormat);
			}
		}
		public void SetFormat(ref WAVEFORMATEX wfx)
		{
			// The struct is marshalled into a temporary block and copied into a new owned block
			// through SetFormat. The finally block frees the temporary block even if copying
			// throws, and formattype changes only after the copy succeeds.
			int size = Marshal.SizeOf(wfx);
			IntPtr pFormat = Marshal.AllocCoTaskMem(size);
			try
			{
				Marshal.StructureToPtr(wfx, pFormat, true);
				this.SetFormat(pFormat, size);
				this.formattype = FormatType.WaveEx;
			}
			finally
			{
				Marshal.FreeCoTaskMem(pFormat);
			}
		}
		public void SetFormat(ref VIDEOINFOHEADER vih)
		{
			int size = Marshal.SizeOf(vih);
			IntPtr pFormat = Marshal.AllocCoTaskMem(size);
			try
			{
				Marshal.StructureToPtr(vih, pFormat, true);
				this.SetFormat(pFormat, size);
				this.formattype = FormatType.VideoInfo;
			}
			finally
			{
				Marshal.FreeCoTaskMem(pFormat);
			}
		}
		public void SetFormat(ref VIDEOINFOHEADER2 vih)
		{
			int size = Marshal.SizeOf(vih);
			IntPtr pFormat = Marshal.AllocCoTaskMem(size);
			try
			{
				Marshal.StructureToPtr(vih, pFormat, true);
				this.SetFormat(pFormat, size);
				this.formattype = FormatType.VideoInfo2;
			}
			finally
			{
				Marshal.FreeCoTaskMem(pFormat);
			}
		}
		/// <summary>
		/// Extra data is whatever follows the header that the format type implies; for example, a
		/// block 12 bytes longer than its header returns those last 12 bytes. An unknown format
		/// type, or a block no larger than its header, gives null.
		/// </summary>
		public byte[] GetExtraData()
		{
			int extraSize = 0;
			if (this.pbFormat != IntPtr.Zero && this.cbFormat != 0)
			{
				if (this.formattype == FormatType.VideoInfo)
				{
					extraSize = this.cbFormat - Marshal.SizeOf(typeof(VIDEOINFOHEADER));
				}
				if (this.formattype == FormatType.VideoInfo2)
				{
					extraSize = this.cbFormat - Marshal.SizeOf(typeof(VIDEOINFOHEADER2));
				}
				if (this.formattype == FormatType.WaveEx || this.formattype == FormatType.Mpeg2Audio || this.formattype == FormatType.DolbyAC3)
				{
					extraSize = this.cbFormat - Marshal.SizeOf(typeof(WAVEFORMATEX));
				}
				if (this.formattype == FormatType.Mpeg2Video)
				{
					extraSize = this.cbFormat - Marshal.SizeOf(typeof(VIDEOINFOHEADER2)) - 18;
				}
			}
			byte[] result = null;
			if (extraSize > 0)
			{
				result = new byte[extraSize];
				// The extra data is the tail of the block, so it starts at cbFormat - extraSize.
				IntPtr ptr = Win32.Add(this.pbFormat, this.cbFormat - extraSize);
				Marshal.Copy(ptr, result, 0, extraSize);
			}
			return result;
		}
		/// <summary>
		/// Copies the unmanaged bytes into an array and forwards them; a zero size or zero pointer
		/// does nothing.
		/// </summary>
		public void AddFormatExtraData(IntPtr data, Int32 size)
		{
			if (size > 0 && data != IntPtr.Zero)
			{
				byte[] array = new byte[size];
				Marshal.Copy(data, array, 0, size);
				this.AddFormatExtraData(array, size);
			}
		}
		public void AddFormatExtraData(byte[] data, Int32 size)
		{
			if (data != null && size > 0)
			{
				// Bytes are appended only to an existing block. The block is reallocated to
				// cbFormat + size, the old bytes are moved and their block freed, and then the new
				// bytes are written at the old end.
				if (this.pbFormat != IntPtr.Zero && this.cbFormat != 0)
				{
					IntPtr intPtr = Marshal.AllocCoTaskMem(this.cbFormat + size);
					Win32.RtlMoveMemory(intPtr, this.pbFormat, this.cbFormat);
					Marshal.FreeCoTaskMem(this.pbFormat);
					this.pbFormat = intPtr;
					intPtr = Win32.Add(intPtr, this.cbFormat);
					Marshal.Copy(data, 0, intPtr, size);
					this.cbFormat += size;
				}
			}
		}
		/// <summary>
		/// data must not be null here, because data.Length is read directly.
		/// </summary>
		public void AddFormatExtraData(byte[] data)
		{
			this.AddFormatExtraData(data, data.Length);
		}
		/// <summary>
		/// Only VideoInfo and MpegVideo format types are parsed; anything else returns false with a
		/// default struct.
		/// </summary>
		public bool TryGetFormat(out VIDEOINFOHEADER result)
		{
			bool result2 = false;
			result = default(VIDEOINFOHEADER);
			if (this.pbFormat != IntPtr.Zero && this.cbFormat != 0 && (this.formattype == FormatType.VideoInfo || this.formattype == FormatType.MpegVideo))
			{
				result = (VIDEOINFOHEADER)Marshal.PtrToStructure(this.pbFormat, typeof(VIDEOINFOHEADER));
				result2 = true;
			}
			return result2;
		}
		public bool TryGetFormat(out VIDEOINFOHEADER2 result)
		{
			bool result2 = false;
			result = default(VIDEOINFOHEADER2);
			if (this.pbFormat != IntPtr.Zero && this.cbFormat != 0 && (this.formattype == FormatType.VideoInfo2 || this.formattype == FormatType.Mpeg2Video))
			{
				result = (VIDEOINFOHEADER2)Marshal.PtrToStructure(this.pbFormat, typeof(VIDEOINFOHEADER2));
				result2 = true;
			}
			return result2;
		}
		public bool TryGetFormat(out WAVEFORMATEX result)
		{
			bool result2 = false;
			result = default(WAVEFORMATEX);
			if (this.pbFormat != IntPtr.Zero && this.cbFormat != 0 && this.formattype == FormatType.WaveEx)
			{
				result = (WAVEFORMATEX)Marshal.PtrToStructure(this.pbFormat, typeof(WAVEFORMATEX));
				result2 = true;
			}
			return result2;
		}
		/// <summary>
		/// Tries VIDEOINFOHEADER first, then VIDEOINFOHEADER2, and returns the bmiHeader of
		/// whichever parses.
		/// </summary>
		public bool TryGetFormat(out BITMAPINFOHEADER result)
		{
			bool result2 = false;
			result = default(BITMAPINFOHEADER);
			if (this.pbFormat != IntPtr.Zero && this.cbFormat != 0)
			{
				VIDEOINFOHEADER videoInfo;
				if (this.TryGetFormat(out videoInfo))
				{
					result = videoInfo.bmiHeader;
					result2 = true;
				}
				else
				{
					VIDEOINFOHEADER2 videoInfo2;
					if (this.TryGetFormat(out videoInfo2))
					{
						result = videoInfo2.bmiHeader;
						result2 = true;
					}
				}
			}
			return result2;
		}
		/// <summary>
		/// Returns a copy of the format bytes, or null when there is no block.
		/// </summary>
		public byte[] ToArray()
		{
			byte[] array = null;
			if (this.pbFormat != IntPtr.Zero && this.cbFormat != 0)
			{
				array = new byte[this.cbFormat];
				Marshal.Copy(this.pbFormat, array, 0, this.cbFormat);
			}
			return array;
		}
		/// <summary>
		/// Returns the AvgTimePerFrame field, a duration per frame rather than a rate. The block is
		/// read as a VIDEOINFOHEADER for any video major type; otherwise the result is 0.
		/// </summary>
		public long GetFrameRate()
		{
			if (this.majorType == MediaType.Video && this.pbFormat != IntPtr.Zero)
			{
				VIDEOINFOHEADER videoInfo = (VIDEOINFOHEADER)Marshal.PtrToStructure(this.pbFormat, typeof(VIDEOINFOHEADER));
				return (long)videoInfo.AvgTimePerFrame;
			}
			return 0L;
		}
		/// <summary>
		/// Produces an empty type with no format block; all GUIDs are empty, so IsValid returns
		/// false.
		/// </summary>
		public static void Create(out AM_MEDIA_TYPE mt)
		{
			mt = new AM_MEDIA_TYPE(Guid.Empty, Guid.Empty, true, false, 0, Guid.Empty, IntPtr.Zero, 0, IntPtr.Zero);
		}
		/// <summary>
		/// Deep copy: dest gets its own format block and its own pUnk reference, so both this value
		/// and dest must be freed.
		/// </summary>
		public void CopyTo(out AM_MEDIA_TYPE dest)
		{
			dest = new AM_MEDIA_TYPE(ref this);
		}
		/// <summary>
		/// Requires identical GUIDs, size and bytes; unlike MatchesPartial, empty GUIDs are not
		/// wildcards here.
		/// </summary>
		public static bool AreEquals(ref AM_MEDIA_TYPE src, ref AM_MEDIA_TYPE dst)
		{
			bool result;
			if (dst.majorType != src.majorType)
			{
				result = false;
			}
			else
			{
				if (src.subType != dst.subType)
				{
					result = false;
				}
				else
				{
					if (src.formattype != dst.formattype)
					{
						result = false;
					}
					else
					{
						if (src.cbFormat != dst.cbFormat)
						{
							result = false;
							return result;
						}
						if (src.cbFormat > 0)
						{
							byte[] srcFormat = new byte[src.cbFormat];
							byte[] dstFormat = new byte[src.cbFormat];
							Marshal.Copy(src.pbFormat, srcFormat, 0, srcFormat.Length);
							Marshal.Copy(dst.pbFormat, dstFormat, 0, dstFormat.Length);
							for (int i = 0; i < srcFormat.Length; i++)
							{
								if (dstFormat[i] != srcFormat[i])
								{
									result = false;
									return result;
								}
							}
						}
						result = true;
					}
				}
			}
			return result;
		}
	}
}
