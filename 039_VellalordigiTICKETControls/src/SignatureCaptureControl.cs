/*
 * A user control that captures a mouse-drawn signature. Each stroke draws on the screen and,
 * scaled down, into a fixed 234×59 bitmap. Mouse down creates the pens and graphics objects and,
 * on the first press, the bitmap. Mouse move adds line segments through LineTo, and mouse up
 * releases the per-stroke objects and raises Changed. Painting shows either a placeholder prompt,
 * with a crossed box and a signature line, or the stored bitmap stretched to the control and
 * recolored to ForeColor. When IsInverted is set, a 180°-rotated copy of the bitmap is kept in
 * step and displayed instead.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Native;
using System.Text;
using System.Windows.Forms;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.Properties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging;

namespace Vellalor.digiTICKET.Controls {
    using Point = System.Drawing.Point;

    [DesignTimeVisible(true)]
    public class SignatureCaptureControl : MetroUserControl {
        #region DrawType enum

        private enum DrawType {
            Center,

            Stretch
        }

        #endregion

        /// <summary>
        /// Read once from configuration when the type initializes, and shared by every instance. It
        /// is in bitmap pixels; the on-screen pen multiplies it by the horizontal scale factor.
        /// </summary>
        private static readonly float _DefaultLineThickness = Current.ClientShared.Signature.Thickness;
        private static readonly Color _ImageBackColor = Color.White;
        /// <summary>
        /// Bitmap colors. When drawing, the back color is keyed out and the fore color is remapped
        /// to the control's ForeColor.
        /// </summary>
        private static readonly Color _ImageForeColor = Color.Black;
        private String _SignatureText = "Please Sign Here";

        /// <summary>
        /// The bitmap size, fixed whatever size the control has; it is also the control's initial
        /// size.
        /// </summary>
        private readonly Size _TargetSize = new Size(234, 59);

        public event EventHandler Changed;
        private BorderStyle _BorderStyle;
        /// <summary>
        /// Non-null only between mouse down and mouse up, so its presence marks a stroke in
        /// progress.
        /// </summary>
        private Graphics _ControlGraphics;
        private Pen _ControlPen;
        private Image _Image;
        private Graphics _ImageGraphics;
        private Pen _ImagePen;
        private Graphics _InvertedGraphics;
        /// <summary>
        /// A copy of _Image rotated 180°, kept only while IsInverted is set and painted in place of
        /// _Image.
        /// </summary>
        private Image _InvertedImage;
        private bool _IsInverted;
        /// <summary>
        /// The last stroke point, in control coordinates rather than bitmap coordinates.
        /// </summary>
        private Point _PreviousPosition;
        /// <summary>
        /// Control size divided by _TargetSize, recomputed on each mouse down. For example, a
        /// 468×118 control gives (2,2), so point (100,40) maps to bitmap point (50,20).
        /// </summary>
        private SizeF _ScaleFactor;

        public SignatureCaptureControl() {
            InitializeComponent();
        }

        #region Public declarations

        public BorderStyle BorderStyle {
            get { return _BorderStyle; }
            set {
                if (_BorderStyle != value) {
                    _BorderStyle = value;
                    OnBorderStyleChanged(value);
                }
            }
        }

        /// <summary>
        /// The getter flushes pending image drawing so that a caller reading mid-stroke sees every
        /// segment so far. Assigning a new image disposes the previous one through OnImageChanged.
        /// </summary>
        public Image Image {
            get {
                if (_ImageGraphics != null)
                    _ImageGraphics.Flush();

                return _Image;
            }
            set {
                if (_Image != value) {
                    var oldValue = _Image;
                    _Image = value;
                    OnImageChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// The bitmap is created on the first mouse down, so a press with no movement already makes
        /// the control non-empty.
        /// </summary>
        public bool IsEmpty {
            get { return _Image == null; }
        }

        public bool IsInverted {
            get { return _IsInverted; }
            set {
                if (_IsInverted != value) {
                    _IsInverted = value;
                    OnIsInvertedChanged(value);
                }
            }
        }

        protected float LineThickness {
            get { return _DefaultLineThickness; }
        }

        public String SignatureText {
            get { return _SignatureText; }
            set {
                if (_SignatureText != value) {
                    _SignatureText = value;
                    OnSignatureTextChanged();
                }
            }
        }

        /// <summary>
        /// Raises Changed only if a bitmap existed, but always repaints so the placeholder comes
        /// back.
        /// </summary>
        public void Clear() {
            if (_Image != null) {
                _Image.Dispose();
                _Image = null;
                OnChanged();
            }

            Invalidate();
        }

        #endregion

        #region Private declarations

        /// <summary>
        /// The font name comes from a temporary label, which is disposed right after.
        /// </summary>
        private string GetFontName() {
            using (var label = LabelProvider.Default.CreateLabel())
                return label.Font.Name;
        }

        /// <summary>
        /// Setting BorderStyle calls OnBorderStyleChanged, which reads Handle and so creates the
        /// window handle here.
        /// </summary>
        private void InitializeComponent() {
            SuspendLayout();

            Size = _TargetSize;
            BorderStyle = BorderStyle.FixedSingle;

            ResumeLayout();
        }

        /// <summary>
        /// Draws the segment on screen at full size, then divides both endpoints by _ScaleFactor to
        /// get bitmap coordinates. When inverted, the unrotated points go into the displayed
        /// inverted copy, and _Image gets points mapped through RotateIn over the target size.
        /// </summary>
        private void LineTo(Point position) {
            _ControlGraphics.DrawLine(_ControlPen, _PreviousPosition, position);

            var p = _PreviousPosition.Divide(_ScaleFactor);
            var c = position.Divide(_ScaleFactor);

            if (IsInverted) {
                _InvertedGraphics.DrawLine(_ImagePen, p, c);

                p.RotateIn(_TargetSize);
                var q = p.RotateIn(_TargetSize);
                var e = c.RotateIn(_TargetSize);
                _ImageGraphics.DrawLine(_ImagePen, q, e);
            } else {
                _ImageGraphics.DrawLine(_ImagePen, p, c);
            }

            // Updated only after both surfaces have drawn, so the next segment starts where this
            // one ended.
            _PreviousPosition = position;
        }

        protected override void OnBackColorChanged(EventArgs e) {
            base.OnBackColorChanged(e);
            Invalidate();
        }

        private void OnBorderStyleChanged(BorderStyle value) {
            Win32.Control_SetBorderStyle(Handle, value);
            Invalidate();
        }

        private void OnChanged() {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes ownership: the old image and any inverted copy are disposed. When inverted, the
        /// new image gets a fresh 180°-rotated clone.
        /// </summary>
        private void OnImageChanged(Image oldValue, Image newValue) {
            if (oldValue != null) {
                if (_IsInverted) {
                    _InvertedImage.Dispose();
                    _InvertedImage = null;
                }

                oldValue.Dispose();
            }

            if (newValue != null) {
                if (_IsInverted) {
                    var inverted = (Image) newValue.Clone();
                    inverted.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    _InvertedImage = inverted;
                }
            }

            OnChanged();
            Invalidate();
        }

        /// <summary>
        /// Builds or disposes the rotated copy to match the new value. Changed is raised only when
        /// there is an image whose displayed orientation actually changes.
        /// </summary>
        private void OnIsInvertedChanged(bool value) {
            if (_Image != null) {
                if (value) {
                    var inverted = (Image) _Image.Clone();
                    inverted.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    _InvertedImage = inverted;
                } else {
                    _InvertedImage.Dispose();
                    _InvertedImage = null;
                }

                OnChanged();
            }

            Invalidate();
        }

        /// <summary>
        /// Only an enabled control starts a stroke. If no stroke is in progress, the pens and
        /// graphics objects are created and the press only records the start point. If one is still
        /// open because no mouse up arrived, a press at a new point draws a connecting segment.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnMouseDown(e);

            if (Enabled) {
                _ScaleFactor = Size.ToSizeF().Divide(_TargetSize);

                var position = new Point(e.X, e.Y);

                if (_ControlGraphics == null) {
                    // Scaling the screen pen by the width ratio keeps the on-screen stroke as
                    // thick, relative to the control, as the bitmap stroke.
                    _ControlPen = new Pen(ForeColor, LineThickness*_ScaleFactor.Width);
                    _ControlGraphics = CreateGraphics();

                    _ImagePen = new Pen(_ImageForeColor, LineThickness);

                    if (_Image == null) {
                        // The bitmap has no alpha channel and is cleared to the back color. The
                        // inverted copy is cloned after clearing, so both start as matching blank
                        // images.
                        _Image = new Bitmap(_TargetSize.Width, _TargetSize.Height, PixelFormat.Format24bppRgb);
                        _ImageGraphics = Graphics.FromImage(_Image);
                        _ImageGraphics.Clear(_ImageBackColor);

                        if (_IsInverted)
                            _InvertedImage = (Image) _Image.Clone();
                    } else {
                        _ImageGraphics = Graphics.FromImage(_Image);
                    }

                    if (_IsInverted)
                        _InvertedGraphics = Graphics.FromImage(_InvertedImage);

                    _PreviousPosition = position;
                } else {
                    if (_PreviousPosition != position)
                        LineTo(position);
                }
            }
        }

        /// <summary>
        /// Draws only during a stroke. Unchanged positions are skipped, so no zero-length segments
        /// are drawn.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnMouseMove(e);

            if (_ControlGraphics != null) {
                var position = new Point(e.X, e.Y);

                if (_PreviousPosition != position)
                    LineTo(position);
            }
        }

        /// <summary>
        /// Releases every per-stroke object but keeps the bitmap, and raises Changed once per
        /// completed stroke.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnMouseUp(e);

            if (_ControlGraphics != null) {
                _ControlPen.Dispose();
                _ControlPen = null;

                _ControlGraphics.Flush();
                _ControlGraphics.Dispose();
                _ControlGraphics = null;

                _ImagePen.Dispose();
                _ImagePen = null;

                _ImageGraphics.Flush();
                _ImageGraphics.Dispose();
                _ImageGraphics = null;

                OnChanged();

                if (_IsInverted) {
                    _InvertedGraphics.Flush();
                    _InvertedGraphics.Dispose();
                    _InvertedGraphics = null;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnPaint(e);

            // A device that reports no positive horizontal DPI gets only the base painting.
            if (e.Graphics.DpiX <= 0)
                return;

            UpdateDisplay(e.Graphics);
        }

        private void OnSignatureTextChanged() {
            if (_Image == null)
                Invalidate();
        }

        private void UpdateDisplay(Graphics graphics) {
            if (_Image == null) {
                DrawPleaseSign(graphics, Size, ForeColor, BackColor, GetFontName(), _SignatureText, _IsInverted);
            } else {
                graphics.Clear(BackColor);

                var image = _IsInverted ? _InvertedImage : _Image;
                DrawImage(graphics, Size, image, _ImageForeColor, _ImageBackColor, ForeColor, DrawType.Stretch);
            }
        }

        #endregion

        #region Drawing utilities

        /// <summary>
        /// Center keeps the native size and offsets it by half the spare space. For example, a
        /// 300×80 display with a 234×59 image gives origin ((300-234)/2, (80-59)/2) = (33, 10).
        /// Stretch fills the whole display.
        /// </summary>
        private static void DrawImage(Graphics graphics, Size displaySize, Image image, Color imageForeColor, Color imageBackColor, Color controlForeColor, DrawType drawType) {
            var sourceRect = new Rectangle(0, 0, image.Width, image.Height);

            Rectangle targetRect;

            switch (drawType) {
                case DrawType.Center:
                targetRect = new Rectangle((displaySize.Width - sourceRect.Width)/2, (displaySize.Height - sourceRect.Height)/2, sourceRect.Width,
                                           sourceRect.Height);
                break;

                case DrawType.Stretch:
                targetRect = new Rectangle(0, 0, displaySize.Width, displaySize.Height);
                break;

                default:
                throw new ArgumentOutOfRangeException("drawType");
            }

            DrawImage(graphics, image, targetRect, sourceRect, imageForeColor, imageBackColor, controlForeColor);
        }

        /// <summary>
        /// When the colors differ, a color matrix maps the image fore color to the control's, and
        /// the color key makes the image back color transparent, so the cleared BackColor shows
        /// through. When they match, the image is drawn unchanged, back color included.
        /// </summary>
        private static void DrawImage(Graphics graphics, Image image, Rectangle target, Rectangle source, Color imageForeColor, Color imageBackColor, Color controlForeColor) {
            if (imageForeColor.ToArgb() != controlForeColor.ToArgb()) {
                using (var attributes = new ImageAttributes()) {
                    var colorMatrix = imageForeColor.CreateTransformColorMatrix(controlForeColor);

                    attributes.SetColorMatrix(colorMatrix);
                    attributes.SetColorKey(imageBackColor, imageBackColor);

                    graphics.DrawImage(image, target, source.X, source.Y, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
                }
            } else {
                graphics.DrawImage(image, target, source, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// The remap table maps each color to the other, so the two colors are swapped. The image
        /// is drawn onto itself, changed in place, and returned as the same instance.
        /// </summary>
        public static Bitmap ChangeColor([NotNull] Bitmap image, Color fromColor, Color toColor) {
            if (image == null)
                throw new ArgumentNullException("image");

            using (var attributes = new ImageAttributes()) {
                attributes.SetRemapTable(new[] {
                    new ColorMap {
                        OldColor = fromColor,
                        NewColor = toColor
                    }, new ColorMap {
                        OldColor = toColor,
                        NewColor = fromColor
                    }
                }, ColorAdjustType.Bitmap);

                using (var graphics = Graphics.FromImage(image))
                    graphics.DrawImage(image, new Rectangle(Point.Empty, image.Size), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }

            return image;
        }

        /// <summary>
        /// Padding is height/10 on the sides and height/5 on top and bottom. For a height of 59
        /// that is 5 and 11, so the inner height is 37. The crossed box is 59/3 = 19 pixels square
        /// with its top at 18, and the signature line runs from the box's right edge plus 5 to the
        /// inner width minus 5 at y = 37. Rotation is 180 when inverted.
        /// </summary>
        private static void DrawPleaseSign(Graphics graphics, Size displaySize, Color foreColor, Color backColor, string fontName, string text, bool isInverted) {
            var imageRenderer = new ImageRenderer {
                Rotation = isInverted ? 180 : 0,
                BackColor = backColor,
                Padding = new Padding(displaySize.Height/10, displaySize.Height/5, displaySize.Height/10, displaySize.Height/5)
            };

            var testSize = new Size(displaySize.Width - imageRenderer.Padding.Horizontal, displaySize.Height - imageRenderer.Padding.Vertical);

            var fontSize = displaySize.Height/2.75f;
            // The font size is about 21.45 pixels for a height of 59; Font expects points, so it
            // is converted using the vertical DPI.
            var adjustedFontSize = GraphicsUnitConverter.Convert(fontSize, GraphicsUnit.Pixel, GraphicsUnit.Point, graphics.DpiY);

            LabelProvider.Default.CreateTitleLabel();
            using (var font = new Font(fontName, adjustedFontSize)) {
                var boxHeight = displaySize.Height/3;
                var box = new Rectangle(0, testSize.Height - boxHeight, boxHeight, boxHeight);

                var textBox = Rectangle.FromLTRB(box.Right + imageRenderer.Padding.Left, box.Bottom, testSize.Width - imageRenderer.Padding.Right, box.Bottom);

                var textSize = graphics.MeasureString(text, font);

                var textX = textBox.Left + (textBox.Width - textSize.Width)/2;
                // Lifts the text by its measured height above the line, then moves it down again
                // by the font's cell descent from GetCellDescent.
                var textY = textBox.Top - (int) textSize.Height + font.GetCellDescent(graphics);
                var textLocation = new PointF(textX, textY);

                imageRenderer.AddText(text, font, Color.LightGray, textLocation);

                var lineWidth = 2f;

                imageRenderer.SetCurrentForeColor(foreColor);
                imageRenderer.SetCurrentPenThickness(lineWidth);
                imageRenderer.AddLine(new PointF(box.Left, box.Top), new PointF(box.Right, box.Bottom));
                imageRenderer.AddLine(new PointF(box.Right, box.Top), new PointF(box.Left, box.Bottom));
                imageRenderer.AddLine(new PointF(textBox.Left, textBox.Top), new PointF(textBox.Right, textBox.Bottom));

                imageRenderer.RenderTo(graphics, displaySize);
            }
        }

        #endregion
    }
}
