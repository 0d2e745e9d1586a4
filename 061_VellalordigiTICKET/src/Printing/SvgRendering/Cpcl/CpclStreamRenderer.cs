/*
 * Abstract renderer that turns SVG page commands into Cpcl command text written to a printer
 * stream. The printable area and the top-of-form offset are stored at the dpi passed to the
 * constructor and are read back in the current GraphicsUnit, so switching that unit changes the
 * numbers written. RenderPageHeader writes the unit, start line, page width, darkness and mark
 * settings in that order. Lines and rectangles with any positive extent become draw commands
 * encoded with the renderer's Encoding.
 */
using System;
using Vellalor.digiTICKET.Printing.SvgCommands;
using System.IO;
using Vellalor.digiTICKET.Printing.SvgRendering.Zpl;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues;
using Vellalor.digiTICKET.Printing.SvgRendering.Cpcl;
using System.Drawing;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Cpcl
{
    internal abstract class CpclStreamRenderer : SvgStreamRenderer<CpclFontInfo>
    {
        private GraphicsValue _TopOfFormOffset;
        private CpclCommands _CpclCommands;

        public CpclResolution Resolution
        {
            // Casts the horizontal dpi to int, so a dpi of 203 gives Dpi203. A dpi that matches no
            // member still casts, to an unnamed value.
            get { return (CpclResolution)((int)this.Dpi.Width); }
        }

        public GraphicsSize PrintableArea { get; private set; }

        public new SizeF Dpi
        {
            get { return this.PrintableArea.Dpi; }
        }

        public new GraphicsUnit GraphicsUnit
        {
            get { return this.PrintableArea.GraphicsUnit; }
            set { this.PrintableArea.GraphicsUnit = value; }
        }

        /// <summary>
        /// The GraphicsValue indexer takes the active unit, so both get and set use whatever
        /// GraphicsUnit is set at that moment.
        /// </summary>
        public float TopOfFormOffset
        {
            get { return this._TopOfFormOffset[this.GraphicsUnit]; }
            set { this._TopOfFormOffset[this.GraphicsUnit] = value; }
        }

        public Zpl.ZplCommands.GraphicFieldFormat GraphicFieldFormat { get; set; }

        protected CpclStreamRenderer(Single dpi)
        {
            this._CpclCommands = new CpclCommands(true);
            this.PrintableArea = new GraphicsSize(0, 0, dpi, GraphicsUnit.Pixel);
            this._TopOfFormOffset = new GraphicsValue(0F, dpi, GraphicsUnit.Pixel);
        }

        private void Write(Stream writer, String value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                Byte[] data = Encoding.GetBytes(value);
                writer.Write(data, 0, data.Length);
            }
        }

        private void Write(Stream writer, Byte[] value)
        {
            if (value != null && value.Length > 0)
            {
                writer.Write(value, 0, value.Length);
            }
        } 

        protected override void RenderPageHeader(ISvgPage page, PrinterStream target)
        {
            this.Write(target, this._CpclCommands.SetUnitOfMeasure(this.GraphicsUnit));

            this.Write(target, this._CpclCommands.CommandStartLine(0, this.Resolution, this.PrintableArea.Height, 1));
            this.Write(target, this._CpclCommands.SetPageWidth(this.PrintableArea.Width));
            this.Write(target, this._CpclCommands.SetDarkness(this.MediaDarknessPercentage));
            this.Write(target, this._CpclCommands.SetHasQMark(this.HasQMark));
            // The offset is written in inches: the unit is switched to Inch only for this call and
            // then restored, so anything read afterwards uses the caller's unit again.
            if (this.HasQMark)
            {
                GraphicsUnit origUnit = this.GraphicsUnit;
                this.GraphicsUnit = GraphicsUnit.Inch;
                this.Write(target, this._CpclCommands.SetTopOfForm(this.TopOfFormOffset));
                this.GraphicsUnit = origUnit;
            }
        }

        protected override void RenderPageFooter(ISvgPage page, PrinterStream target)
        {
        }

        protected override void Render(SvgImage value, PrinterStream target)
        {
            if (value.HasImage)
            {
            }
        }

        protected override void Render(SvgLine value, PrinterStream target)
        {
            // Drawn when either dimension is positive, so a purely horizontal or purely vertical
            // line still prints. The Int32 cast truncates the stroke width, so 2.7 becomes 2.
            if (value.Bounds.Width > 0 || value.Bounds.Height > 0)
            {
                Write(target, this.Encoding.GetBytes(this._CpclCommands.DrawLine(value.Bounds.ToRectangle(), (Int32)value.StrokeWidth)));
            }
        }

        protected override void Render(SvgRectangle value, PrinterStream target)
        {
            // Same test as for lines: a rectangle with zero width but positive height is still
            // sent.
            if (value.Bounds.Width > 0 || value.Bounds.Height > 0)
            {
                Write(target, this.Encoding.GetBytes(this._CpclCommands.DrawRectangle(value.Bounds.ToRectangle(), (Int32)value.StrokeWidth)));
            }
        }

        protected override void Render(SvgText value, CpclFontInfo fontInfo, PrinterStream target)
        {
            CpclFontInfo font = this.FontConverter.GetFont(value);
        }

        protected override void Render(SvgBarcode value, PrinterStream target)
        {
        }
    }
}
