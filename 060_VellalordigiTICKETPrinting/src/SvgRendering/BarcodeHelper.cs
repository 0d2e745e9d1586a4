/*
 * Turns a BarcodeSymbology and its text into a System.Drawing image using ZXing, and can paint
 * that image onto a Graphics. Create maps the symbology to a ZXing format. Render then encodes the
 * text into a bit matrix through a format-specific writer and hints, and turns the matrix into an
 * image, which Create rotates in place. DrawBarcode wraps Create and paints the result at the
 * origin of the bounds. Every member is static and keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Vellalor.digiTICKET.Printing.SvgCommands;
using ZXing;
using ZXing.Aztec;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.OneD;
using ZXing.PDF417;
using ZXing.QrCode;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal static class BarcodeHelper
	{
		#region Methods

		/// <summary>
		/// Maps the five symbologies one to one. Any other value, such as an integer cast to the
		/// enum, throws InvalidOperationException.
		/// </summary>
		private static BarcodeFormat Cast( BarcodeSymbology symbology )
		{
			switch( symbology )
			{
				case BarcodeSymbology.Code39:
					return BarcodeFormat.CODE_39;

				case BarcodeSymbology.Code93:
					return BarcodeFormat.CODE_93;

				case BarcodeSymbology.Code128:
					return BarcodeFormat.CODE_128;

				case BarcodeSymbology.CodePdf417:
					return BarcodeFormat.PDF_417;

				case BarcodeSymbology.Aztec:
					return BarcodeFormat.AZTEC;

				default:
					throw new InvalidOperationException( "Symbology not found" );
			}
		}

		/// <summary>
		/// Returns null for null or empty text, so callers must check the result. Otherwise the
		/// image is rendered for the requested size and then rotated in place. Right and Left swap
		/// its width and height: an image about 200 wide and 50 tall comes back about 50 wide and
		/// 200 tall.
		/// </summary>
		public static Image Create( BarcodeSymbology symbology, string text, Size size, Rotation rotation )
		{
			Image result = null;
			if( !string.IsNullOrEmpty( text ) )
			{
				var format = Cast( symbology );
				result = Render( format, text, size );
				switch( rotation )
				{
					case Rotation.None:
						break;

					case Rotation.Right:
						result.RotateFlip( RotateFlipType.Rotate90FlipNone );
						break;

					case Rotation.Inverted:
						result.RotateFlip( RotateFlipType.Rotate180FlipNone );
						break;

					case Rotation.Left:
						result.RotateFlip( RotateFlipType.Rotate270FlipNone );
						break;

					default:
						// Values outside 0, 90, 180 and 270 reach this branch.
						throw new ArgumentOutOfRangeException( "rotation" );
				}
			}

			return result;
		}

		/// <summary>
		/// Handles more formats than Cast produces. Only Render reaches it, so in practice only
		/// Aztec, Code 39, Code 93, Code 128 and PDF417 arrive here. Formats without a writer throw
		/// NotSupportedException, and unknown values throw ArgumentOutOfRangeException.
		/// </summary>
		private static Writer CreateWriter( BarcodeFormat format )
		{
			switch( format )
			{
				case BarcodeFormat.AZTEC:
					return new AztecWriter();

				case BarcodeFormat.CODABAR:
					return new CodaBarWriter();

				case BarcodeFormat.CODE_39:
					return new Code39Writer();

				case BarcodeFormat.CODE_93:
					return new Code93Writer();

				case BarcodeFormat.CODE_128:
					return new Code128Writer();

				case BarcodeFormat.DATA_MATRIX:
					return new DataMatrixWriter();

				case BarcodeFormat.EAN_8:
					return new EAN8Writer();

				case BarcodeFormat.EAN_13:
					return new EAN13Writer();

				case BarcodeFormat.ITF:
					return new ITFWriter();

				case BarcodeFormat.MAXICODE:
					throw new NotSupportedException();

				case BarcodeFormat.PDF_417:
					return new PDF417Writer();

				case BarcodeFormat.QR_CODE:
					return new QRCodeWriter();

				case BarcodeFormat.RSS_14:
					throw new NotSupportedException();

				case BarcodeFormat.RSS_EXPANDED:
					throw new NotSupportedException();

				case BarcodeFormat.UPC_A:
					return new UPCAWriter();

				case BarcodeFormat.UPC_E:
					return new UPCEWriter();

				case BarcodeFormat.UPC_EAN_EXTENSION:
					throw new NotSupportedException();

				case BarcodeFormat.MSI:
					return new MSIWriter();

				case BarcodeFormat.PLESSEY:
					return new PlesseyWriter();

				case BarcodeFormat.IMB:
					throw new NotSupportedException();

				case BarcodeFormat.All_1D:
					throw new NotSupportedException();

				default:
					throw new ArgumentOutOfRangeException( "format", format, null );
			}
		}

		/// <summary>
		/// Does nothing for null or empty text. The image is drawn at its own pixel size from the
		/// top-left corner of bounds, not stretched to fit. After a Right or Left rotation it can
		/// therefore reach past a wide, short rectangle.
		/// </summary>
		public static void DrawBarcode( BarcodeSymbology symbology, string text, Rectangle bounds, Rotation rotation, Graphics target )
		{
			if( !string.IsNullOrEmpty( text ) )
			{
				var image = Create( symbology, text, bounds.Size, rotation );
				// Skips drawing when rendering yields an image with no area.
				if( image.Width > 0 && image.Height > 0 )
					target.DrawImage( image, bounds.X, bounds.Y, image.Width, image.Height );
			}
		}

		private static BitMatrix Encode( BarcodeFormat format, string text, Size size )
		{
			// Writer and hints come from switches that throw NotSupportedException for the same
			// formats, so a format is either usable by both or by neither.
			var writer = CreateWriter( format );
			var hints = GetEncodingHints( format );
			// Pads short text with leading zeros to at least 8 characters, so "42" is encoded as
			// "00000042". Width and height are passed in the order the writer expects.
			return writer.encode( text.PadLeft( 8, '0' ), format, size.Width, size.Height, hints );
		}

		/// <summary>
		/// Only Aztec gets a hint, ERROR_CORRECTION set to 1. Every other supported format returns
		/// null, so its writer encodes without hints.
		/// </summary>
		private static IDictionary<EncodeHintType, object> GetEncodingHints( BarcodeFormat format )
		{
			switch( format )
			{
				case BarcodeFormat.AZTEC:
					return new Dictionary<EncodeHintType, object> { { EncodeHintType.ERROR_CORRECTION, 1 } };

				case BarcodeFormat.CODABAR:
					return null;

				case BarcodeFormat.CODE_39:
					return null;

				case BarcodeFormat.CODE_93:
					return null;

				case BarcodeFormat.CODE_128:
					return null;

				case BarcodeFormat.DATA_MATRIX:
					return null;

				case BarcodeFormat.EAN_8:
					return null;

				case BarcodeFormat.EAN_13:
					return null;

				case BarcodeFormat.ITF:
					return null;

				case BarcodeFormat.MAXICODE:
					throw new NotSupportedException();

				case BarcodeFormat.PDF_417:
					return null;

				case BarcodeFormat.QR_CODE:
					return null;

				case BarcodeFormat.RSS_14:
					throw new NotSupportedException();

				case BarcodeFormat.RSS_EXPANDED:
					throw new NotSupportedException();

				case BarcodeFormat.UPC_A:
					return null;

				case BarcodeFormat.UPC_E:
					return null;

				case BarcodeFormat.UPC_EAN_EXTENSION:
					throw new NotSupportedException();

				case BarcodeFormat.MSI:
					return null;

				case BarcodeFormat.PLESSEY:
					return null;

				case BarcodeFormat.IMB:
					throw new NotSupportedException();

				case BarcodeFormat.All_1D:
					throw new NotSupportedException();

				default:
					throw new ArgumentOutOfRangeException( "format", format, null );
			}
		}

		/// <summary>
		/// The BarcodeWriter is used only for its Renderer. The bit matrix comes from Encode, which
		/// passes the size straight to the format-specific writer.
		/// </summary>
		private static Image Render( BarcodeFormat format, string text, Size size )
		{
			var writer = new BarcodeWriter
			{
				Format = format,
				Options = new EncodingOptions
				{
					Height = size.Height,
					Width = size.Width
				}
			};
			return writer.Renderer.Render( Encode( format, text, size ), format, null );
		}

		#endregion
	}
}
