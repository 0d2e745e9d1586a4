using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Native;
using System.Runtime.InteropServices;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToBinaryConversions
{
	/// <summary>
	/// Writes an image one pixel row at a time, top row first: a header, every row, a footer.
	/// The pixels come as one buffer of rows of equal length; dataLength is that buffer's size.
	/// </summary>
	public abstract class RowByRowImageToBinaryConversion : IImageToBinaryConversion
	{
		public abstract IEnumerable<PixelFormat> SupportedFormats { get; }

		protected abstract void WriteHeader(BITMAPINFOHEADER bmi, Stream writer);

		protected abstract void WriteRow(byte[] rowData, Stream writer);

		protected abstract void WriteFooter(Stream writer);

		public void Write(BITMAPINFOHEADER bitmapInfoHeader, SafeHandle hBitmap, IntPtr dataLength, PixelFormat pixelFormat, Stream writer)
		{
			if (hBitmap == null)
				throw new ArgumentNullException("hBitmap");
			if (writer == null)
				throw new ArgumentNullException("writer");

			var height = Math.Abs(bitmapInfoHeader.Height);
			var rowData = new byte[height == 0 ? 0 : (int)(dataLength.ToInt64() / height)];
			var pixels = hBitmap.DangerousGetHandle();

			WriteHeader(bitmapInfoHeader, writer);
			for (var row = 0; row < height; row++)
			{
				Marshal.Copy(new IntPtr(pixels.ToInt64() + (long)row * rowData.Length), rowData, 0, rowData.Length);
				WriteRow(rowData, writer);
			}
			WriteFooter(writer);
		}
	}
}
