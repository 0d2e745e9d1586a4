using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToImageConversions {
	/// <summary>
	/// Converts a byte representation of an image to a grayscale. Each pixel has four bytes, red, green, blue and alpha respectively.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Respecting the convention of the class name.")]
	public class RowByRowGrayscaleConversion : RowByRowImageToImageConversion {
		/// <summary>
		/// The weights add up to 1.0, so the weighted sum of three bytes never exceeds 255 and fits
		/// in a byte.
		/// </summary>
		private const Single BLUE_FACTOR = 0.114f;
		private const Single GREEN_FACTOR = 0.587f;
		private const Single RED_FACTOR = 0.299f;

		/// <summary>
		/// Gets the pixel formats that are supported by the converter.
		/// </summary>
		/// <value>The supported formats.</value>
		public override IEnumerable<PixelFormat> SupportedFormats {
			get {
				return ImageConverter.OneBytePerChannelFormats;
			}
		}

		/// <summary>
		/// Converts the specified row data.
		/// </summary>
		/// <param name="rowData">The row data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="rowData"/> is <see langword="null"/>.</exception>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1130:UseLambdaSyntax", Justification = "Anonymous is used to avoid the full typing of the data structures.")]
		protected override void ConvertRow(ImageRowData<Byte[]> rowData) {
			if (rowData == null) {
				throw new ArgumentNullException("rowData");
			}

			var rowBytes = rowData.Data;
			// y is a byte index that steps one whole pixel at a time. Bytes past the offsets used
			// below, such as alpha, are left unchanged.
			for (var y = 0; y < rowBytes.Length; y += rowData.BytesPerPixel) {
				// Obtains the gray levels.
				var level = (Byte)(rowBytes[y + OFFSET_RED] * RED_FACTOR + rowBytes[y + OFFSET_GREEN] * GREEN_FACTOR + rowBytes[y + OFFSET_BLUE] * BLUE_FACTOR);
				rowBytes[y + OFFSET_RED] = level;
				rowBytes[y + OFFSET_GREEN] = level;
				rowBytes[y + OFFSET_BLUE] = level;
			}
		}
	}
}
