/*
 * Asynchronous renderer contract in Begin/End style: EndRenderPrintJob takes the IAsyncResult from
 * BeginRenderPrintJob, returns a Stream and passes any error out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Printing.PrintJobs;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    public interface ISvgRenderer : IDisposable
    {
        IEnumerable<String> SupportedPrinterNames { get; }

        IAsyncResult BeginRenderPrintJob(IPrintJob printJob, AsyncCallback callback, Object state);
        
        Stream EndRenderPrintJob(IAsyncResult ar, out Exception error);
    }
}
