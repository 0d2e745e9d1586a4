using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Native;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToImageConversions {
	/// <summary>
	/// A conversion from an image to a resulting image, which is performed row by row.
	/// </summary>
	public abstract class RowByRowImageToImageConversion : IImageToImageConversion {
		/// <summary>
		/// Byte offsets of each channel within one pixel, relative to the pixel's first byte in the
		/// row buffer.
		/// </summary>
		protected const Int32 OFFSET_RED = 0;
		protected const Int32 OFFSET_GREEN = 1;
		protected const Int32 OFFSET_BLUE = 2;
		protected const Int32 OFFSET_ALPHA = 3;

		/// <summary>
		/// Gets the pixel formats that are supported by the converter.
		/// </summary>
		/// <value>The supported formats.</value>
		public abstract IEnumerable<PixelFormat> SupportedFormats {
			get;
		}

		/// <summary>
		/// Converts the specified row data.
		/// </summary>
		/// <param name="rowData">The row data.</param>
		protected abstract void ConvertRow(ImageRowData<byte[]> rowData);

		#region IImageToImageConversion Members
		/// <summary>
		/// Converts the specified bitmap.
		/// </summary>
		/// <param name="value">The bitmap data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
		public void Convert(BitmapData value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}

			// Only a row's pixel bytes are copied, not the padding that ends the stride, so a
			// conversion stepping whole pixels through the buffer stays inside it.
			var rowByteCount = value.Width * (Image.GetPixelFormatSize(value.PixelFormat) / 8);
			// One buffer of rowByteCount bytes is allocated once and reused for every row, so a
			// conversion must not keep a reference to it beyond a single ConvertRow call.
			var rowData = new ImageRowData<Byte[]>(value.PixelFormat, value.Stride, new Size(value.Width, value.Height), new Byte[rowByteCount]);

			for (var i = 0; i < value.Height; i++) {
				// Get row data by copying the data stored in raw format.
				rowData.Row = i;
				// The address is computed in Int64 so that i * Stride is added without wrapping
				// the pointer on large bitmaps.
				var rowPointer = new IntPtr(value.Scan0.ToInt64() + (i * value.Stride));
				MarshalIntPtr.Write(rowPointer, rowData.InternalData, 0, rowByteCount);

				// Convert the row.
				ConvertRow(rowData);

				// Store the row data in raw format.
				MarshalIntPtr.Copy(rowData.InternalData, 0, rowPointer, rowByteCount);
			}
		}
		#endregion

		#region Auxiliary Nested Classes
		/// <summary>
		/// Represents the data of an image, which is organized in a row basis.
		/// </summary>
		/// <typeparam name="TData">The type of the data.</typeparam>
		protected class ImageRowData<TData> {
			/// <summary>
			/// Internal so the base class can fill and read the reused buffer directly, while
			/// derived conversions see it through Data.
			/// </summary>
			internal TData InternalData;

			/// <summary>
			/// Gets the row.
			/// </summary>
			/// <value>The row.</value>
			public Int32 Row {
				get;
				internal set;
			}

			/// <summary>
			/// Gets the size.
			/// </summary>
			/// <value>The size.</value>
			public Size Size {
				get;
				private set;
			}

			/// <summary>
			/// Gets the stride.
			/// </summary>
			/// <value>The stride.</value>
			public Int32 Stride {
				get;
				private set;
			}

			/// <summary>
			/// Gets the bytes per pixel.
			/// </summary>
			/// <value>The bytes per pixel.</value>
			public Int32 BytesPerPixel {
				get;
				private set;
			}

			/// <summary>
			/// Gets the pixel format.
			/// </summary>
			/// <value>The pixel format.</value>
			public PixelFormat PixelFormat {
				get;
				private set;
			}

			/// <summary>
			/// Gets the data.
			/// </summary>
			/// <value>The data.</value>
			public TData Data {
				get {
					return InternalData;
				}
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="ImageRowData&lt;T>"/> class.
			/// </summary>
			/// <param name="pixelFormat">The pixel format.</param>
			/// <param name="stride">The stride.</param>
			/// <param name="size">The size.</param>
			/// <param name="data">The data.</param>
			public ImageRowData(PixelFormat pixelFormat, Int32 stride, Size size, TData data) {
				PixelFormat = pixelFormat;
				Stride = stride;
				Size = size;
				// Derived from the pixel format, so padding bytes do not count. For example, a
				// 24-bit format gives 3 bytes per pixel.
				BytesPerPixel = Image.GetPixelFormatSize(pixelFormat) / 8;
				InternalData = data;
			}
		}
		#endregion
	}
}
