/*
 * Renders a whole SVG page to an ONeil4Te printer stream by building a PrintedPage and writing its
 * sections in turn, instead of using the base class's per-command dispatch. After each section it
 * polls the printer's status and aborts the page with an exception on any error. At the end it
 * waits out the Printing state and fails unless the printer ends idle or unset. The per-command
 * overloads, the command comparer and the font converter throw NotSupportedException, and the
 * Render(ISvgPage) override here never calls them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Text;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;
using Vellalor.digiTICKET.Utilities;
using ONeilFontInfo = Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands.ONeilFontInfo;
using PrintedPage= Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.PrintedPage;
using PrintedSection=Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.PrintedSection;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te
{
	internal class ONeilStreamRenderer : SvgStreamRenderer <ONeilFontInfo>
	{
		internal const string NAME = "ONeil4TeDevice";

		private const string PRINTER_NAME = "ONeil4TePrinter";

		/// <summary>
		/// Each target uses the first printer in the store whose name is in this list, so only
		/// PRINTER_NAME matches.
		/// </summary>
		private readonly IEnumerable<string> _SupportedPrinterNames = new List <string>
		{
			PRINTER_NAME
		};

		protected override SvgFontConverter <ONeilFontInfo> FontConverter
		{
			get { throw new NotSupportedException (); }
		}

		public override IEnumerable<string> SupportedPrinterNames
		{
			get { return _SupportedPrinterNames; }
		}

		protected override IComparer <ISvgCommand> Comparer
		{
			get { throw new NotSupportedException (); }
		}

		public override Encoding Encoding
		{
			get { return Encoding.ASCII; }
		}

		protected override void RenderPageHeader (ISvgPage page, PrinterStream target)
		{
		}

		protected override void Render (SvgImage value, PrinterStream target)
		{
			throw new NotSupportedException ();
		}

		protected override void Render (SvgLine value, PrinterStream target)
		{
			throw new NotSupportedException ();
		}

		protected override void Render (SvgRectangle value, PrinterStream target)
		{
			throw new NotSupportedException ();
		}

		protected override void Render (SvgText value, PrinterStream target)
		{
			throw new NotSupportedException ();
		}

		protected override void Render (SvgText value, ONeilFontInfo fontInfo, PrinterStream target)
		{
			throw new NotSupportedException ();
		}

		protected override void Render (SvgBarcode value, PrinterStream target)
		{
			throw new NotSupportedException ();
		}

		protected override void RenderPageFooter (ISvgPage page, PrinterStream target)
		{
		}

		protected override Stream GetTargetOutput (PrinterStream target)
		{
			return null;
		}

		/// <summary>
		/// These are the layout bounds passed to the print job's CreateSvg: they start at the
		/// origin, are 830 wide and have no height limit.
		/// </summary>
		protected override RectangleF GetTargetBounds (PrinterStream context)
		{
			return new RectangleF (0, 0, 830, float.PositiveInfinity);
		}

		protected override void Render (ISvgPage page, PrinterStream target)
		{
			// Created after the first section is written, so later sections only refresh it; it
			// stays null if the page has no sections, which also skips every check after the loop.
			GeneralStatus printerStatus = null;
			PrintedPage printedPage = GetPrintedPage (page, HasQMark);

			foreach (PrintedSection section in printedPage.GetSections ())
			{
				section.Write (target);

				if (target != null)
				{
					if (printerStatus == null)
					{
						printerStatus = new GeneralStatus ();
						// The first query waits up to five seconds; later sections use Refresh
						// instead.
						printerStatus.Update (target.Printer, TimeSpan.FromSeconds (5));
					}
					else
						printerStatus.Refresh ();

					GeneralStatus.ErrorStatusValue? errorStatus = printerStatus.ErrorStatus;

					// A null ErrorStatus also differs from None, so it aborts the page too.
					if (errorStatus != GeneralStatus.ErrorStatusValue.None)
						throw new Exception ("Connection with the printer was interrupted.");
				}
			}

			if (target != null)
			{
				// Refreshes with a two-second wait for as long as the printer reports Printing.
				while (printerStatus != null && printerStatus.PrinterStatus == GeneralStatus.PrinterStatusValue.Printing)
					printerStatus.Refresh (TimeSpan.FromSeconds (2));

				// A null state, Idle or Unset counts as a finished page; any other state throws.
				if (printerStatus != null
						&& printerStatus.PrinterStatus != null
						&& printerStatus.PrinterStatus != GeneralStatus.PrinterStatusValue.Idle
						&& printerStatus.PrinterStatus != GeneralStatus.PrinterStatusValue.Unset)
					throw new Exception ("Connection with the printer was interrupted.");
			}
		}

		private static PrintedPage GetPrintedPage (ISvgPage svgPage, bool hasQMark)
		{
			PrintedPage printedPage = new PrintedPage (svgPage);
			// The QMark settings are changed only when HasQMark is on; otherwise the PrintedPage
			// keeps its own values.
			if (hasQMark)
			{
				printedPage.QMarkStop = true;
				printedPage.QMarkDotLines = 105;
			}
		    
            return printedPage;
		}
	}
}
