/*
 * Base for renderers that turn a print job into a Stream. Subclasses supply the rendering, a
 * command comparer, multi-page support, target bounds and printer names. Callers pair
 * BeginRenderPrintJob with EndRenderPrintJob to run that rendering through AsyncResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal abstract class SvgRenderer : Disposable, ISvgRenderer
	{
		#region Protected Properties

		protected abstract IComparer<ISvgCommand> Comparer
		{
			get;
		}

		protected abstract bool TargetSupportsMultiplePages
		{
			get;
		}

		#endregion

		#region Public Properties

		public abstract IEnumerable<string> SupportedPrinterNames
		{
			get;
		}

		#endregion

		#region Protected Methods

		protected abstract Stream RenderPrintJob([NotNull] PrintJob printJob);

		protected abstract RectangleF GetTargetBounds(object context);

		#endregion

		#region Public Methods

		public IAsyncResult BeginRenderPrintJob(IPrintJob printJob, AsyncCallback callback, object state)
		{
			// The cast selects RenderPrintJob as a Func taking PrintJob, and the job goes in as
			// that delegate's single argument in the object array.
			return AsyncResult.Begin(
				callback,
				state,
				(Func<PrintJob, Stream>)RenderPrintJob,
				new object[] { printJob });
		}

		public Stream EndRenderPrintJob(IAsyncResult ar, out Exception error)
		{
			// Returns the rendered Stream, and hands out any exception through error.
			return AsyncResult.End<Stream>(ar, out error);
		}

		#endregion
	}
}
