/*
 * Base class for renderers whose target is a PrinterStream opened on a printer chosen by name.
 * Each page gets its own stream because targets do not support multiple pages. The QMark flag is
 * read from configuration at construction and can be changed later through HasQMark.
 */
using System;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;
using Configuration=Vellalor.digiTICKET.Configuration.Configuration;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal abstract class SvgStreamRenderer : SvgRenderer <PrinterStream>
	{
		private float _MediaDarknessPercentage;
		private bool _HasQMark;


        protected SvgStreamRenderer()
		{
			HasQMark = Configuration.Current.ClientShared.Printer.QMarkSupported;
		}

		public abstract Encoding Encoding { get; }

		public bool HasQMark
		{
			get { return _HasQMark; }
			set { _HasQMark = value; }
		}

		public float MediaDarknessPercentage
		{
			get { return _MediaDarknessPercentage; }
			set
			{
				// An unchanged value returns before the range check; any new value must lie
				// between 0 and 1 inclusive.
				if (_MediaDarknessPercentage == value)
					return;

				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException ("value");

				_MediaDarknessPercentage = value;
			}
		}

		protected override bool TargetSupportsMultiplePages
		{
			get { return false; }
		}

		protected sealed override PrinterStream CreateTarget (ISvgPage page)
		{
			return CreateTarget ();
		}

		protected sealed override PrinterStream CreateTarget (Printing.PrintJobs.PrintJob printJob)
		{
			return CreateTarget ();
		}

		private PrinterStream CreateTarget ()
		{
			// First throws InvalidOperationException when no stored printer has a supported name.
			var printer = PrinterStore.Default.First (x => SupportedPrinterNames.Contains (x.Name));

			return new PrinterStream (printer);
		}

		protected override void DestroyTarget (PrinterStream target)
		{
			// Called by the base class after each page's output is taken and again when the job
			// ends.
			target.Dispose ();
		}

		protected byte[] GetBytes (string value)
		{
			return Encoding.GetBytes (value);
		}
	}
}
