using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Zpl {
    /// <summary>
    /// Renders one page as a ZPL stream. Images are stored on the printer before the label format
    /// starts, and they are deleted after it ends.
    /// </summary>
    internal class ZplStreamRenderer : SvgStreamRenderer<ZplFontInfo> {
        private IEnumerable<string> _SupportedPrinterNames;
        private Dictionary<SvgImage, string> _StoredImages;
        /// <summary>
        /// Hash of the last font sent as the default. It is reset to 0 at the start of each page,
        /// so a font whose hash happens to be 0 is not sent first.
        /// </summary>
        private int _LastFontHashCode;

        private readonly SvgFontConverter<ZplFontInfo> _FontConverter;
        private readonly Func<Stream, RectangleF> _GetTargetBoundsDelegate;

        /// <summary>
        /// Gets the font converter to use when converting Canvas Value fonts to Comand Fonts.
        /// </summary>
        /// <value>
        /// The font converter.
        /// </value>
        protected override SvgFontConverter<ZplFontInfo> FontConverter
        {
            get { return _FontConverter; }
        }

        /// <summary>
        /// Gets the list of supported printer names from the Printer Catalog.
        /// </summary>
        /// <value>
        /// The supported printer names.
        /// </value>
        public override IEnumerable<string> SupportedPrinterNames
        {
            get { return _SupportedPrinterNames; }
        }

        /// <summary>
        /// Gets or sets the calibrate media sensor.
        /// </summary>
        /// <value>
        /// The calibrate media sensor.
        /// </value>
        public bool CalibrateMediaSensor { get; set; }

        /// <summary>
        /// Gets or sets the type of the close print head media feed.
        /// </summary>
        /// <value>
        /// The type of the close print head media feed.
        /// </value>
        public ZplCommands.MediaFeedType ClosePrintHeadMediaFeedType { get; set; }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        public ZplCommands.PrintOrientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is print mirror image.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is print mirror image; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrintMirrorImage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is label reverse print.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is label reverse print; otherwise, <c>false</c>.
        /// </value>
        public bool IsLabelReversePrint { get; set; }

        /// <summary>
        /// Gets or sets the international font.
        /// </summary>
        /// <value>
        /// The international font.
        /// </value>
        public ZplCommands.InternationalFont InternationalFont { get; set; }

        /// <summary>
        /// Gets or sets the field orientation.
        /// </summary>
        /// <value>
        /// The field orientation.
        /// </value>
        public Rotation FieldOrientation { get; set; }

        /// <summary>
        /// Gets or sets the type of the power up media feed.
        /// </summary>
        /// <value>
        /// The type of the power up media feed.
        /// </value>
        public ZplCommands.MediaFeedType PowerUpMediaFeedType { get; set; }

        /// <summary>
        /// Gets or sets the size of the media paper.
        /// </summary>
        /// <value>
        /// The size of the media paper.
        /// </value>
        public GraphicsSize PrintableArea { get; private set; }

        /// <summary>
        /// Gets or sets the storage area.
        /// </summary>
        /// <value>
        /// The storage area.
        /// </value>
        public char StorageArea { get; set; }

        /// <summary>
        /// Gets the dpi.
        /// </summary>
        /// <value>
        /// The dpi.
        /// </value>
        public SizeF Dpi
        {
            get { return PrintableArea.Dpi; }
        }

        /// <summary>
        /// Gets or sets the graphics unit.
        /// </summary>
        /// <value>
        /// The graphics unit.
        /// </value>
        public GraphicsUnit GraphicsUnit {
            get { return PrintableArea.GraphicsUnit; }
            set { PrintableArea.GraphicsUnit = value; }
        }

        /// <summary>
        /// Gets or sets the type of the graphic field format.
        /// </summary>
        /// <value>
        /// The type of the graphic field format.
        /// </value>
        public ZplCommands.GraphicFieldFormat GraphicFieldFormat { get; set; }

        /// <summary>
        /// Gets the comparer to use when grouping and ordering of the ISvgCommands.
        /// </summary>
        /// <value>
        /// The comparer.
        /// </value>
        protected override IComparer<ISvgCommand> Comparer {
            get { return GroupByFontCommandComparer.Default; }
        }

        /// <summary>
        /// Gets the encoding used on the stream.
        /// </summary>
        /// <value>
        /// The encoding.
        /// </value>
        public override Encoding Encoding {
            get { return Encoding.ASCII; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZplStreamRenderer"/> class.
        /// </summary>
        /// <param name="supportedPrinterNames">The supported printer names.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="fontConverter">The font converter.</param>
        /// <param name="getTargetBoundsDelegate">The get target bounds delegate.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     When <paramref name="supportedPrinterNames"/> is null.
        ///     - or - 
        ///     When <paramref name="fontConverter"/> is null.
        ///     - or - 
        ///     When <paramref name="getTargetBoundsDelegate"/> is null.
        /// </exception>
        public ZplStreamRenderer(IEnumerable<string> supportedPrinterNames, SizeF dpi, SvgFontConverter<ZplFontInfo> fontConverter, Func<Stream, RectangleF> getTargetBoundsDelegate) {
            if(supportedPrinterNames == null) {
                throw new ArgumentNullException("supportedPrinterNames");
            }
            if(fontConverter == null) {
                throw new ArgumentNullException("fontConverter");
            }
            if(getTargetBoundsDelegate == null) {
                throw new ArgumentNullException("getTargetBoundsDelegate");
            }

            _SupportedPrinterNames = supportedPrinterNames;
            _FontConverter = fontConverter;
            _GetTargetBoundsDelegate = getTargetBoundsDelegate;

            // A darkness setting of 1 is passed on as a percentage value to the darkness command.
            MediaDarknessPercentage = 1f;
            StorageArea = 'R';
            GraphicFieldFormat = ZplCommands.GraphicFieldFormat.CompressedAscii;
            // The printable area begins empty; its value is set from each page's size in
            // RenderPageHeader.
            PrintableArea = new GraphicsSize(0f, 0f, dpi.Width, dpi.Height, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Gets the rectangle that represents the target bounds expected of the rendering.
        /// This will typically be the size of the media being rendered to.
        /// </summary>
        /// <param name="context">The renderer target to measure.</param>
        /// <returns></returns>
        protected override RectangleF GetTargetBounds(PrinterStream context) {
            return _GetTargetBoundsDelegate(context);
        }

        /// <summary>
        /// Gets the name of the image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        private string GetImageName(SvgImage image) {
            return _StoredImages[image];
        }

        /// <summary>
        /// Renders the page header.
        /// </summary>
        /// <param name="page">The page to render.</param>
        /// <param name="target">The renderer target to render to.</param>
        protected override void RenderPageHeader(ISvgPage page, PrinterStream target) {
            // The page size has to be set before WriteDefaultSettings, because the print width and
            // label length are taken from it.
            PrintableArea.Value = page.Size;

            // Images and font assignments are written as standalone formats before the page's
            // "^XA" opens. The name map is kept for Render and RenderPageFooter.
            _StoredImages = WriteStoreImages(StorageArea, GraphicFieldFormat, page, target);
            _LastFontHashCode = 0;
            WriteCustomFonts(FontConverter.GetUsedFonts(page), target);
            WriteDefaultSettings(target);
        }

        /// <summary>
        /// Writes Default Zpl Settings.
        /// </summary>
        /// <param name="target">The target.</param>
        private void WriteDefaultSettings(PrinterStream target) {
            // Entries that are null, such as "~JC" when calibration is off, are skipped by
            // WriteRows.
            WriteRows(new[] {
                "^XA",
                CalibrateMediaSensor ? "~JC" : null,
                ZplCommands.Configuration.GetSetUnitsOfMeasurementCommand(GraphicsUnit),
                ZplCommands.Configuration.GetSetMediaDarknessCommand(MediaDarknessPercentage),
                ZplCommands.Configuration.GetSetMediaTrackingCommand(HasQMark),
                ZplCommands.Configuration.GetSetMediaFeedCommand(PowerUpMediaFeedType, ClosePrintHeadMediaFeedType),
                ZplCommands.Configuration.Network.GetSetPrintOrientationCommand(Orientation),
                ZplCommands.Configuration.Network.GetSetPrintMirrorImageCommand(IsPrintMirrorImage),
                ZplCommands.Field.GetSetLabelReversePrintCommand(IsLabelReversePrint),
                ZplCommands.Field.GetMapClearCommand(true),
                ZplCommands.Font.GetSetInternationalFontCommand(InternationalFont),
                ZplCommands.Configuration.GetSetPrintWidthCommand(PrintableArea.Width),
                ZplCommands.Field.GetSetLabelLengthCommand((UInt16) PrintableArea.Height),
                ZplCommands.Field.GetSetFieldOrientationCommand(FieldOrientation),
            }, target);
        }

        /// <summary>
        /// Renders the specified image.
        /// </summary>
        /// <param name="value">The image.</param>
        /// <param name="target">The renderer target to render to.</param>
        protected override void Render(SvgImage value, PrinterStream target) {
            WriteField(value.Bounds, target, new[] {
                ZplCommands.Field.GetImageCommand(StorageArea, GetImageName(value), Encoding)
            });
        }

        /// <summary>
        /// Renders the specified line.
        /// </summary>
        /// <param name="value">The line.</param>
        /// <param name="target">The renderer target to render to.</param>
        protected override void Render(SvgLine value, PrinterStream target) {
            // The field origin and the line command both come from the line's bounding box.
            WriteField(value.Bounds, target, new[] {
                ZplCommands.Field.GetLineCommand(value.Bounds.ToRectangle(), value.StrokeWidth),
            });
        }

        /// <summary>
        /// Renders the specified rectangle.
        /// </summary>
        /// <param name="value">The rectangle.</param>
        /// <param name="target">The renderer target to render to.</param>
        protected override void Render(SvgRectangle value, PrinterStream target) {
            WriteField(value.Bounds, target, new[] {
                ZplCommands.Field.GetRectangleCommand(value.Bounds.ToRectangle(), value.StrokeWidth),
            });
        }

        /// <summary>
        /// Renders the specified text.
        /// </summary>
        /// <param name="value">The text.</param>
        /// <param name="fontInfo">The FontInfo for the text.</param>
        /// <param name="target">The renderer target to render to.</param>
        protected override void Render(SvgText value, ZplFontInfo fontInfo, PrinterStream target) {
            var commands = new List<string>();
            // Rotation is left out of the hash because rotated text is handled by a per-field font
            // command below. The default font is only re-sent when font, style or size changes.
            var fontHash = GetHashCodeIgnoringRotation(fontInfo);
            if(fontHash != _LastFontHashCode) {
                commands.Add(ZplCommands.Font.GetSetDefaultFontCommand(fontInfo.FontId, fontInfo.FontDimensions));
                _LastFontHashCode = fontHash;
            }
            if(fontInfo.Rotation != Rotation.None) {
                // A rotated field adds its own font command that applies only to this field.
                commands.Add(ZplCommands.Font.GetSetFontCommand(fontInfo.FontId, fontInfo.Rotation, fontInfo.FontDimensions)); 
            }

            var printingPos = fontInfo.GetPrintPosition(value);

            commands.Add(ZplCommands.Field.GetFieldDataCommand(value.Value));
            // The origin is the font's print position with zero size; only its location is used.
            WriteField(new RectangleF(printingPos.X, printingPos.Y, 0f, 0f), target, commands.ToArray());
        }

        /// <summary>
        /// Renders the specified barcode.
        /// </summary>
        /// <param name="value">The barcode.</param>
        /// <param name="target">The renderer target to render to.</param>
        protected override void Render(SvgBarcode value, PrinterStream target) {
            //Normaly you want the height of the barcode to be what is set in the height of the SvgCommand.
            var height = value.Height;
            //But it's the exception when we rotate left or right. That's when the width in the SvgCommand
            //needs to become the height of the barcode. the ZPL printer doesn't deal well with that wen 
            //used in combination with FontReference, so it just centers the text, which means up and down
            //in the Svg. 
            if(value.Rotate == Rotation.Right || value.Rotate == Rotation.Left) {
                // For left or right rotation, the SvgCommand's width becomes the barcode height.
                height = value.Width;
            }
            WriteField(value.Bounds, target, new[] {
                ZplCommands.Barcode.GetSetBarcodeDefault(3f, height, 2),
                ZplCommands.Barcode.GetBarcodeCommand(value.Symbology, value.Rotate, height),
                ZplCommands.Field.GetFieldDataCommand(value.Value.PadLeft(8, '0')),
            });
        }

        /// <summary>
        /// Renders the page footer.
        /// </summary>
        /// <param name="page">The page to render.</param>
        /// <param name="target">The renderer target to render to.</param>
        protected override void RenderPageFooter(ISvgPage page, PrinterStream target) {
            // Closes the label format. Stored images are removed only after this, because the
            // label refers to them until it is printed.
            WriteRow("^XZ", target);

            WriteRemoveStoredImages(StorageArea, _StoredImages.Values, target);
            _StoredImages = null;
        }
        
        /// <summary>
        /// Gets the stream to write the output to.
        /// </summary>
        /// <param name="target">The renderer target.</param>
        /// <returns></returns>
        protected override Stream GetTargetOutput(PrinterStream target) {
            // Returns null, so no separate output stream is used.
            return null;
        }

        private static Dictionary<SvgImage, string> WriteStoreImages(char storageArea, ZplCommands.GraphicFieldFormat format, IEnumerable<ISvgCommand> page, PrinterStream target) {
            var result = new Dictionary<SvgImage, string>();
            foreach(var image in page.OfType<SvgImage>()) {
                // Images without data are skipped and get no name, so GetImageName throws
                // KeyNotFoundException if such an image is rendered.
                if(image.HasImage) {
                    // Each image gets a random 8-character hex name for every page. The same image
                    // therefore gets a different stored name on each page.
                    var name = Guid.NewGuid().ToString("N").Substring(0, 8);
                    using(var img = image.GetImage()) {
                        ZplCommands.Download.WriteSaveGraphicCommand(img, storageArea, name, format, target);
                    }
                    target.Write("\n");
                    result.Add(image, name);
                }
            }
            return result;
        }

        private static void WriteCustomFonts(IEnumerable<ZplFontInfo> referencedFonts, PrinterStream target) {
            foreach(var fontInfo in referencedFonts) {
                WriteFormat(ZplCommands.Font.GetAssignFontIdCommand(fontInfo.FontId, fontInfo.DeviceId, fontInfo.FileName), target);
            }
        }

        private static void WriteRemoveStoredImages(char storageArea, IEnumerable<string> images, PrinterStream target) {
            foreach(var image in images) {
                WriteFormat(ZplCommands.Download.GetDeleteGraphicCommand(storageArea, image), target);
            }
        }

        private static void WriteField(RectangleF bounds, PrinterStream target, params string[] commands) {
            if(commands != null && commands.Length > 0) {
                // Null and empty commands are dropped. If nothing is left, no field origin or
                // "^FS" is written.
                var zplCommands = commands.Where(x => !String.IsNullOrEmpty(x)).ToArray();
                if(zplCommands.Length > 0) {
                    WriteRow(ZplCommands.Field.GetFieldOriginCommand(bounds.Location), target);
                    for(var i = 0; i < zplCommands.Length - 1; ++i) {
                        WriteRow(zplCommands[i], target);
                    }
                    // The last command is written without a newline so that "^FS" follows it
                    // directly.
                    target.Write(zplCommands[zplCommands.Length - 1]);
                    WriteRow("^FS", target);
                }
            }
        }

        private static void WriteRow(string row, PrinterStream target) {
            if(!String.IsNullOrEmpty(row)) {
                target.Write(row);
                target.Write("\n");
            }
        }

        private static void WriteRows(IEnumerable<string> rows, PrinterStream target) {
            if(rows != null) {
                foreach(var row in rows.Where(x => !String.IsNullOrEmpty(x))) {
                    target.Write(row);
                    target.Write("\n");
                }
            }
        }

        /// <summary>
        /// Wraps one command in its own "^XA"/"^XZ" format, so it runs outside the page's label.
        /// </summary>
        private static void WriteFormat(string command, PrinterStream target) {
            WriteRow("^XA", target);
            WriteRow(command, target);
            WriteRow("^XZ", target);
        }

        private static int GetHashCodeIgnoringRotation(ZplFontInfo fontInfo) {
            // The font id, bold, italic, underline and size are hashed; rotation is not.
            unchecked {
                var hash = fontInfo.FontId.GetHashCode();
                hash = (hash*397) ^ fontInfo.IsBold.GetHashCode();
                hash = (hash*397) ^ fontInfo.IsItalic.GetHashCode();
                hash = (hash*397) ^ fontInfo.IsUnderline.GetHashCode();
                hash = (hash*397) ^ fontInfo.FontSize.GetHashCode();
                return hash;
            }
        }
    }
}
