/*
 * Renders SVG pages to ZPL for several RJ-series printer models at 203 dots per inch in both
 * directions. The page width is read from the connected printer and the height is left unbounded.
 * After each page footer it sends a status query and waits for the reply, polling the printer
 * stream until data arrives or a timeout passes, then drains whatever is available.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Rj4030
{
	internal class RjGenericZplRenderer : Zpl.ZplStreamRenderer
	{
		private const float DPI = 203f;

		public RjGenericZplRenderer() 
			: this(_SupportedPrinterNames) {
		}
		
		/// <summary>
		/// The bounds function runs against the output stream: width comes from the printer, and
		/// height is infinite so pages grow with their content.
		/// </summary>
		protected RjGenericZplRenderer(IEnumerable<string> supportedPrinterNames) 
			: base(supportedPrinterNames, new SizeF(DPI, DPI), new RjGenericFontConverter(), 
				x => new RectangleF(0, 0, GetWidth(x), float.PositiveInfinity)) {
		}

		/// <summary>
		/// Sends ^SR, encoded with the renderer's Encoding, and parses the reply. If no reply
		/// arrives within 30 seconds it returns false with a default status.
		/// </summary>
		private bool TryGetPrinterStatus(PrinterStream target, out PrinterStatus result) {
			var byteCommand = Encoding.GetBytes("^SR");
			var byteResponse = WriteAndReadResponse(target, byteCommand, 0, byteCommand.Length, TimeSpan.FromSeconds(30));
			if (byteResponse == null) {
				result = default(PrinterStatus);
				return false;
			}
			return PrinterStatus.TryParse(byteResponse, 0, byteResponse.Length, out result);
		}

		/// <summary>
		/// Requires a PrinterStream, or the cast throws. It reads a public Width property from the
		/// printer's runtime type by reflection and unboxes it as float, so a property of any other
		/// type throws. Without such a property, 830 is used.
		/// </summary>
		private static float GetWidth(Stream target) {
			var wrapperPrinter = ((PrinterStream)target).Printer;
			var printerType = wrapperPrinter.GetType();
			const string PROPERTY_WIDTH = "Width";
			var propertyWidth = printerType.GetProperty(PROPERTY_WIDTH);
			if (propertyWidth != null) {
				return (float)propertyWidth.GetValue(wrapperPrinter);
			}
			else {
				return 830f;
			}
		}

		/// <summary>
		/// Offset must lie inside the command, so an empty command is rejected even when count is
		/// 0.
		/// </summary>
		protected byte[] WriteAndReadResponse(PrinterStream target, byte[] command, int offset, int count, TimeSpan timeout) {
			if (command == null) {
				throw new ArgumentNullException("command");
			}

			if (offset < 0 || offset >= command.Length) {
				throw new ArgumentOutOfRangeException("offset");
			}

			if (count < 0 || offset + count > command.Length) {
				throw new ArgumentOutOfRangeException("count");
			}

			if (timeout.TotalSeconds < 0) {
				throw new ArgumentOutOfRangeException("timeout");
			}

			target.Write(command, offset, count);
			// Waits a fixed 300 ms and then polls every 200 ms. The total wait can reach the
			// timeout plus that first 300 ms and one more poll.
			System.Threading.Thread.Sleep(300);
			var timeoutLimit = DateTime.UtcNow.Add(timeout);
			while (!target.DataAvailable && DateTime.UtcNow < timeoutLimit) {
				System.Threading.Thread.Sleep(200);
			}

			byte[] byteResult = null;
			// Reads 1024-byte chunks only while data is reported available, so bytes that arrive
			// after a gap are left unread. A null result means nothing arrived.
			if (target.DataAvailable) {
				using (var memoryStream = new TemporaryStreamProvider().GetItem()) {
					var bufferResponse = new byte[1024];
					int dataRead;
					while (target.DataAvailable && (dataRead = target.Read(bufferResponse, 0, bufferResponse.Length)) > 0) {
						memoryStream.Write(bufferResponse, 0, dataRead);
					}
					byteResult = memoryStream.ToByteArray();
				}
			}
			return byteResult;
		}

		#region overrides

		/// <summary>
		/// Queries status after the base footer, which can hold up rendering for the whole poll
		/// duration.
		/// </summary>
		protected override void RenderPageFooter(SvgCommands.ISvgPage page, PrinterStream target) {
			base.RenderPageFooter(page, target);
			PrinterStatus printerStatus;
			if (TryGetPrinterStatus(target, out printerStatus)) {
			}
		}

		#endregion
		
		/// <summary>
		/// Static, so it is initialised before the public constructor passes it to the base class.
		/// </summary>
		private static readonly IEnumerable<string> _SupportedPrinterNames = new List<string> { 
			"Rj4030Printer", 
			"Rj4030AiPrinter",
			"Rj3050Printer",
			"Rj4230Printer",
		};


	}


	public class RjGenericZplRendererProvider : Utilities.Extensibility.Providers.ExtendedItemProvider<ISvgRenderer>
	{
		/// <summary>
		/// Always creates a new renderer and reports success.
		/// </summary>
		protected override bool TryCreateItem(out ISvgRenderer result) {
			result = new RjGenericZplRenderer();
			return true;
		}
	}
}

namespace Vellalor.digiTICKET.Printing.SvgRendering.Rj4030
{
	/// <summary>
	/// The RJ printers' ZPL emulation takes the same resident font as the Rw420.
	/// </summary>
	internal class RjGenericFontConverter : Rw420.Rw420FontConverter
	{
	}
}
