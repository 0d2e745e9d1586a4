/*
 * Drives one print job against a target of type TTarget. It creates a target, has the job lay
 * itself out as SVG pages within the target's bounds, renders those pages, and always destroys the
 * last target it holds. Each page is rendered as header, then commands in Comparer order, then
 * footer, and the job header and footer wrap all the pages. Targets that cannot hold several pages
 * are replaced after every page but the last, and each target's output is gathered into one
 * StreamCollection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal abstract class SvgRenderer<TTarget> :
		SvgRenderer
	{
		/// <summary>
		/// Set only by Cancel.
		/// </summary>
		private bool _IsCanceling;

		protected bool IsCanceling
		{
			get { return _IsCanceling; }
			private set { _IsCanceling = value; }
		}

		protected abstract TTarget CreateTarget ([NotNull] PrintJob printJob);

		protected abstract TTarget CreateTarget ([NotNull] ISvgPage page);

		protected abstract void DestroyTarget ([NotNull] TTarget target);

		protected virtual void Cancel ()
		{
			IsCanceling = true;
		}

		/// <summary>
		/// Casts the untyped context; a context of any other type throws InvalidCastException.
		/// </summary>
		protected sealed override RectangleF GetTargetBounds (object context)
		{
			return GetTargetBounds ((TTarget) context);
		}

		protected abstract RectangleF GetTargetBounds (TTarget context);

		protected abstract Stream GetTargetOutput (TTarget target);

		protected abstract void Render ([NotNull] SvgImage value, [NotNull] TTarget target);

		protected abstract void Render ([NotNull] SvgLine value, [NotNull] TTarget target);

		protected abstract void Render ([NotNull] SvgRectangle value, [NotNull] TTarget target);

		protected abstract void Render ([NotNull] SvgText value, [NotNull] TTarget target);

		protected abstract void Render ([NotNull] SvgBarcode value, [NotNull] TTarget target);

		protected virtual void Render ([NotNull] ISvgPage page, [NotNull] TTarget target)
		{
			// Commands are dispatched by concrete type, and those with nothing to draw are
			// skipped: an image without data, a line of length zero or less, a rectangle whose
			// width and height are both zero or less, and text or barcodes with a null or empty
			// value.
			foreach (var command in page.OrderBy (Comparer))
			{
				var image = command as SvgImage;

				if (image != null)
				{
					if (image.HasImage)
						Render (image, target);
					continue;
				}

				var line = command as SvgLine;

				if (line != null)
				{
					if (line.Length > 0F)
						Render (line, target);
					continue;
				}

				var rectangle = command as SvgRectangle;

				if (rectangle != null)
				{
					var size = rectangle.Size;
					if (size.Width > 0F || size.Height > 0F)
						Render (rectangle, target);
					continue;
				}

				var text = command as SvgText;

				if (text != null)
				{
					if (!string.IsNullOrEmpty (text.Value))
                    {
                        // This changes the command's own Value, so the 'Â'-to-space replacement
                        // stays on the SVG text after rendering.
                        text.Value = text.Value.Replace('Â', ' ');
						Render (text, target);
                    }
					continue;
				}

				var barcode = command as SvgBarcode;

				if (barcode != null)
				{
					if (!string.IsNullOrEmpty (barcode.Value))
						Render (barcode, target);
					continue;
				}

				// A command of any other type stops the page with an exception.
				throw new InvalidOperationException ();
			}
		}

		protected abstract void RenderPageFooter ([NotNull] ISvgPage page, [NotNull] TTarget target);
		protected abstract void RenderPageHeader ([NotNull] ISvgPage page, [NotNull] TTarget target);

		protected virtual void RenderJobFooter ([NotNull] IEnumerable<ISvgPage> pages, [NotNull] TTarget target)
		{
		}

		protected virtual void RenderJobHeader ([NotNull] IEnumerable<ISvgPage> pages, [NotNull] TTarget target)
		{
		}

		private void RenderPage ([NotNull] ISvgPage page, [NotNull] TTarget target)
		{
			RenderPageHeader (page, target);
			Render (page, target);
			RenderPageFooter (page, target);
		}

		/// <summary>
		/// target is passed by ref so that the finally block in RenderPrintJob destroys the last
		/// target created here, not the first one, which is already destroyed.
		/// </summary>
		protected virtual Stream RenderPages ([NotNull] ISvgPage[] pages, [NotNull] ref TTarget target)
		{
			var streams = new List<Stream> ();

			if (pages.Length == 0)
				throw new InvalidOperationException ("Print job does not contain any pages");

			RenderJobHeader (pages, target);

			if (TargetSupportsMultiplePages)
			{
				foreach (var svgPage in pages)
					RenderPage (svgPage, target);
			}
			else
			{
				// With three pages, pages 0 and 1 are each rendered, their output taken and their
				// target destroyed, and new targets are made for pages 1 and 2. Page 2 is rendered
				// after the loop, giving three streams. The job header therefore goes to the first
				// target and the job footer to the last.
				for (var i = 0 ; i < pages.Length - 1 ; i++)
				{
					RenderPage (pages [i], target);

					// The output is read before DestroyTarget, while the target is still alive.
					streams.Add (GetTargetOutput (target));
					DestroyTarget (target);

					target = CreateTarget (pages [i + 1]);
				}

				RenderPage (pages [pages.Length - 1], target);
			}

			RenderJobFooter (pages, target);
			streams.Add (GetTargetOutput (target));

			return new StreamCollection (streams);
		}

		protected override Stream RenderPrintJob (PrintJob printJob)
		{
			if (printJob == null)
				throw new ArgumentNullException ("printJob");

			Stream output;
			TTarget target = default (TTarget);

			try
			{
				target = CreateTarget (printJob);
				var bounds = GetTargetBounds (target);

				ISvgPage[] pages = printJob.CreateSvg (bounds).ToArray ();

				output = RenderPages (pages, ref target);
			}
			finally
			{
				// If CreateTarget threw or returned the default value, there is nothing to
				// destroy.
				if (!Equals (target, default (TTarget)))
					DestroyTarget (target);
			}

			return output;
		}
	}
}
