/*
 * Captures a handwritten signature in a Windows Forms control and keeps it as a small fixed-size
 * bitmap. Mouse down starts a stroke, mouse move draws segments live on the control and records
 * points, and mouse up scales those points onto the 234x59 bitmap so strokes build up across
 * presses. Painting shows either a placeholder prompt, with a crossed box, text and a line, while
 * no bitmap exists, or the bitmap stretched over the control. Load and Save convert between bytes
 * and the bitmap, rotating by 180 degrees when inverted. Strokes and user clears set IsChanged;
 * Load, Save, Reset and AcceptChanges clear it and record whether an image exists, which Clear
 * later uses as its baseline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Controls {
    /// <summary>
    /// The dynamic signature allows the user to sign on the device's interface.
    /// </summary>
    [DesignTimeVisibleAttribute(true)]
    public class Signature : Control, IChangeTracking, INotifyPropertyChanged {
        /// <summary>
        /// Gets the standard size of an empty signature.
        /// </summary>
        /// <value>The size of the image.</value>
        protected static readonly Size ImageSize = new Size(234, 59);

        /// <summary>
        /// Read from configuration once per type. LineThickness multiplies it by the horizontal
        /// display scale.
        /// </summary>
        private static readonly float _DefaultLineThickness = Configuration.Current.ClientShared.Signature.Thickness;
        private static readonly Color _DefaultBackgroundColor = Color.White;
        private static readonly Color _DefaultPenColor = Color.Black;
        /// <summary>
        /// Starts inverted on the Launcher platform. Inversion turns the placeholder by 180 degrees
        /// and rotates images on Load and Save.
        /// </summary>
        private bool _IsInverted = AppConfig.CurrentPlatform == Platform.Launcher;
        /// <summary>
        /// Holds the stroke in progress. It is non-null only between a mouse down and the following
        /// mouse up.
        /// </summary>
        private DrawingData _DrawingData;
        private CultureInfo _Language = CultureInfo.CurrentCulture;
        private ILocalized<string> _SignatureText = Translator.Localize("Please Sign Here");
        /// <summary>
        /// Encoding used by Save.
        /// </summary>
        private ImageFormat _DefaultImageFormat = ImageFormat.Gif;

        /// <summary>
        /// Initializes a new instance of the <see cref="Signature"/> class.
        /// </summary>
        public Signature() {
            Dock = DockStyle.Fill;
            // Both colors go through the sealed overrides below, so setting them here also
            // invalidates and raises PropertyChanged.
            BackColor = _DefaultBackgroundColor;
            ForeColor = _DefaultPenColor;
        }

        /// <summary>
        /// Whether an image existed at the last AcceptChanges. Clear uses it to decide whether
        /// clearing counts as a change.
        /// </summary>
        private bool _HadImage;

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty {
            // Empty means no bitmap at all. The first mouse up creates one, so even a single tap
            // makes the control non-empty.
            get { return _Image == null; }
        }

        /// <summary>
        /// Gets or sets the scaling factor used after an image has been loaded.
        /// </summary>
        /// <value>The image scale.</value>
        protected SizeF ImageScale { get; private set; }

        private Image _Image;

        private bool _IsChanged;

        /// <summary>
        /// Gets a value indicating whether this instance is changed.
        /// </summary>
        /// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
        public bool IsChanged {
            get { return _IsChanged; }
            private set {
                // Raising only on a real transition keeps listeners from seeing repeated IsChanged
                // notifications during consecutive strokes.
                if (_IsChanged != value) {
                    _IsChanged = value;
                    OnPropertyChanged("IsChanged");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is inverted.
        /// </summary>
        /// <value><c>true</c> if this instance is inverted; otherwise, <c>false</c>.</value>
        public bool IsInverted {
            get { return _IsInverted; }
            set {
                // A change invalidates so the placeholder redraws with its new rotation. The
                // stored bitmap is not rotated here; rotation of the bitmap happens only in Load
                // and Save.
                if (_IsInverted != value) {
                    _IsInverted = value;
                    OnIsInvertedChanged(value);
                    OnPropertyChanged("IsInverted");
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        public sealed override Color BackColor {
            get { return base.BackColor; }
            set {
                // The base setter runs first so the repaint triggered by OnBackColorChanged
                // already sees the new color.
                if (base.BackColor != value) {
                    base.BackColor = value;
                    OnBackColorChanged(value);
                    OnPropertyChanged("BackColor");
                }
            }
        }

        /// <summary>
        /// Gets the line thickness given the current <see cref="ImageScale"/>.
        /// </summary>
        /// <value>The line thickness.</value>
        protected float LineThickness {
            // Converts the configured thickness, given in bitmap pixels, into control pixels using
            // the horizontal ratio. For example, a control 468 wide gives ImageScale.Width 2, so a
            // thickness of 3 becomes a 6-pixel pen on screen.
            get { return _DefaultLineThickness * ImageScale.Width; }
        }

        /// <summary>
        /// Raises the <see cref="Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e) {
            // Each axis gets its own ratio to the standard bitmap size. For example, a 468x118
            // control gives (2, 2).
            ImageScale = new SizeF((float) Width / (float) ImageSize.Width,
                                   (float) Height / (float) ImageSize.Height);
            base.OnResize(e);
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>The color of the text.</value>
        public sealed override Color ForeColor {
            get { return base.ForeColor; }
            set {
                if (base.ForeColor != value) {
                    base.ForeColor = value;
                    OnForeColorChanged(value);
                    OnPropertyChanged("ForeColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CultureInfo Language {
            get { return _Language; }
            set {
                // Cultures are compared with a culture comparer rather than by reference, so
                // assigning an equal culture causes no repaint or event.
                if (!Utilities.Comparers.CultureInfoComparer.Default.Equals(_Language, value)) {
                    _Language = value;
                    OnLanguageChanged(value);
                    OnPropertyChanged("Language");
                }
            }
        }

        private void UpdateDisplay(Graphics graphics) {
            // The prompt uses SignatureText resolved for the current Language. Otherwise the
            // background is cleared and the bitmap is stretched over the whole control.
            if (IsEmpty) {
                DrawPleaseSign(graphics, Size, ForeColor, BackColor, SignatureText[Language], _IsInverted);
            }
            else {
                // Clearing first matters because DrawImage keys out white, leaving those pixels
                // undrawn, so the background color shows through them.
                graphics.Clear(BackColor);
                DrawImage(graphics, Size, _Image, DrawType.Stretch);
            }
        }

        /// <summary>
        /// Gets or sets the signature text.
        /// </summary>
        /// <value>The signature text.</value>
        public ILocalized<string> SignatureText {
            get { return _SignatureText; }
            set {
                // Reference comparison: a different ILocalized instance with the same text still
                // triggers a repaint.
                if (_SignatureText != value) {
                    _SignatureText = value;
                    OnSignatureTextChanged(value);
                    OnPropertyChanged("SignatureText");
                }
            }
        }

        private void OnSignatureTextChanged(ILocalized<string> value) {
            Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }
            base.OnPaint(e);
            // Base runs first so attached Paint handlers fire before the signature is drawn over
            // them.
            UpdateDisplay(e.Graphics);
        }

        private void OnIsInvertedChanged(Boolean value) {
            Invalidate();
        }

        private void OnBackColorChanged(Color value) {
            Invalidate();
        }

        private void OnForeColorChanged(Color value) {
            Invalidate();
        }

        private void OnLanguageChanged(CultureInfo value) {
            Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }
            base.OnMouseDown(e);

            Point point = new Point(e.X, e.Y);

            // The first press captures a graphics surface on the control, a pen in ForeColor at
            // LineThickness, and the current Size, which is later the source size for scaling. If
            // a stroke already exists, the new point is appended and a segment is drawn from the
            // last position.
            if (_DrawingData == null) {
                _DrawingData = new DrawingData(this, LineThickness, point, Size);
            }
            else {
                _DrawingData.CurrentPosition = point;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }
            base.OnMouseMove(e);

            // Movement only draws while a stroke exists, that is between down and up. Every
            // changed position adds a point and a live segment.
            if (_DrawingData != null) {
                _DrawingData.CurrentPosition = new Point(e.X, e.Y);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }
            base.OnMouseUp(e);

            // A mouse up without a preceding press does nothing.
            if (_DrawingData != null) {
                try {
                    // The bitmap is created lazily at the fixed ImageSize in the background color.
                    // Later strokes draw onto the same bitmap.
                    _Image = _Image ?? CreateImage(BackColor);

                    // The recorded stroke is redrawn onto the bitmap. The live segments on the
                    // control surface are not part of the stored image.
                    _DrawingData.DrawLinesTo(_Image);
                    SetChanged();
                }
                catch (Exception ex) {
                    // Errors while drawing are passed to Handle and not rethrown, so the finally
                    // block still ends the stroke.
                    ex.Handle();
                }
                finally {
                    // Releases the control graphics and pen, and nulling the field makes the next
                    // press start a fresh stroke.
                    _DrawingData.Dispose();
                    _DrawingData = null;
                }
            }
        }

        /// <summary>
        /// Explicit interface member; it routes to the private method so callers outside use
        /// IChangeTracking.
        /// </summary>
        void IChangeTracking.AcceptChanges() {
            AcceptChanges();
        }

        private void AcceptChanges() {
            IsChanged = false;
            // Records current emptiness as the baseline Clear compares against.
            _HadImage = !IsEmpty;
        }

        private void SetChanged() {
            IsChanged = true;
        }

        /// <summary>
        /// Disposes the bitmap, then either marks a change or makes the empty state the new
        /// baseline. Invalidate brings back the placeholder.
        /// </summary>
        private void ClearInternal(bool setChanged) {
            if (_Image != null) {
                _Image.Dispose();
                _Image = null;
            }

            if (setChanged) {
                SetChanged();
            }
            else {
                AcceptChanges();
            }

            Invalidate();
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        /// <remarks>Acts programatically rather than as a user though the GUI.</remarks>
        public void Reset() {
            // Never marks a change, so callers can empty the control without it looking edited.
            ClearInternal(false);
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        /// <remarks>Clears the drawing as a user would, through the GUI.</remarks>
        public void Clear() {
            // Marks a change only if an image existed at the last accept. For example, after Load
            // with empty data, then drawing, then Clear, _HadImage is false, so the control
            // returns to the unchanged empty state.
            ClearInternal(_HadImage);
        }

        /// <summary>
        /// Loads the specified image data.
        /// </summary>
        /// <param name="imageData">The image data.</param>
        public void Load(byte[] imageData) {
            _Image = null;

            // Null or zero-length data leaves the control empty and showing the placeholder.
            if (imageData != null && imageData.Length > 0) {
                _Image = CreateImage(imageData);

                // The bitmap in memory is kept in display orientation. Save rotates it back, so
                // bytes loaded and saved on an inverted control keep their stored orientation.
                if (IsInverted) {
                    Image rotatedImage = RotateImage(_Image);
                    _Image.Dispose();
                    _Image = rotatedImage;
                }
            }

            // The loaded content becomes the baseline: IsChanged goes false and _HadImage reflects
            // whether data produced an image.
            AcceptChanges();
            Invalidate();
        }

        /// <summary>
        /// Saves the current image.
        /// </summary>
        /// <returns>The image data.</returns>
        public byte[] Save() {
            // Null is returned when there is no bitmap.
            byte[] result = null;
            if (!IsEmpty) {
                if (IsInverted) {
                    // Encodes a rotated copy and disposes it, leaving _Image in display
                    // orientation.
                    using (Image rotatedImage = RotateImage(_Image)) {
                        result = rotatedImage.Save(_DefaultImageFormat);
                    }
                }
                else {
                    result = _Image.Save(_DefaultImageFormat);
                }
            }
            // Saving counts as accepting, so IsChanged goes false and the saved state becomes
            // Clear's baseline.
            AcceptChanges();
            return result;
        }

        /// <summary>
        /// Uses one factor, the height ratio, for both axes. For example, source height 118 and
        /// target 59 give 0.5, so (100, 40) becomes (50, 20). A single point gets a diagonal
        /// neighbour added to the passed list itself, giving DrawLines two points.
        /// </summary>
        private static Point[] UnscalePoints(List<Point> points, Size sourceSize, Size targetSize) {
            float scaleFactor = (float) targetSize.Height / (float) sourceSize.Height;

            if (points.Count == 1) {
                points.Add(new Point(points[0].X + 1, points[0].Y + 1));
            }

            Point[] result = new Point[points.Count];
            for (int i = 0; i < points.Count; i++) {
                result[i] = Unscale(points[i], scaleFactor);
            }

            return result;
        }

        private static Point Unscale(Point point, float scaleFactor) {
            // The casts truncate toward zero, so fractional positions round down for positive
            // coordinates.
            return new Point((int) (point.X * scaleFactor), (int) (point.Y * scaleFactor));
        }

        private static Image CreateImage(Color backColor) {
            // Fixed 234x59 with no alpha channel, filled with the background so undrawn areas are
            // not black.
            Bitmap result = new Bitmap(ImageSize.Width, ImageSize.Height, PixelFormat.Format24bppRgb);
            using (Graphics graphics = Graphics.FromImage(result)) {
                graphics.Clear(backColor);
            }

            return result;
        }

        private static Image CreateImage(byte[] value) {
            Image result;
            // A GDI+ bitmap read from a stream needs that stream to stay open. Copying into a new
            // Bitmap and disposing the first lets the MemoryStream be closed safely.
            using (MemoryStream stream = new MemoryStream(value)) {
                result = new Bitmap(stream);

                Image clone = new Bitmap(result);
                result.Dispose();
                result = clone;
            }

            return result;
        }

        private static float PixelsToPoints(float value, float dpi) {
            // There are 72 points per inch. For example, 32 pixels at 96 dpi gives 24 points.
            return (value * 72) / dpi;
        }

        /// <summary>
        /// Converts the font's cell descent from design units to pixels using the ratio of pixel
        /// height to em height. This lets the text baseline, not the bottom of its box, sit on the
        /// signing line.
        /// </summary>
        private static int GetFontDescentPixels(Font font, float dpi) {
            FontFamily fontFamily = font.FontFamily;
            float fontHeight = font.GetHeight(dpi);
            float lineSpacing = fontHeight / fontFamily.GetEmHeight(font.Style);
            return (int) Math.Round(fontFamily.GetCellDescent(font.Style) * lineSpacing);
        }

        private static void DrawPleaseSign(Graphics graphics, Size displaySize, Color foreColor, Color backColor, string text, bool isInverted) {
            // Vertical padding is a fifth of the height and horizontal padding a tenth. For
            // example, a height of 59 gives 5 pixels left and right and 11 top and bottom.
            ImageRenderer renderer = new ImageRenderer() {
                Rotation = isInverted ? 180 : 0,
                BackColor = backColor,
                Padding = new Padding(displaySize.Height / 10, displaySize.Height / 5, displaySize.Height / 10, displaySize.Height / 5)
            };

            // For example, 234x59 with that padding leaves 224x37.
            Size padArea = new Size(displaySize.Width - renderer.Padding.Horizontal, displaySize.Height - renderer.Padding.Vertical);
            // The text height in pixels is tied to the control height. For example, 59 / 2.75 is
            // about 21.5 pixels, converted to points for the Font constructor.
            float rawFontSize = displaySize.Height / 2.75F;

            using (Font font = new Font(Display.Font.Normal.Regular.Name, PixelsToPoints(rawFontSize, graphics.DpiY))) {
                // The box side is a third of the height, placed at the bottom-left of the padded
                // area. For example, 19 pixels at y = 37 - 19 = 18.
                int boxSize = displaySize.Height / 3;
                Rectangle boxRectangle = new Rectangle(0, padArea.Height - boxSize, boxSize, boxSize);
                // A zero-height rectangle along the box bottom, from the box right plus left
                // padding to the padded width minus right padding. For example, x runs from 24 to
                // 219.
                Rectangle textRectangle = Rectangle.FromLTRB(boxRectangle.Right + renderer.Padding.Left, boxRectangle.Bottom, padArea.Width - renderer.Padding.Right, boxRectangle.Bottom);

                SizeF size = graphics.MeasureString(text, font);
                // Centres the text horizontally over the line. Its top is raised by its full
                // height and lowered by the descent, so glyphs sit on the line.
                PointF location = new PointF(textRectangle.Left + (textRectangle.Width - size.Width) / 2F, textRectangle.Top - (int) size.Height + GetFontDescentPixels(font, graphics.DpiY));
                // The prompt text is always light gray regardless of ForeColor.
                renderer.AddText(text, font, Color.LightGray, location);

                float lineThickness = Display.ScaleHeight(2);
                renderer.SetCurrentForeColor(foreColor);
                renderer.SetCurrentPenThickness(lineThickness);
                // The two diagonals form an X in the box. The third line is horizontal because the
                // text rectangle has zero height.
                renderer.AddLine(new PointF(boxRectangle.Left, boxRectangle.Top), new PointF(boxRectangle.Right, boxRectangle.Bottom));
                renderer.AddLine(new PointF(boxRectangle.Right, boxRectangle.Top), new PointF(boxRectangle.Left, boxRectangle.Bottom));
                renderer.AddLine(new PointF(textRectangle.Left, textRectangle.Top), new PointF(textRectangle.Right, textRectangle.Bottom));

                renderer.RenderTo(graphics, displaySize);
            }
        }

        private static void DrawImage(Graphics graphics, Size displaySize, Image image, DrawType drawType) {
            Rectangle srcSize = new Rectangle(0, 0, image.Width, image.Height);
            Rectangle dstSize;

            switch (drawType) {
                case DrawType.Center:
                    // Centre keeps the image at native size. UpdateDisplay uses only Stretch.
                    dstSize = new Rectangle((displaySize.Width - srcSize.Width) / 2, (displaySize.Height - srcSize.Height) / 2, srcSize.Width, srcSize.Height);
                    break;
                case DrawType.Stretch:
                    dstSize = new Rectangle(0, 0, displaySize.Width, displaySize.Height);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("drawType");
            }

            using (ImageAttributes attributes = new ImageAttributes()) {
                // White pixels become transparent, so white areas of the bitmap leave the
                // already-cleared background visible.
                attributes.SetColorKey(Color.White, Color.White);
                graphics.DrawImage(image, dstSize, srcSize.X, srcSize.Y, srcSize.Width, srcSize.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        private static Image RotateImage(Image value) {
            // Works on a clone, so the passed image keeps its orientation and the caller owns
            // both.
            Image result = (Image) value.Clone();
            result.RotateFlip(RotateFlipType.Rotate180FlipNone);
            return result;
        }

        private enum DrawType {
            Center,
            Stretch
        }

        private static readonly StringFormat _DefaultFormat = new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near, FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip };

        #region DrawingData

        /// <summary>
        /// One stroke: live drawing on the control plus the recorded points in control coordinates,
        /// later replayed onto the bitmap.
        /// </summary>
        private class DrawingData : Disposable {
            private Point _CurrentPosition;
            /// <summary>
            /// The control size at mouse down, which is the scaling source even if the control
            /// resizes mid-stroke.
            /// </summary>
            private readonly Size _TargetSize;
            private List<Point> _Points;
            private Graphics _DrawingGraphics;

            private Pen _DrawingPen;

            public Point CurrentPosition {
                get { return _CurrentPosition; }
                set {
                    // Unchanged positions are ignored, so repeated events at one spot add no
                    // duplicate points.
                    if (_CurrentPosition != value) {
                        Point oldValue = _CurrentPosition;
                        _CurrentPosition = value;
                        OnCurrentPositionChanged(oldValue, value);
                    }
                }
            }

            public DrawingData(Control hostControl, float penWidth, Point startPosition, Size targetSize) {
                // Draws straight onto the control outside of painting. These marks last only until
                // the next repaint.
                _DrawingGraphics = hostControl.CreateGraphics();
                // The pen width is in control pixels, taken from LineThickness at press time.
                _DrawingPen = new Pen(hostControl.ForeColor, penWidth);
                _Points = new List<Point>() { startPosition };
                _CurrentPosition = startPosition;
                _TargetSize = targetSize;
            }

            public void DrawLinesTo(Image image) {
                if (image == null) {
                    throw new ArgumentNullException("image");
                }
                // The constructor always adds the start point, so this only trips if the list was
                // emptied elsewhere.
                if (_Points.Count == 0) {
                    throw new InvalidOperationException("No points have been added");
                }

                // The stroke is scaled from the control size captured at mouse down to the bitmap
                // size, each axis by its own ratio, matching the stretched display. For example, a
                // 468x200 control gives 234/468 = 0.5 for width and 59/200 = 0.295 for height.
                SizeF isf = GetScaleFactor(_TargetSize, image.Size, false);
                Point[] scaledPoints = ScalePoints(_Points, isf);

                using (Graphics graphics = Graphics.FromImage(image)) {
                    // The width is scaled by the horizontal factor only. For example, a 6-pixel
                    // screen pen at 0.5 becomes 3 pixels on the bitmap.
                    using (Pen pen = new Pen(_DrawingPen.Color, _DrawingPen.Width * isf.Width)) {
                        graphics.DrawLines(pen, scaledPoints);
                    }
                }
            }

            private void OnCurrentPositionChanged(Point oldValue, Point newValue) {
                // The point is stored before drawing so the replay matches the live segments.
                _Points.Add(newValue);
                _DrawingGraphics.DrawLine(_DrawingPen, oldValue, newValue);
            }

            /// <summary>
            /// Releases graphics and pen whether called from Dispose or the finalizer path.
            /// </summary>
            protected override void Dispose(bool disposing) {
                _DrawingGraphics.Dispose();
                _DrawingGraphics = null;

                _DrawingPen.Dispose();
                _DrawingPen = null;

                _Points = null;
            }

            private static Point[] ScalePoints(IEnumerable<Point> points, SizeF scaleFactor) {
                List<Point> result = new List<Point>();
                foreach (Point point in points) {
                    // Each axis uses its own factor, and the casts truncate.
                    result.Add(new Point((int)(point.X * scaleFactor.Width), (int)(point.Y * scaleFactor.Height)));
                }

                // A tap without movement yields one point. Adding a neighbour one pixel down-right
                // lets DrawLines, which needs at least two points, draw a dot.
                if (result.Count == 1) {
                    result.Add(new Point(result[0].X + 1, result[0].Y + 1));
                }

                return result.ToArray();
            }

            private static SizeF GetScaleFactor(Size fromSize, Size toSize, bool stretchUniform) {
                // With stretchUniform, both axes take the smaller ratio to keep proportions.
                // DrawLinesTo passes false, so the axes scale independently.
                float widthScale = (float) toSize.Width / (float) fromSize.Width;
                float heightScale = (float) toSize.Height / (float) fromSize.Height;

                if (stretchUniform) {
                    widthScale  = heightScale = Math.Min(widthScale, heightScale);
                }

                return new SizeF(widthScale, heightScale);
            }
        }

        #endregion
        
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "It's just a string passed in as a type.")]
        protected void OnPropertyChanged(string propertyName) {
            // Raised only when someone subscribes. Every setter in this class calls this after its
            // own invalidation.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
