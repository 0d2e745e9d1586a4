/*
 * A DirectShow transform filter that rotates or flips uncompressed RGB video frames by the chosen
 * RotateFlipType. Pin negotiation runs through CheckInputType, CheckTransform and GetMediaType,
 * which derive the output format from the connected input by swapping width and height for 90 and
 * 270 degree turns; DecideBufferSize then sizes one output buffer from that format. For each
 * sample, Transform wraps the input and output buffers in GDI+ bitmaps and draws the turned image
 * into the output, either through RotateFlip or through a cached matrix. The output format is
 * computed from the FlipType current at connection time.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Native.DirectShow;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	[Guid("7FB1203E-5E75-4EAD-AB36-92C41CF9DAA5")]
	[AMovieSetup(true)]
	[ComVisible(true)]
	public class VideoRotationFilter : TransformFilter
	{
		#region Fields
		private RotateFlipType _FlipType;
		/// <summary>
		/// Built on first use by MatrixTransform from the input size and FlipType, then reused for
		/// every later sample.
		/// </summary>
		private Matrix _Transform;
		/// <summary>
		/// Selects MatrixTransform over RotateFlipTransform in Transform.
		/// </summary>
		private bool _UseMatrix = false;
		#endregion
		#region Properties

		public RotateFlipType FlipType
		{
			get { return _FlipType; }
			set
			{
				// The change hook runs only when the value actually differs.
				if (_FlipType != value)
				{
					_FlipType = value;
					OnFlipTypeChanged();
				}
			}
		}

		private AMMediaType InputMediaType
		{
			get { return Input.CurrentMediaType; }
		}

		private bool IsRotated
		{
			// RotateFlipType gives the 90 and 270 degree variants odd values (1, 3, 5, 7), and
			// these are the ones that exchange width and height; e.g. Rotate90FlipX is 5, and 5 %
			// 2 == 1.
			get { return ((int)FlipType % 2) == 1; }
		}

		private AMMediaType OutputMediaType
		{
			get { return Output.CurrentMediaType; }
		}

		#endregion
		#region Methods

		public VideoRotationFilter()
			: base("CSharp Video Rotation Filter")
		{
			// The field already defaults to RotateNoneFlipNone (0), so this assignment leaves it
			// unchanged and does not reach OnFlipTypeChanged.
			FlipType = RotateFlipType.RotateNoneFlipNone;
		}

		public override int CheckInputType(AMMediaType pmt)
		{
			int value;
			// Accepts only video whose subtype and format type appear in the static lists and
			// whose samples have a fixed size; a type mismatch is reported before a missing format
			// block is.
			if (Array.IndexOf(_AcceptedMajorTypes, pmt.majorType) == -1
				|| Array.IndexOf(_AcceptedSubTypes, pmt.subType) == -1
				|| Array.IndexOf(_AcceptedFormatTypes, pmt.formatType) == -1
				|| !pmt.fixedSizeSamples)
			{
				value = HRESULT.VFW_E_TYPE_NOT_ACCEPTED;
			}
			else if (pmt.formatPtr == IntPtr.Zero)
			{
				// A matching type without a format block has no dimensions to examine, so it gets
				// the separate invalid-media-type code.
				value = HRESULT.VFW_E_INVALID_MEDIA_TYPE;
			}
			else
			{
				value = HRESULT.NOERROR;
			}
			return value;
		}

		public override int CheckTransform(AMMediaType src, AMMediaType dst)
		{
			int value = HRESULT.VFW_E_INVALIDMEDIATYPE;

			// Rotation never changes the pixel layout, so major type, subtype and format type must
			// match exactly.
			if (dst.majorType == src.majorType
				&& src.subType == dst.subType
				&& src.formatType == dst.formatType)
			{
				// A type with no format block has no dimensions to compare and is accepted as is;
				// a negative size falls through and keeps the error code.
				if (src.formatSize == 0)
				{
					value = HRESULT.NOERROR;
				}
				else if (src.formatSize > 0)
				{
					BitmapInfoHeader bmi = (BitmapInfoHeader)src;
					BitmapInfoHeader srcHeader = (BitmapInfoHeader)dst;

					int width;
					int height;
					// Here srcHeader holds dst and bmi holds src. For a turned frame the
					// destination's dimensions are swapped back before comparing: a 640x480 source
					// needs a destination 480 wide and 640 high, which gives width 640 and height
					// 480.
					if (IsRotated)
					{
						width = Math.Abs(srcHeader.Height);
						height = srcHeader.Width;
					}
					else
					{
						width = srcHeader.Width;
						height = Math.Abs(srcHeader.Height);
					}

					// Heights are compared by magnitude, so top-down (negative) and bottom-up
					// layouts of the same size both pass; every other header field must be
					// identical.
					if (srcHeader.Size == bmi.Size
						&& width == bmi.Width
						&& height == Math.Abs(bmi.Height)
						&& srcHeader.Planes == bmi.Planes
						&& srcHeader.BitCount == bmi.BitCount
						&& srcHeader.Compression == bmi.Compression
						&& srcHeader.XPelsPerMeter == bmi.XPelsPerMeter
						&& srcHeader.YPelsPerMeter == bmi.YPelsPerMeter
						&& srcHeader.ClrUsed == bmi.ClrUsed
						&& srcHeader.ClrImportant == bmi.ClrImportant)
					{
						value = HRESULT.NOERROR;
					}
				}
			}
			return value;
		}

		public override int DecideBufferSize(ref IMemAllocatorImpl pAlloc, ref AllocatorProperties prop)
		{
			int value;
			// Sizing the buffer needs the negotiated output format, hence the connection check.
			if (!Output.IsConnected)
			{
				value = HRESULT.VFW_E_NOT_CONNECTED;
			}
			else
			{
				BitmapInfoHeader header;
				// The cast runs only when the major type is video, and a null header from the cast
				// rejects the type.
				if (Output.CurrentMediaType.majorType != MediaType.Video || (header = (BitmapInfoHeader)Output.CurrentMediaType) == null)
				{
					value = HRESULT.VFW_E_INVALIDMEDIATYPE;
				}
				else
				{
					// Max keeps the buffer at least as large as either size estimate, and only a
					// single buffer is requested.
					prop.cbBuffer = Math.Max(header.GetBitmapSize(), header.ImageSize);
					prop.cBuffers = 1;
					AllocatorProperties properties = new AllocatorProperties();
					value = pAlloc.SetProperties(prop, properties);
				}
			}
			return value;
		}

		public override int GetMediaType(int iPosition, out AMMediaType pMediaType)
		{
			pMediaType = null;
			int value;
			// Only one output type is offered, and it is derived from the input, so any position
			// past 0 ends the enumeration.
			if (iPosition > 0)
			{
				value = HRESULT.VFW_S_NO_MORE_ITEMS;
			}
			else if (!Input.IsConnected)
			{
				value = HRESULT.VFW_E_NOT_CONNECTED;
			}
			else
			{
				// The output type starts as a copy of the input type, and an unrotated frame keeps
				// it unchanged.
				Input.CurrentMediaType.CopyTo(out pMediaType);

				if (IsRotated)
				{
					// A VideoInfo2 block holds more fields before its bitmap header than a VideoInfo
					// block, so the header is read and written at the offset of the block's own layout.
					IntPtr bmiPtr = pMediaType.formatPtr + Marshal.OffsetOf(pMediaType.formatType == FormatType.VideoInfo2 ? typeof(VideoInfoHeader2) : typeof(VideoInfoHeader), "BmiHeader").ToInt32();
					BitmapInfoHeader outHeader = (BitmapInfoHeader)Marshal.PtrToStructure(bmiPtr, typeof(BitmapInfoHeader));
					// Width and height swap while the height keeps its original sign, so the row
					// order is preserved: 640 by -480 becomes 480 by -640.
					int width = Math.Abs(outHeader.Height);
					outHeader.Height = outHeader.Height < 0
						? -outHeader.Width : outHeader.Width;
					outHeader.Width = width;
					// Rows are padded to a multiple of 4 bytes; example: width 480 at 24 bits gives
					// 1440 bytes per row, and 640 rows give 921600 bytes.
					int stride = ((width * outHeader.BitCount + 31) / 32) * 4;
					outHeader.ImageSize = Math.Abs(outHeader.Height) * stride;
					// copy out the new format
					Marshal.StructureToPtr(outHeader, bmiPtr, true);
				}
				value = HRESULT.NOERROR;
			}
			return value;
		}

		private int MatrixTransform(ref IMediaSampleImpl input, ref IMediaSampleImpl sample)
		{
			IntPtr ptrInData;
			int value;
			if (HRESULT.Succeeded(value = input.GetPointer(out ptrInData)))
			{
				BitmapInfoHeader inBitmap = (BitmapInfoHeader)InputMediaType;

				// Built once from the first frame's size and the FlipType at that time; later
				// samples reuse it.
				if (_Transform == null)  _Transform = GetTransformMatrix(new Size(inBitmap.Width, inBitmap.Height), FlipType);

				// Bytes per pixel, rounded up, times the width, with no row padding: 640 pixels at
				// 24 bits give 640 * 3 = 1920.
				int inStride = inBitmap.Width * ((inBitmap.BitCount + 7) / 8);

				// The Bitmap draws on the sample's memory at ptrInData instead of owning a copy,
				// so it is disposed by the using block while the sample is still alive.
				using (Bitmap inputBitmap = new Bitmap(inBitmap.Width, inBitmap.Height, inStride, GetPixelFormat(inBitmap.BitCount), ptrInData))
				{
					BitmapInfoHeader outBitmap = (BitmapInfoHeader)OutputMediaType;

					int outStride = outBitmap.Width * ((outBitmap.BitCount + 7) / 8);

					// The output length is set before drawing. A failing HRESULT here or from
					// GetPointer skips the drawing and is returned as the result.
					if (HRESULT.Succeeded(value = sample.SetActualDataLength(outStride * Math.Abs(outBitmap.Height))))
					{
						IntPtr ptrOutData;
						if (HRESULT.Succeeded(value = sample.GetPointer(out ptrOutData)))
						{
							using (Bitmap outputBitmap = new Bitmap(outBitmap.Width, outBitmap.Height, outStride, GetPixelFormat(outBitmap.BitCount), ptrOutData))
							{
								using (Graphics graph = Graphics.FromImage(outputBitmap))
								{
									// Drawing through the matrix places each source pixel at its
									// turned position: for Rotate90FlipNone on a 480-high frame,
									// source (0,0) lands at (480,0).
									graph.Transform = _Transform;
									graph.DrawImage(inputBitmap, 0, 0);
								}
							}
						}
					}
				}
			}
			return value;
		}

		private void OnFlipTypeChanged()
		{
		}

		private int RotateFlipTransform(ref IMediaSampleImpl input, ref IMediaSampleImpl sample)
		{
			IntPtr ptrInData;
			int value;
			if (HRESULT.Succeeded(value = input.GetPointer(out ptrInData)))
			{
				BitmapInfoHeader inBitmap = (BitmapInfoHeader)InputMediaType;

				// DIB rows are padded to 4 bytes: a 2-pixel, 24-bit row needs 6 bytes but takes
				// (48 + 31) / 32 * 4 = 8.
				int inStride = ((inBitmap.Width * inBitmap.BitCount + 31) / 32) * 4;

				// Height is passed by magnitude because its sign in the header only marks the row
				// order.
				using (Bitmap inputBitmap = new Bitmap(inBitmap.Width, Math.Abs(inBitmap.Height), inStride, GetPixelFormat(inBitmap.BitCount), ptrInData))
				{
					// RotateFlip turns the input image before anything is drawn, so the image
					// drawn at the origin already has the output's orientation.
					inputBitmap.RotateFlip(FlipType);

					BitmapInfoHeader outBitmap = (BitmapInfoHeader)OutputMediaType;

					int outStride = ((outBitmap.Width * outBitmap.BitCount + 31) / 32) * 4;

					// The actual length is the padded stride times the row count, e.g. 1920 * 480
					// = 921600 bytes for a 24-bit output that is 640 wide and has 480 rows.
					if (HRESULT.Succeeded(value = sample.SetActualDataLength(outStride * Math.Abs(outBitmap.Height))))
					{
						IntPtr ptrOutData;
						if (HRESULT.Succeeded(value = sample.GetPointer(out ptrOutData)))
						{
							using (Bitmap outputBitmap = new Bitmap(outBitmap.Width, Math.Abs(outBitmap.Height), outStride, GetPixelFormat(outBitmap.BitCount), ptrOutData))
							{
								using (Graphics graph = Graphics.FromImage(outputBitmap))
								{
									graph.DrawImage(inputBitmap, 0, 0);
								}
							}
						}
					}
				}
			}
			return value;
		}

		public override int Transform(ref IMediaSampleImpl input, ref IMediaSampleImpl sample)
		{
			// Both paths return either the first failing HRESULT or the result of the last buffer
			// call.
			return _UseMatrix ? MatrixTransform(ref input, ref sample) : RotateFlipTransform(ref input, ref sample);
		}

		#endregion

		#region Statics

		/// <summary>
		/// These are the lists checked by CheckInputType; a media type must match an entry in each
		/// list.
		/// </summary>
		private static readonly Guid[] _AcceptedFormatTypes = { FormatType.VideoInfo, FormatType.VideoInfo2 };
		private static readonly Guid[] _AcceptedMajorTypes = { MediaType.Video };
		private static readonly Guid[] _AcceptedSubTypes =
		{ 
			MediaSubType.RGB4, 
			MediaSubType.RGB8, 
			MediaSubType.RGB24, 
			MediaSubType.RGB32 
		};

		/// <summary>
		/// Maps a header bit count to a GDI+ pixel format; any count other than 24, 32, 48 or 64
		/// throws.
		/// </summary>
		private static PixelFormat GetPixelFormat(short bitCount)
		{
			PixelFormat pixelFormat;
			switch (bitCount)
			{
				case 24: pixelFormat = PixelFormat.Format24bppRgb; break;
				case 32: pixelFormat = PixelFormat.Format32bppRgb; break;
				case 48: pixelFormat = PixelFormat.Format48bppRgb; break;
				case 64: pixelFormat = PixelFormat.Format64bppArgb; break;
				default: throw new Exception("Unsupported BitCount.");
			}
			return pixelFormat;
		}

		/// <summary>
		/// Builds the transformation matrix for the given rotation or flip.
		/// </summary>
		/// <param name="imageSize">The source size.</param>
		/// <param name="rotateFlipType">The type of rotation or flipping to apply. This must be a member of the RotateFlipType enumeration.</param>
		/// <returns>The transformation <see cref="Matrix"/>.</returns>
		private static Matrix GetTransformMatrix(Size imageSize, RotateFlipType rotateFlipType)
		{
			// Each matrix maps (x, y) to (m11*x + m21*y + dx, m12*x + m22*y + dy), and the offsets
			// shift the turned image back into positive coordinates; e.g. Rotate180FlipNone on
			// 640x480 sends (0,0) to (640,480).
			Matrix result;
			switch (rotateFlipType)
			{
				case RotateFlipType.RotateNoneFlipNone:
					result = new Matrix();
					break;
				case RotateFlipType.Rotate90FlipNone:
					result = new Matrix(0f, 1f, -1f, 0f, imageSize.Height, 0f);
					break;
				case RotateFlipType.Rotate180FlipNone:
					result = new Matrix(-1f, 0f, 0f, -1f, imageSize.Width, imageSize.Height);
					break;
				case RotateFlipType.Rotate270FlipNone:
					result = new Matrix(0f, -1f, 1f, 0f, -imageSize.Height, 0f);
					break;
				case RotateFlipType.RotateNoneFlipX:
					result = new Matrix(-1f, 0f, 0f, 1f, imageSize.Width, 0f);
					break;
				case RotateFlipType.Rotate90FlipX:
					result = new Matrix(0f, 1f, 1f, 0f, 0f, 0f);
					break;
				case RotateFlipType.Rotate180FlipX:
					result = new Matrix(1f, 0f, 0f, -1f, 0f, imageSize.Height);
					break;
				case RotateFlipType.Rotate270FlipX:
					result = new Matrix(0f, -1f, -1f, 0f, 0f, 0f);
					break;
				default:
					// Values outside the eight named rotations are rejected rather than treated as
					// identity.
					throw new ArgumentOutOfRangeException("rotateFlipType", rotateFlipType, null);
			}
			return result;
		}
		#endregion		
	}
}
