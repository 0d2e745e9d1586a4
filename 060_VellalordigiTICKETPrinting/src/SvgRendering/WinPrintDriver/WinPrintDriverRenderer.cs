/*
 * Prints print jobs through a Windows printer driver using System.Drawing.Printing. RenderPrintJob
 * runs RenderUiThread synchronously on the UI thread, which builds printer settings, optionally
 * shows a print dialog, and calls PrintDocument.Print with a PrintJobContext stored in _Context.
 * PrintDocument then raises QueryPageSettings before each PrintPage. The first QueryPageSettings
 * sets the context's target bounds, which renders the job into a queue of SVG pages, and each
 * PrintPage draws the next queued page. Errors and cancellation are recorded on the context and
 * turned into exceptions once Print returns.
 */
namespace Vellalor.digiTICKET.Printing.SvgRendering.WinPrintDriver
{
   using System;
   using System.Collections.Generic;
   using System.Drawing;
   using System.Drawing.Printing;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using System.Native;
   using System.Threading;

   using PrintJobs;
   using SvgCommands;
   using Utilities;
   using Utilities.Synchronization;
   using Utilities.Threading;

   internal class WinPrintDriverRenderer : SvgGraphicsRenderer
   {
      internal const string NAME = "Image Printer Device";
      /// <summary>
      /// Set only while document.Print runs inside RenderUiThread and reset to null afterwards;
      /// both page event handlers read it.
      /// </summary>
      private PrintJobContext _Context;

      public override IEnumerable<string> SupportedPrinterNames => new[] { NAME };

      public int Copies { get; set; }
      public bool DisplayPrinterSelection { get; set; }
      public bool ForcePaperSize { get; set; }
      private SynchronizationContext SynchronizationContext => UiThread.SynchronizationContext;

      public WinPrintDriverRenderer()
      {
         this.DisplayPrinterSelection = Configuration.Current.Laptop.Ticket.Printing.ShowPrintDialog;
         this.Copies = 1;
      }

      /// <summary>
      /// Besides the base cancellation, flags the running context so the next page event sets
      /// e.Cancel and stops the print.
      /// </summary>
      protected override void Cancel()
      {
         base.Cancel();

         if (this._Context != null)
         {
            this._Context.Cancel();
         }
      }

      /// <summary>
      /// Drawing goes through PrintDocument events instead of these Graphics target hooks, so the
      /// base hooks are not supported here.
      /// </summary>
      protected override Graphics CreateTarget(ISvgPage page)
      {
         throw new NotSupportedException();
      }

      protected override Graphics CreateTarget(PrintJob printJob)
      {
         throw new NotSupportedException();
      }

      protected override void DestroyTarget(Graphics target)
      {
         throw new NotSupportedException();
      }

      protected override RectangleF GetTargetBounds(Graphics context)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// Returns null, so RenderPrintJob hands back no output stream for a driver print.
      /// </summary>
      protected override Stream GetTargetOutput(Graphics target)
      {
         return null;
      }

      private void OnPrintPage(object sender, PrintPageEventArgs e)
      {
         // Once the context is canceling, every later page event cancels the print instead of
         // drawing.
         if (this._Context.IsCanceling)
         {
            e.Cancel = true;
         }
         else
         {
            try
            {
               // Set page configuration
               e.Graphics.PageUnit = GraphicsUnit.Pixel;
               // Render page
               if (this._Context.IsFirstPage)
               {
                  // The job header is drawn before the first page is dequeued, so Pages still
                  // holds every page at that point.
                  this.RenderJobHeader(this._Context.Pages, e.Graphics);
               }
               // Dequeuing clears IsFirstPage, so later events skip the header and the bounds
               // setup.
               this.RenderPage(this._Context.GetNextPage(), e.Graphics);
               // Check for remaining pages
               e.HasMorePages = this._Context.HasMorePages;
               if (!e.HasMorePages)
               {
                  // The footer follows the last page and is passed an empty list.
                  this.RenderJobFooter(Enumerable.Empty<ISvgPage>(), e.Graphics);
               }
               Log.Add(String.Format(CultureInfo.InvariantCulture, "OnPrintPage HasMorePages {0}", e.HasMorePages), LogMessageType.Debug);
            }
            catch (Exception ex)
            {
               // The exception is stored instead of thrown. Setting Error also cancels the
               // context, and RenderPrintJob rethrows the error after Print returns.
               e.Cancel = true;
               this._Context.Error = ex;
            }
         }
      }

      private void OnQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
      {
         if (this._Context.IsCanceling)
         {
            e.Cancel = true;
         }
         else
         {
            try
            {
               // Bounds are taken once, before the first page is dequeued. Setting them renders
               // the pages, and the setter throws on a second assignment.
               if (this._Context.IsFirstPage)
               {
                  this._Context.TargetBounds = Win32.GetPageSettingsOutputBounds(
                     e.PageSettings,
                     GraphicsUnit.Pixel);
               }
               // set page size
               if (this.ForcePaperSize)
               {
                  SizeF size = this._Context.TargetBounds.Size;
                  // With ForcePaperSize, the paper is sized to the pixel target bounds, truncated
                  // to whole numbers: 300.7 by 800.2 gives 300 by 800.
                  PaperSize paperSize = new PaperSize("Continuous", (int)size.Width, (int)size.Height);
                  Win32.ForcePaperSize(e.PageSettings, paperSize);
               }
            }
            catch (Exception ex)
            {
               e.Cancel = true;
               this._Context.Error = ex;
            }
         }
      }

      protected override void Render(SvgBarcode value, Graphics target)
      {
         BarcodeHelper.DrawBarcode(value.Symbology, value.Value, Rectangle.Round(value.Bounds), value.Rotate, target);
      }

      private void RenderPage(ISvgPage page, Graphics graphics)
      {
         this.RenderPageHeader(page, graphics);
         this.Render(page, graphics);
         this.RenderPageFooter(page, graphics);
      }

      protected override Stream RenderPrintJob(PrintJob printJob)
      {
         if (printJob == null) { throw new ArgumentNullException("printJob"); }
         // _Context is non-null only while a job is inside Print, which is the case this guard
         // detects.
         if (this._Context != null) { throw new InvalidOperationException("Already rendering"); }
         PrintJobContext context = new PrintJobContext(printJob);

         // Must use UI thread as PrintDocument.Print requires single thread apartment
         this.SynchronizationContext.InvokeSync(new Action<PrintJobContext>(this.RenderUiThread), context);

         // Check printing results or results error
         if (context.Error != null) { throw context.Error; }
         // A dismissed dialog or a Cancel during printing ends here as PrintCanceledException; a
         // recorded error takes precedence.
         if (context.IsCanceling) { throw new PrintCanceledException(); }
         return context.TargetOutput;
      }

      private void RenderUiThread(PrintJobContext context)
      {
         Stream targetOutput;
         try
         {
            // Set up printer environment
            PrinterSettings settings = CreatePrinterSettings(1, context.PageCount, this.Copies);
            PrintDocument printDocument;
            // Returns false when the dialog is shown and not confirmed with OK; that case cancels
            // the context instead of printing.
            if (TryGetPrintDocument(this.DisplayPrinterSelection, settings, out printDocument))
            {
               using (PrintDocument document = printDocument)
               {
                  try
                  {
                     document.QueryPageSettings += this.OnQueryPageSettings;
                     document.PrintPage += this.OnPrintPage;
                     // The context is published just before Print so the handlers attached above
                     // can read it. It is cleared in finally, so a failed print leaves no stale
                     // context.
                     this._Context = context;
                     document.Print();
                  }
                  finally
                  {
                     this._Context = null;
                     document.QueryPageSettings -= this.OnQueryPageSettings;
                     document.PrintPage -= this.OnPrintPage;
                  }
               }
            }
            else
            {
               context.Cancel();
            }
         }
         catch (Exception ex)
         {
            context.Error = ex;
         }
         finally
         {
            // Runs even after a failure, so the context always carries the output value, which is
            // null here.
            targetOutput = this.GetTargetOutput(null);
            context.TargetOutput = targetOutput;
         }
      }

      /// <summary>
      /// Builds settings for one contiguous page range, uncollated and one-sided: start 1 with 3
      /// pages gives FromPage 1 and ToPage 3. Any argument below 1 is rejected.
      /// </summary>
      private static PrinterSettings CreatePrinterSettings(int startPageNumber, int pageCount, int copies)
      {
         if (startPageNumber < 1) { throw new ArgumentOutOfRangeException("startPageNumber"); }
         if (pageCount < 1) { throw new ArgumentOutOfRangeException("pageCount"); }
         if (copies < 1) { throw new ArgumentOutOfRangeException("copies"); }

         return new PrinterSettings
         {
            Collate = false,
            Copies = (short)copies,
            Duplex = Duplex.Simplex,
            FromPage = startPageNumber,
            MinimumPage = startPageNumber,
            ToPage = startPageNumber + pageCount - 1,
            MaximumPage = startPageNumber + pageCount - 1
         };
      }

      private static bool TryGetPrintDocument(bool showPrinterDialog, PrinterSettings printerSettings, out PrintDocument result)
      {
         // When the dialog is used, it works on this same document and settings object before
         // printing.
         result = new PrintDocument { DocumentName = "digiTICKET Document", PrinterSettings = printerSettings };
         if (showPrinterDialog)
         {
            System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog
            {
               AllowCurrentPage = false,
               AllowSelection = false,
               AllowPrintToFile = false,
               ShowHelp = false,
               ShowNetwork = false,
               AllowSomePages = false,
               PrintToFile = false,
               UseEXDialog = true,
               Document = result,
               PrinterSettings = result.PrinterSettings
            };
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
               result = null;
            }
         }
         return result != null;
      }


      /// <summary>
      /// Per-job state shared by RenderPrintJob and the page event handlers: the job, the queue of
      /// rendered pages, the target bounds, the first-page and cancel flags, the last error set,
      /// and the output.
      /// </summary>
      private class PrintJobContext
      {
         private Exception _Error;
         private PrintJob _PrintJob;
         private Queue<ISvgPage> _RemainingPages;
         private RectangleF _TargetBounds = RectangleF.Empty;
         public Exception Error
         {
            get { return this._Error; }
            set
            {
               // Null is rejected, and assigning a different exception also cancels, so any
               // recorded error ends printing.
               if (value == null) { throw new ArgumentNullException("value"); }
               if (this._Error != value)
               {
                  this._Error = value;
                  this.Cancel();
               }
            }
         }

         public bool HasMorePages
         {
            // Stays false until TargetBounds has been set and the queue created.
            get { return this._RemainingPages != null && this._RemainingPages.Count > 0; }
         }

         public bool IsCanceling
         {
            get; private set;
         }

         public bool IsFirstPage
         {
            get; private set;
         }

         public int PageCount
         {
            get; private set;
         }

         public IEnumerable<ISvgPage> Pages
         {
            get
            {
               return this._RemainingPages;
            }
         }

         public RectangleF TargetBounds
         {
            get { return this._TargetBounds; }
            set
            {
               // Bounds may be set only once; Empty marks them as not yet set.
               if (this._TargetBounds != RectangleF.Empty) { throw new InvalidOperationException("target bounds already set"); }

               if (this._TargetBounds != value)
               {
                  this._TargetBounds = value;
                  // Setting the bounds renders the whole job to SVG pages for that rectangle and
                  // queues them in order.
                  this._RemainingPages = new Queue<ISvgPage>(this._PrintJob.CreateSvg(value));
               }
            }
         }

         public Stream TargetOutput { get; set; }

         public PrintJobContext(PrintJob printJob)
         {
            this._PrintJob = printJob;
            this.IsFirstPage = true;
            // The page count is read up front because CreatePrinterSettings needs it before any
            // page is rendered.
            this.PageCount = this._PrintJob.GetPageCount();
         }

         public void Cancel()
         {
            if (!this.IsCanceling)
            {
               this.IsCanceling = true;
            }
         }

         public ISvgPage GetNextPage()
         {
            this.IsFirstPage = false;
            // Relies on the queue created when OnQueryPageSettings set TargetBounds before the
            // first PrintPage.
            return this._RemainingPages.Dequeue();
         }
      }
   }
}
