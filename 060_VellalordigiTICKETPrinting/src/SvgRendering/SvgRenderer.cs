/*
 * Base renderers that draw a print job's SVG pages onto a device-specific target and return the
 * output as a stream. The non-generic class exposes the begin/end pair and runs RenderPrintJob
 * through AsyncResult. The generic class fixes the rendering sequence: it creates a target from
 * the job, reads its bounds, and has the job produce pages sized to those bounds. It then draws
 * the job header, each page (page header, sorted commands, page footer) and the job footer, and
 * collects the output. Targets that hold one page at a time get a fresh target per page, and every
 * target's output becomes one stream in a StreamCollection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    internal abstract class SvgRenderer : Disposable, ISvgRenderer
    {
        #region ISvgRenderer Members

        public IAsyncResult BeginRenderPrintJob(IPrintJob printJob, AsyncCallback callback, object state)
        {
            // The render method and the job, as its single argument, are handed to
            // AsyncResult.Begin. RenderPrintJob accepts a PrintJob, so the IPrintJob passed here
            // is expected to be one.
            return AsyncResult.Begin(callback, state, new Func<PrintJob, Stream>(RenderPrintJob), new object[] { printJob });
        }

        public Stream EndRenderPrintJob(IAsyncResult ar, out Exception error)
        {
            // Gives back the stream from RenderPrintJob. A failure raised during rendering is
            // returned through error.
            return AsyncResult.End<Stream>(ar, out error);
        }

        #endregion

        /// <summary>
        /// Orders each page's commands before Render draws them.
        /// </summary>
        protected abstract IComparer<ISvgCommand> Comparer { get; }

        /// <summary>
        /// When false, RenderPages destroys the target after each page and creates a new one for
        /// the next page.
        /// </summary>
        protected abstract bool TargetSupportsMultiplePages { get; }

        [NotNull]
        protected abstract Stream RenderPrintJob([NotNull] PrintJob printJob);

        /// <summary>
        /// Untyped bounds hook. The generic subclass seals it and casts the context to its target
        /// type.
        /// </summary>
        protected abstract RectangleF GetTargetBounds(object context);
    }

    internal abstract class SvgRenderer<TTarget> : SvgRenderer
    {
        #region Private fields

        /// <summary>
        /// Set only through Cancel, and nothing in these classes resets it to false.
        /// </summary>
        private bool isCanceling;

        #endregion

        protected bool IsCanceling
        {
            get { return isCanceling; }
            private set { isCanceling = value; }
        }

        protected virtual void Cancel()
        {
            IsCanceling = true;
        }

        protected sealed override RectangleF GetTargetBounds(object context)
        {
            // The cast throws InvalidCastException when context is not a TTarget.
            return GetTargetBounds((TTarget)context);
        }

        protected virtual void Render([NotNull] ISvgPage page, [NotNull] TTarget target)
        {
            // Commands are drawn in the order Comparer gives and are dispatched by their concrete
            // type. Commands that would draw nothing are skipped.
            foreach (ISvgCommand command in page.OrderBy(Comparer))
            {
                SvgImage svgImage;
                SvgLine svgLine;
                SvgRectangle svgRectangle;
                SvgText svgText;
                SvgBarcode svgBarcode;

                if ((svgImage = command as SvgImage) != null)
                {
                    if (svgImage.HasImage)
                    {
                        Render(svgImage, target);
                    }
                }
                else if ((svgLine = command as SvgLine) != null)
                {
                    if (svgLine.Length > 0)
                    {
                        Render(svgLine, target);
                    }
                }
                else if ((svgRectangle = command as SvgRectangle) != null)
                {
                    SizeF size = svgRectangle.Size;
                    // Either side being positive is enough. A 0 by 5 rectangle is still drawn.
                    if (size.Width > 0 || size.Height > 0)
                    {
                        Render(svgRectangle, target);
                    }
                }
                else if ((svgText = command as SvgText) != null)
                {
                    if (!string.IsNullOrEmpty(svgText.Value))
                    {
						// Every 'Â' character is replaced with a space before drawing. This
						// assigns to the command itself, so the page keeps the changed text
						// afterwards.
						svgText.Value = svgText.Value.Replace('Â', ' ');
                        Render(svgText, target);
                    }
                }
                else if ((svgBarcode = command as SvgBarcode) != null)
                {
                    if (!string.IsNullOrEmpty(svgBarcode.Value))
                    {
                        Render(svgBarcode, target);
                    }
                }
                else
                {
                    // Any other command type stops rendering. A new command type needs its own
                    // branch here and its own Render overload.
                    throw new InvalidOperationException();
                }
            }
        }

        protected abstract void Render([NotNull] SvgImage value, [NotNull] TTarget target);

        protected abstract void Render([NotNull] SvgLine value, [NotNull] TTarget target);

        protected abstract void Render([NotNull] SvgRectangle value, [NotNull] TTarget target);

        protected abstract void Render([NotNull] SvgText value, [NotNull] TTarget target);

        protected abstract void Render([NotNull] SvgBarcode value, [NotNull] TTarget target);

        /// <summary>
        /// Optional hook that does nothing by default. It runs once per job, on the last target.
        /// </summary>
        protected virtual void RenderJobFooter([NotNull] IEnumerable<ISvgPage> pages, [NotNull] TTarget target)
        {
        }

        /// <summary>
        /// Optional hook that does nothing by default. It runs once per job, on the first target
        /// only.
        /// </summary>
        protected virtual void RenderJobHeader([NotNull] IEnumerable<ISvgPage> pages, [NotNull] TTarget target)
        {
        }

        protected abstract void RenderPageFooter([NotNull] ISvgPage page, [NotNull] TTarget target);

        protected abstract void RenderPageHeader([NotNull] ISvgPage page, [NotNull] TTarget target);

        /// <summary>
        /// Every page is drawn in the same order: page header, the sorted commands, then the page
        /// footer.
        /// </summary>
        private void RenderPage([NotNull] ISvgPage page, [NotNull] TTarget target)
        {
            RenderPageHeader(page, target);

            Render(page, target);

            RenderPageFooter(page, target);
        }

        /// <summary>
        /// target is passed by ref because single-page targets get replaced. The caller then holds
        /// the last live target and destroys it, rather than destroying the first target a second
        /// time.
        /// </summary>
        protected virtual Stream RenderPages([NotNull] ISvgPage[] pages, [NotNull] ref TTarget target)
        {
            var streamCollection = new List<Stream>();

            // An empty page array is rejected before any header is drawn.
            if (pages.Length == 0)
            {
                throw new InvalidOperationException("Print job does not contain any pages");
            }

            RenderJobHeader(pages, target);

            if (TargetSupportsMultiplePages)
            {
                foreach (ISvgPage page in pages)
                {
                    RenderPage(page, target);
                }
            }
            else
            {
                // Example with three pages on a single-page target: page 0 is drawn, its output
                // saved and the target destroyed, and a new target is built from page 1. Page 1
                // goes the same way, with the next target built from page 2. The loop then stops,
                // and page 2 is drawn below on that last target.
                for (int index = 0; index < pages.Length - 1; index++)
                {
                    RenderPage(pages[index], target);
                    streamCollection.Add(GetTargetOutput(target));

                    DestroyTarget(target);
                    target = CreateTarget(pages[index + 1]);
                }

                RenderPage(pages[pages.Length - 1], target);
            }

            RenderJobFooter(pages, target);
            // Output is collected in both modes. A multi-page target yields one stream, and a
            // single-page target yields one stream per page.
            streamCollection.Add(GetTargetOutput(target));

            return new StreamCollection(streamCollection);
        }

        [NotNull]
        protected override Stream RenderPrintJob([NotNull] PrintJob printJob)
        {
            if (printJob == null)
            {
                throw new ArgumentNullException("printJob");
            }

            Stream results;
            // The target stays default until CreateTarget succeeds, so the finally block only
            // destroys a target that was actually created.
            TTarget target = default(TTarget);

            try
            {
                target = CreateTarget(printJob);

                // The bounds of the first target decide the page layout. Targets built later for
                // single-page output reuse these same pages.
                RectangleF bounds = GetTargetBounds(target);

                ISvgPage[] pages = printJob.CreateSvg(bounds).ToArray();

                // After this call, target refers to the last target RenderPages created. The
                // finally block destroys that one.
                results = RenderPages(pages, ref target);
            }
            finally
            {
                if (!Equals(target, default(TTarget)))
                {
                    DestroyTarget(target);
                }
            }

            return results;
        }

        [NotNull]
        protected abstract TTarget CreateTarget([NotNull] PrintJob printJob);

        [NotNull]
        protected abstract TTarget CreateTarget([NotNull] ISvgPage page);

        protected abstract void DestroyTarget([NotNull] TTarget target);

        protected abstract RectangleF GetTargetBounds(TTarget context);

        [NotNull]
        protected abstract Stream GetTargetOutput(TTarget target);
    }
}
