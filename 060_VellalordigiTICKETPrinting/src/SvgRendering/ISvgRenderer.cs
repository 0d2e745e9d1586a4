/*
 * Renders a print job asynchronously. Pass the IAsyncResult from BeginRenderPrintJob to
 * EndRenderPrintJob, which returns a Stream and reports failure through its out error.
 */
using System;
using System.IO;
using Vellalor.digiTICKET.Printing.PrintJobs;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	#region using

	#endregion

	#region Class : ISvgRenderer

	public interface ISvgRenderer : IDisposable
	{
		IAsyncResult BeginRenderPrintJob( IPrintJob printJob, AsyncCallback callback, object state );

		Stream EndRenderPrintJob( IAsyncResult ar, out Exception error );
	}

	#endregion
}
