namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter
{
	//---- Imports ----//

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Linq;
	using System.Native;
	using System.Runtime.InteropServices;
	using Vellalor.digiTICKET.Utilities.IO;
	using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToBinaryConversions;
	using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToImageConversions;
	using Vellalor.digiTICKET.Utilities.Providers;

	/// <summary>
	/// Provides image converter implementations, allowing the transformation of
	/// an image of one format to another, typically binary. 
	/// </summary>
	public static class ImageConverter
	{
		/// <summary>
		/// Gets all pixel formats.
		/// </summary>
		public static readonly PixelFormat[] AllPixelFormats = 
		{
			PixelFormat.Format1bppIndexed,
			PixelFormat.Format4bppIndexed,
			PixelFormat.Format8bppIndexed,
			PixelFormat.Format16bppRgb555,
			PixelFormat.Format16bppRgb565,
			PixelFormat.Format16bppArgb1555,
			PixelFormat.Format16bppGrayScale,
			PixelFormat.Format24bppRgb,
			PixelFormat.Format32bppRgb,
			PixelFormat.Format32bppArgb,
			PixelFormat.Format32bppPArgb,
			PixelFormat.Format48bppRgb,
			PixelFormat.Format64bppPArgb,
			PixelFormat.Format64bppArgb
		};

		/// <summary>
		/// Gets pixel formats, representing pixels with one byte per channel.
		/// </summary>
		public static readonly PixelFormat[] OneBytePerChannelFormats =
		{
			PixelFormat.Format24bppRgb,
			PixelFormat.Format32bppArgb
		};

		/// <summary>
		/// Converts the specified value using the given conversion.
		/// </summary>
		/// <param name="value">A value.</param>
		/// <param name="conversion">An image-to-binary conversion.</param>
		/// <returns>An array of byte.</returns>
		public static byte[] Convert(Image value, ImageToBinaryConversions.IImageToBinaryConversion conversion)
		{
			if(value == null)
			{
				throw new ArgumentNullException("value");
			}
			if(conversion == null)
			{
				throw new ArgumentNullException("conversion");
			}

			// The stream collects the conversion output and is copied to an array before the using
			// block disposes it.
			using(Stream writer = new TemporaryStreamProvider().GetItem())
			{
				Convert(value, conversion, writer);
				return writer.ToByteArray();
			}
		}

		/// <summary>
		/// Converts the specified value using the given conversion and writes it result to the specified stream. 
		/// </summary>
		/// <param name="value">A value.</param>
		/// <param name="conversion">An image-to-binary conversion.</param>
		/// <param name="writer">A writer.</param>
		/// <exception cref="ArgumentException">
		/// value is not a Bitmap
		/// </exception>
		public static void Convert(Image value, ImageToBinaryConversions.IImageToBinaryConversion conversion, Stream writer)
		{
			if(value == null)
			{
				throw new ArgumentNullException("value");
			}
			if(conversion == null)
			{
				throw new ArgumentNullException("conversion");
			}

			// Only Bitmap instances are accepted, because pixel copying works on bitmaps rather
			// than on the general Image type.
			var sourceBitmap = value as Bitmap;
			if(sourceBitmap == null)
			{
				throw new ArgumentException("Value is not a Bitmap", "value");
			}

			var sourceFormat = sourceBitmap.GetPixelFormat();
			// The output format must be one the conversion supports. See GetMatchingPixelFormat
			// for how the closest one is chosen.
			PixelFormat destinationFormat = GetMatchingPixelFormat(conversion.SupportedFormats, sourceFormat);

			// CopyBitmap fills this by reference with the byte length of the copied pixels. That
			// length is then handed to Write.
			var size = IntPtr.Zero;
			// The pixel buffer is released when Write returns, so the conversion must finish with
			// it inside this call.
			using(SafeHandle pixels = sourceBitmap.CopyBitmap(destinationFormat, ref size))
			{
				conversion.Write(Win32.GetBitmapInfoHeader(value.Width, value.Height, destinationFormat), pixels, size, destinationFormat, writer);
			}
		}

		/// <summary>
		/// Converts the specified value using the given conversion.
		/// </summary>
		/// <param name="value">A value.</param>
		/// <param name="conversion">An image-to-image conversion.</param>
		/// <returns>A new Image.</returns>
		/// <exception cref="ArgumentNullException">
		/// value is null. - or - conversion is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// value is not a Bitmap.
		/// </exception>
		public static Image Convert(Image value, ImageToImageConversions.IImageToImageConversion conversion)
		{
			if(value == null)
			{
				throw new ArgumentNullException("value");
			}
			if(conversion == null)
			{
				throw new ArgumentNullException("conversion");
			}

			var sourceBitmap = value as Bitmap;
			if(sourceBitmap == null)
			{
				throw new ArgumentException("Value is not a Bitmap", "value");
			}

			PixelFormat sourceFormat = sourceBitmap.GetPixelFormat();
			PixelFormat destinationFormat = GetMatchingPixelFormat(conversion.SupportedFormats, sourceFormat);

			// The conversion works on a copy, so the source bitmap is left unchanged. The caller
			// owns and must dispose the returned bitmap.
			Bitmap destinationBitmap = sourceBitmap.CopyBitmap(destinationFormat);

			// The bits are locked in the same format the copy was made in, so the conversion sees
			// the layout it declared support for.
			BitmapData destinationBitmapData = destinationBitmap.LockBits(new Rectangle(0, 0, destinationBitmap.Width, destinationBitmap.Height), ImageLockMode.ReadWrite, destinationFormat);
			try
			{
				conversion.Convert(destinationBitmapData);
			}
			finally
			{
				// Unlocking in finally keeps the bitmap usable even if the conversion throws.
				destinationBitmap.UnlockBits(destinationBitmapData);
			}

			return destinationBitmap;
		}

		private static bool CanLockBits(PixelFormat format)
		{
			return true;
		}

		/// <summary>
		/// Gets a suitable pixel format bases on a list of possible formats,
		/// given an explicit source format.
		/// </summary>
		/// <param name="formats">A collection of formats.</param>
		/// <param name="sourceFormat">The source format.</param>
		/// <returns>A pixel format.</returns>
		private static PixelFormat GetMatchingPixelFormat(IEnumerable<PixelFormat> formats, PixelFormat sourceFormat)
		{
			PixelFormat returnValue;
			PixelFormat[] formatArray = formats.ToArray();

			// An exact match always wins, so no pixel conversion is needed.
			if(formatArray.Contains(sourceFormat))
			{
				returnValue = sourceFormat;
			}
			else
			{
				bool sourceIsAlpha = sourceFormat.IsAlphaPixelFormat();
				// Candidates are first narrowed to those that share the source's alpha or
				// non-alpha nature, so transparency is neither dropped nor invented when
				// avoidable.
				PixelFormat[] destinationFormatArray = formatArray.Where(x => x.IsAlphaPixelFormat() == sourceIsAlpha).ToArray();
				// A single candidate with the same alpha nature is taken regardless of its bit
				// depth.
				if(destinationFormatArray.Length == 1)
				{
					returnValue = destinationFormatArray[0];
				}
				else
				{
					if(destinationFormatArray.Length == 0)
					{
						// When no candidate shares the alpha nature, all supported formats are
						// considered again.
						destinationFormatArray = formatArray;
					}

					int bppSource = sourceFormat.GetPixelFormatSize();

					// Candidates are grouped by bits per pixel so that depth can be matched or
					// approached.
					Dictionary<int, IEnumerable<PixelFormat>> formatsBySize = destinationFormatArray.GroupBy(x => x.GetPixelFormatSize()).ToDictionary();
					IEnumerable<PixelFormat> array;
					if(formatsBySize.TryGetValue(bppSource, out array))
					{
						// With the same depth available, the first such format in the supplied
						// order is used.
						returnValue = array.First();
					}
					else
					{
						int[] bppDestinationArray = formatsBySize.Keys.OrderBy(x => x).ToArray();
						// Otherwise the smallest larger depth is chosen. Example: source 24 bpp
						// with candidates of 16 and 32 bpp gives 32.
						int bppTarget = bppDestinationArray.FirstOrDefault(x => x > bppSource);
						// Pixel sizes are positive, so 0 here means no larger depth exists.
						if(bppTarget > 0)
						{
							returnValue = formatsBySize[bppTarget].First();
						}
						else
						{
							// Otherwise the largest smaller depth is chosen. Example: source 64
							// bpp with candidates of 16 and 32 bpp gives 32.
							int bppMinimum = bppDestinationArray.LastOrDefault(x => x < bppSource);
							returnValue = formatsBySize[bppMinimum].First();
						}
					}
				}
			}

			return returnValue;
		}
	}
}
