/*
 * Turns a borderless WinForms form into a self-drawn window: it draws its own frame, caption text
 * and header buttons in the non-client area and decides what each point in that area means. A
 * MessageRouter is built in the constructor with base.WndProc as its final handler. From then on
 * WndProc sends messages through it, so the nested filters and notifiers can change the maximize
 * limits, keep the restored bounds, block some system commands and clicks, and paint the
 * non-client area. The border, header and padding sizes feed NcCalcSize, NcHitTest and GetBounds.
 * Optional shadow windows, or the window-class drop shadow, are set up by RefreshShadow once the
 * handle exists. The remaining members forward the metro interfaces to the matching Form members.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Native;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls {
    [MetroStyleName("Form.Normal")]
    public class MetroForm : Form, IMetroForm, IRelayThemeChanged {
        #region Static Fields

        /// <summary>
        /// Form's non-public restoredWindowBounds field, looked up by name through reflection.
        /// restoredWindowBounds below depends on this internal field existing (Mono's Form names it
        /// restore_bounds).
        /// </summary>
        private static readonly FieldInfo _RestoredWindowBoundsField = typeof(Form).GetField("restoredWindowBounds", BindingFlags.NonPublic | BindingFlags.Instance)
            ?? typeof(Form).GetField("restore_bounds", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// Size of the bottom-right area, just below the header and inside the borders, that
        /// NcHitTest reports as a BOTTOMRIGHT sizing grip when SizeGripStyle is not Hide.
        /// </summary>
        private static readonly Size _DefaultGripSize = new Size(20, 20);
        /// <summary>
        /// Built once when the type is first used, from the system resize border thickness (the
        /// same value left and right, and the same value top and bottom). NcHitTest maps points
        /// inside this band to edge and corner sizing hits, so later changes to the system setting
        /// are not picked up.
        /// </summary>
        private static readonly Padding _SizingBordersPadding = GetSizingBorderPadding();

        #endregion

        #region Constants

        /// <summary>
        /// Idle value of _RefreshShadowState; RefreshShadow only starts work when it can swap this
        /// value for STATE_REFRESHING.
        /// </summary>
        private const int STATE_NONE = 0;
        /// <summary>
        /// Marks that a shadow refresh is already running, so a nested call made while the shadow
        /// form is built or disposed returns without doing anything.
        /// </summary>
        private const int STATE_REFRESHING = 1;
        /// <summary>
        /// Tag that marks a MetroGlyphComponent in the router as a header button.
        /// GetHeaderButtonsNoLayout only picks up, reuses and removes components that carry it.
        /// </summary>
        private const string HEADER_BUTTON_TAG = "HB";
        #endregion

        #region Class: ShadowBase

        /// <summary>
        /// Base for the shadow windows: a borderless, topmost form with no taskbar entry that sits
        /// around the target form and follows its activation, moves, sizes and visibility through
        /// the target's events. Subclasses choose the margin and the extended styles, and draw in
        /// PaintShadow.
        /// </summary>
        private abstract class ShadowBase : Form {
            #region Fields

            /// <summary>
            /// Set when the shadow window is deactivated. The next target activation then makes the
            /// shadow visible and clears the flag instead of calling BringToFront.
            /// </summary>
            private bool _IsBringingToFront;
            /// <summary>
            /// Tick count taken at ResizeBegin and set back to zero at ResizeEnd. A nonzero value
            /// means a drag resize is under way, so SizeChanged only moves the shadow and leaves
            /// the repaint to ResizeEnd.
            /// </summary>
            private long _LastResizedOn;
            private Form _TargetForm;
            /// <summary>
            /// Extended window styles that CreateParams adds to this shadow window.
            /// </summary>
            private readonly WS_EX _WsExStyle;

            #endregion

            #region Constructors

            /// <summary>
            /// Wires the shadow to the target form. A null target throws ArgumentNullException
            /// before any handler is hooked up.
            /// </summary>
            protected ShadowBase(Form targetForm, Size shadowSize, WS_EX wsExStyle) {
                if(targetForm == null) {
                    throw new ArgumentNullException("targetForm");
                }

                _TargetForm = targetForm;
                // ShadowSize has to be set here, before the Bounds assignment at the end of the
                // constructor reads it through GetShadowBounds.
                ShadowSize = shadowSize;
                _WsExStyle = wsExStyle;

                // Hook events.
                targetForm.Activated += OnTargetFormActivated;
                targetForm.ResizeBegin += OnTargetFormResizeBegin;
                targetForm.ResizeEnd += OnTargetFormResizeEnd;
                targetForm.VisibleChanged += OnTargetFormVisibleChanged;
                targetForm.SizeChanged += OnTargetFormSizeChanged;
                targetForm.Move += OnTargetFormMove;
                targetForm.Resize += OnTargetFormResize;

                // Set owner.
                if(targetForm.Owner != null) {
                    Owner = targetForm.Owner;
                }
                targetForm.Owner = this;

                MaximizeBox = false;
                MinimizeBox = false;
                ShowInTaskbar = false;
                ShowIcon = false;
                FormBorderStyle = FormBorderStyle.None;
                TopMost = true;
                // Sets the first bounds only after the styles above are set, using the target's
                // current bounds grown by ShadowSize.
                Bounds = GetShadowBounds();
            }

            #endregion

            #region Properties

            /// <summary>
            /// Adds the subclass's extended styles to the window. UpdateLayeredWindow in SetBitmap
            /// only works on a window created with WS_EX.LAYERED; TRANSPARENT and NOACTIVATE let
            /// mouse input pass through and keep the shadow from taking activation.
            /// </summary>
            protected override CreateParams CreateParams {
                get {
                    CreateParams createParams = base.CreateParams;
                    createParams.ExStyle |= (int)_WsExStyle;
                    return createParams;
                }
            }

            /// <summary>
            /// True between ResizeBegin and ResizeEnd, based on the tick stamp being nonzero.
            /// </summary>
            private Boolean IsResizing {
                get { return _LastResizedOn > 0; }
            }

            protected Size ShadowSize { get; private set; }
            #endregion

            #region Methods

            /// <summary>
            /// Pushes a fully transparent bitmap of the current size. The target's Resize handler
            /// calls this so an old shadow does not show at the wrong size until the next
            /// PaintShadow.
            /// </summary>
            protected virtual void ClearShadow() {
                using(var bitmap = new Bitmap(Width, Height, PixelFormat.Format32bppArgb)) {
                    using(var graphics = Graphics.FromImage(bitmap)) {
                        graphics.Clear(Color.Transparent);
                    }
                    SetBitmap(bitmap, 255);
                }
            }

            /// <summary>
            /// Removes every handler the constructor added to the target, so the target's events
            /// stop reaching a disposed shadow. The ownership set up in the constructor is left as
            /// it is.
            /// </summary>
            protected override void Dispose(bool disposing) {
                if(disposing && _TargetForm != null) {
                    _TargetForm.Activated -= OnTargetFormActivated;
                    _TargetForm.ResizeBegin -= OnTargetFormResizeBegin;
                    _TargetForm.ResizeEnd -= OnTargetFormResizeEnd;
                    _TargetForm.VisibleChanged -= OnTargetFormVisibleChanged;
                    _TargetForm.SizeChanged -= OnTargetFormSizeChanged;
                    _TargetForm.Move -= OnTargetFormMove;
                    _TargetForm.Resize -= OnTargetFormResize;
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Example: target bounds (100,100,400,300) with ShadowSize 15×15 become
            /// (85,85,430,330). With Size.Empty, as AeroShadow uses, the bounds match the target
            /// exactly.
            /// </summary>
            private Rectangle GetShadowBounds() {
                Rectangle rect = _TargetForm.Bounds;
                rect.Inflate(ShadowSize);
                return rect;
            }

            /// <summary>
            /// Drops TopMost and arms _IsBringingToFront, so the next target activation shows the
            /// shadow instead of reordering it.
            /// </summary>
            protected override void OnDeactivate(EventArgs e) {
                base.OnDeactivate(e);
                _IsBringingToFront = true;
                TopMost = false;
            }

            /// <summary>
            /// Repaints a visible shadow, then either brings it to the front or, after a
            /// deactivation, just makes it visible again and clears the flag.
            /// </summary>
            protected virtual void OnTargetFormActivated(EventArgs e) {
                if(Visible) {
                    Update();
                }
                if(!_IsBringingToFront) {
                    BringToFront();
                } else {
                    Visible = true;
                    _IsBringingToFront = false;
                }
            }

            private void OnTargetFormActivated(object sender, EventArgs e) {
                OnTargetFormActivated(e);
            }

            /// <summary>
            /// Hides the shadow while the target is hidden, maximized or minimized; otherwise moves
            /// it to stay around the target.
            /// </summary>
            protected virtual void OnTargetFormMove(EventArgs e) {
                if(!_TargetForm.Visible || _TargetForm.WindowState != FormWindowState.Normal) {
                    Visible = false;
                } else {
                    Bounds = GetShadowBounds();
                }
            }

            private void OnTargetFormMove(object sender, EventArgs e) {
                OnTargetFormMove(e);
            }

            /// <summary>
            /// Each Resize event blanks the layered bitmap; the full repaint comes from SizeChanged
            /// or ResizeEnd.
            /// </summary>
            protected virtual void OnTargetFormResize(EventArgs e) {
                ClearShadow();
            }

            private void OnTargetFormResize(object sender, EventArgs e) {
                OnTargetFormResize(e);
            }

            /// <summary>
            /// Stamps the start of a drag resize so IsResizing becomes true.
            /// </summary>
            protected virtual void OnTargetFormResizeBegin(EventArgs e) {
                _LastResizedOn = DateTime.Now.Ticks;
            }

            private void OnTargetFormResizeBegin(object sender, EventArgs e) {
                OnTargetFormResizeBegin(e);
            }

            /// <summary>
            /// Clears the resize stamp first, so IsResizing is false again, then paints the shadow
            /// at the final size.
            /// </summary>
            protected virtual void OnTargetFormResizeEnd(EventArgs e) {
                _LastResizedOn = 0;
                PaintShadowIfVisible();
            }

            private void OnTargetFormResizeEnd(object sender, EventArgs e) {
                OnTargetFormResizeEnd(e);
            }

            /// <summary>
            /// Bounds follow the target on every size change. The repaint is skipped only during a
            /// drag resize, so sizes set from code get a new shadow at once.
            /// </summary>
            protected virtual void OnTargetFormSizeChanged(EventArgs e) {
                Bounds = GetShadowBounds();
                if(!IsResizing) {
                    PaintShadowIfVisible();
                }
            }

            private void OnTargetFormSizeChanged(object sender, EventArgs e) {
                OnTargetFormSizeChanged(e);
            }

            /// <summary>
            /// Shows the shadow only while the target is visible and not minimized.
            /// </summary>
            protected virtual void OnTargetFormVisibleChanged(EventArgs e) {
                Visible = (_TargetForm.Visible && _TargetForm.WindowState != FormWindowState.Minimized);
                Update();
            }

            private void OnTargetFormVisibleChanged(object sender, EventArgs e) {
                OnTargetFormVisibleChanged(e);
            }

            protected abstract void PaintShadow();

            /// <summary>
            /// Guard shared by SizeChanged and ResizeEnd so no shadow is drawn for a hidden or
            /// minimized target.
            /// </summary>
            private void PaintShadowIfVisible() {
                if(_TargetForm.Visible && _TargetForm.WindowState != FormWindowState.Minimized) {
                    PaintShadow();
                }
            }

            /// <summary>
            /// Shows a 32bpp ARGB bitmap as this layered window's content; any other pixel format
            /// throws ArgumentOutOfRangeException. The bitmap becomes a GDI bitmap, is selected
            /// into a memory DC compatible with the screen, and is handed to UpdateLayeredWindow
            /// with per-pixel alpha scaled by opacity (255 keeps the bitmap's own alpha).
            /// </summary>
            protected void SetBitmap(Bitmap bitmap, byte opacity) {
                if(bitmap.PixelFormat != PixelFormat.Format32bppArgb) {
                    throw new ArgumentOutOfRangeException("bitmap", "The bitmap must be 32ppp with alpha-channel.");
                }

                using(var screenDC = Win32.GetDC(IntPtr.Zero)) {
                    using(var memDC = Win32.CreateCompatibleDC(screenDC)) {
                        IntPtr hBitmap = IntPtr.Zero;
                        IntPtr hOldBitmap = IntPtr.Zero;

                        try {
                            hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                            hOldBitmap = Win32.SelectObject(memDC.DangerousGetHandle(), hBitmap);

                            // The window is placed at its current Left and Top and given the
                            // bitmap's size, so the bitmap's dimensions decide the on-screen size.
                            Rectangle location = new Rectangle(Left, Top, bitmap.Width, bitmap.Height);

                            BLENDFUNCTION blend = new BLENDFUNCTION {
                                BlendOp = AC.SRC_OVER,
                                BlendFlags = 0,
                                SourceConstantAlpha = opacity,
                                AlphaFormat = AC.SRC_ALPHA
                            };

                            Win32.UpdateLayeredWindow(Handle, screenDC.DangerousGetHandle(), location, memDC.DangerousGetHandle(), Point.Empty, 0, ref blend, ULW.ALPHA);
                        } finally {
                            // Cleanup runs only when GetHbitmap succeeded: the DC's previous
                            // object is selected back before the GDI bitmap that GetHbitmap
                            // created is deleted.
                            if(hBitmap != IntPtr.Zero) {
                                Win32.SelectObject(memDC.DangerousGetHandle(), hOldBitmap);
                                Win32.DeleteObject(hBitmap);
                            }
                        }
                    }
                }
            }

            #endregion
        }

        #endregion

        #region Class: AeroShadow

        /// <summary>
        /// Shadow that draws nothing itself. On each target activation, if supported, it turns on
        /// DWM non-client rendering for its own window and extends the frame into the client area
        /// by one pixel at the bottom, so DWM draws the window shadow. Its zero ShadowSize keeps it
        /// exactly over the target.
        /// </summary>
        private class AeroShadow : ShadowBase {
            #region Static Properties

            /// <summary>
            /// Requires both the system drop-shadow setting and DWM desktop composition to be on.
            /// ShadowSupported and RefreshShadow check this each time, so turning composition off
            /// can later make RefreshShadow throw.
            /// </summary>
            public static bool IsSupported {
                get { return (SystemInformation.IsDropShadowEnabled && DesktopWindowManager.IsCompositionEnabled); }
            }

            #endregion

            #region Constructors

            public AeroShadow(Form targetForm)
                : base(targetForm, Size.Empty, WS_EX.NOACTIVATE | WS_EX.TRANSPARENT) {
            }

            #endregion

            #region Methods

            /// <summary>
            /// Empty because this window is not created with WS_EX.LAYERED, so there is no layered
            /// bitmap to blank.
            /// </summary>
            protected override void ClearShadow() {
            }

            protected override void OnTargetFormActivated(EventArgs e) {
                if(IsSupported) {
                    DesktopWindowManager.DwmSetWindowAttribute(Handle, DesktopWindowManager.DWMNCRENDERINGPOLICY.ENABLED);
                    var margins = new DesktopWindowManager.MARGINS {cyBottomHeight = 1};
                    DesktopWindowManager.DwmExtendFrameIntoClientArea(Handle, ref margins);
                }
                base.OnTargetFormActivated(e);
            }

            /// <summary>
            /// Showing the window is all the painting needed; DWM draws the rest.
            /// </summary>
            protected override void PaintShadow() {
                Visible = true;
            }

            /// <summary>
            /// Ignores calls that set only width and height, such as assigning Size, so only calls
            /// that also give a position, like the Bounds assignments in ShadowBase, resize this
            /// window.
            /// </summary>
            protected override void SetBoundsCore(Int32 x, Int32 y, Int32 width, Int32 height, BoundsSpecified specified) {
                if(specified == (BoundsSpecified.Width | BoundsSpecified.Height)) {
                    return;
                }
                base.SetBoundsCore(x, y, width, height, specified);
            }

            #endregion
        }

        #endregion

        #region Class: DropShadow

        /// <summary>
        /// Shadow with a soft black blur, redrawn as a layered bitmap on each paint into a window
        /// 15 pixels larger than the target on every side.
        /// </summary>
        private class DropShadow : ShadowBase {
            #region Constants

            /// <summary>
            /// BLUR is the inward depth of the gradient and the largest corner diameter;
            /// SHADOW_SIZE is the margin around the target; SPREAD grows the outer rectangle by one
            /// pixel per side.
            /// </summary>
            private const Int32 BLUR = 40;
            private const Int32 SHADOW_SIZE = 15;
            private const int SPREAD = 1;

            #endregion

            #region Static Properties

            public static bool IsSupported {
                get { return true; }
            }

            #endregion

            #region Constructors

            public DropShadow(Form targetForm)
                : base(targetForm, new Size(SHADOW_SIZE, SHADOW_SIZE), WS_EX.LAYERED | WS_EX.TRANSPARENT | WS_EX.NOACTIVATE) {
            }

            #endregion

            #region Methods

            /// <summary>
            /// Canvas is the client size moved to (1,1). With SPREAD 1, the outer rectangle in
            /// CreateOutsetShadow becomes (0,0,W+2,H+2), so the bitmap and the layered window come
            /// out two pixels wider and taller than the client area.
            /// </summary>
            private Bitmap DrawBlurBorder() {
                return (Bitmap)CreateOutsetShadow(0, 0, BLUR, SPREAD, Color.Black, new Rectangle(1, 1, ClientRectangle.Width, ClientRectangle.Height));
            }

            /// <summary>
            /// Paints once on load so the shadow appears without waiting for a paint message.
            /// </summary>
            protected override void OnLoad(EventArgs e) {
                base.OnLoad(e);
                PaintShadow();
            }

            /// <summary>
            /// Replaces normal painting entirely: base.OnPaint is not called, and each paint
            /// message rebuilds and pushes the whole shadow bitmap.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e) {
                Visible = true;
                PaintShadow();
            }

            /// <summary>
            /// The bitmap is disposed as soon as SetBitmap has handed it to the layered window.
            /// </summary>
            protected override void PaintShadow() {
                using(Bitmap bitmap = DrawBlurBorder()) {
                    SetBitmap(bitmap, 255);
                }
            }

            #endregion

            #region Static Methods

            /// <summary>
            /// Builds the blur as a stack of nested rounded fills. The inner rectangle starts BLUR
            /// pixels inside the canvas and grows by one pixel per side each pass until it no
            /// longer fits inside the outer rectangle. With blur 40 and spread 1, the height
            /// difference goes 82, 80, …, 0, which is 42 passes. Transparency = difference / 82
            /// falls from 1 to 0; alpha = 200·t² and corner diameter = 40·(1 − t²) are taken from
            /// the previous pass. The fills overlap, so alpha builds up toward the middle and thins
            /// out at the edge.
            /// </summary>
            private static Image CreateOutsetShadow(Int32 hShadow, Int32 vShadow, Int32 blur, Int32 spread, Color color, Rectangle shadowCanvasArea) {
                Rectangle outerRectangle = shadowCanvasArea;
                Rectangle innerRectangle = shadowCanvasArea;

                innerRectangle.Offset(hShadow, vShadow);
                innerRectangle.Inflate(-blur, -blur);

                outerRectangle.Inflate(spread, spread);
                outerRectangle.Offset(hShadow, vShadow);

                Bitmap rawShadow = new Bitmap(outerRectangle.Width, outerRectangle.Height, PixelFormat.Format32bppArgb);
                try {
                    using(Graphics graphics = Graphics.FromImage(rawShadow)) {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        int currentBlur = 0;
                        do {
                            // t is 1.0 on the first pass (82/82) and 0 on the last, which gives
                            // alpha 200 at the inside and alpha 0 at the outer edge.
                            double transparency = (((double)(outerRectangle.Height - innerRectangle.Height)) / (blur * 2 + spread * 2));
                            Color shadowColor = Color.FromArgb((Int32)(200 * (transparency * transparency)), color);
                            Rectangle rectangle = innerRectangle;
                            // Moves the rectangle into bitmap coordinates, because the bitmap's
                            // origin is the outer rectangle's top-left corner, not the canvas
                            // origin.
                            rectangle.Offset(-outerRectangle.Left, -outerRectangle.Top);
                            DrawRoundedRectangle(graphics, rectangle, currentBlur, Pens.Transparent, shadowColor);
                            innerRectangle.Inflate(1, 1);
                            // The diameter for the next pass grows as t falls.
                            // DrawRoundedRectangle only fills once it is above 5, which happens
                            // when t is below about 0.92, so the first inner passes leave no
                            // paint.
                            currentBlur = (Int32)(blur * (1 - (transparency * transparency)));
                        } while(outerRectangle.Contains(innerRectangle));
                    }
                } catch {
                    rawShadow.Dispose();
                    throw;
                }
                return rawShadow;
            }

            /// <summary>
            /// Shrinks the bounds by the pen width rounded up (one pixel for Pens.Transparent).
            /// cornerRadius is used as the width and height of each corner arc's bounding box, so
            /// it is really a diameter. Corners of 5 or less get no fill, and the outline is drawn
            /// only when the pen is not the shared Pens.Transparent instance; that check compares
            /// object references.
            /// </summary>
            private static void DrawRoundedRectangle(Graphics g, Rectangle bounds, Int32 cornerRadius, Pen drawPen, Color fillColor) {
                Int32 strokeOffset = Convert.ToInt32(Math.Ceiling(drawPen.Width));
                bounds = Rectangle.Inflate(bounds, -strokeOffset, -strokeOffset);

                using(GraphicsPath gfxPath = new GraphicsPath()) {
                    if(cornerRadius > 0) {
                        gfxPath.AddArc(bounds.X, bounds.Y, cornerRadius, cornerRadius, 180, 90);
                        gfxPath.AddArc(bounds.X + bounds.Width - cornerRadius, bounds.Y, cornerRadius, cornerRadius, 270, 90);
                        gfxPath.AddArc(bounds.X + bounds.Width - cornerRadius, bounds.Y + bounds.Height - cornerRadius, cornerRadius, cornerRadius, 0, 90);
                        gfxPath.AddArc(bounds.X, bounds.Y + bounds.Height - cornerRadius, cornerRadius, cornerRadius, 90, 90);
                    } else {
                        gfxPath.AddRectangle(bounds);
                    }
                    gfxPath.CloseAllFigures();
                    if(cornerRadius > 5) {
                        using(SolidBrush fillBrush = new SolidBrush(fillColor)) {
                            g.FillPath(fillBrush, gfxPath);
                        }
                    }

                    if(drawPen != Pens.Transparent) {
                        using(Pen pen = new Pen(drawPen.Color)) {
                            pen.EndCap = pen.StartCap = LineCap.Round;
                            g.DrawPath(pen, gfxPath);
                        }
                    }
                }
            }

            #endregion
        }

        #endregion

        #region Class: FlatShadow

        /// <summary>
        /// Shadow made of two flat translucent black bands in a window 6 pixels larger than the
        /// target on each side.
        /// </summary>
        private class FlatShadow : ShadowBase {
            #region Constants

            /// <summary>
            /// Margin on each side between the target and this shadow window.
            /// </summary>
            private const Int32 SHADOW_SIZE = 6;

            #endregion

            #region Static Properties

            public static bool IsSupported {
                get { return true; }
            }

            #endregion

            #region Constructors

            public FlatShadow(Form targetForm)
                : base(targetForm, new Size(SHADOW_SIZE, SHADOW_SIZE), WS_EX.TRANSPARENT | WS_EX.NOACTIVATE | WS_EX.LAYERED) {
            }

            #endregion

            #region Methods

            /// <summary>
            /// Passes the negated ShadowSize as the offset, so CreateOutsetShadow deflates the
            /// canvas by offset − 1, which is −7 on each side for the 6-pixel shadow.
            /// </summary>
            private Bitmap CreateBlurBorder() {
                return (Bitmap)CreateOutsetShadow(Color.Black, new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height), new Point(-ShadowSize.Width, -ShadowSize.Height));
            }

            /// <summary>
            /// Paints once on load so the shadow appears without waiting for a paint message.
            /// </summary>
            protected override void OnLoad(EventArgs e) {
                base.OnLoad(e);
                PaintShadow();
            }

            /// <summary>
            /// As in DropShadow, base.OnPaint is not called, and every paint message rebuilds and
            /// pushes the bitmap.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e) {
                Visible = true;
                PaintShadow();
            }

            /// <summary>
            /// The bitmap is disposed as soon as SetBitmap has handed it to the layered window.
            /// </summary>
            protected override void PaintShadow() {
                using(Bitmap bitmap = CreateBlurBorder()) {
                    SetBitmap(bitmap, 255);
                }
            }

            #endregion

            #region Static Methods

            /// <summary>
            /// Fills the whole canvas with alpha 30 and then the inner rectangle with alpha 60 on
            /// top. The bitmap has exactly the canvas size, and it is disposed before the exception
            /// is rethrown if drawing fails.
            /// </summary>
            private static Image CreateOutsetShadow(Color color, Rectangle shadowCanvasArea, Point offset) {
                Rectangle outerRectangle = shadowCanvasArea;
                Rectangle innerRectangle = shadowCanvasArea.Deflate(offset.X - 1, offset.Y - 1, offset.X - 1, offset.Y - 1);

                Bitmap rawShadow = new Bitmap(outerRectangle.Width, outerRectangle.Height, PixelFormat.Format32bppArgb);
                try {
                    using(Graphics graphics = Graphics.FromImage(rawShadow)) {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        using(Brush outerBrush = new SolidBrush(Color.FromArgb(30, color))) {
                            graphics.FillRectangle(outerBrush, outerRectangle);
                        }

                        using(Brush innerBrush = new SolidBrush(Color.FromArgb(60, color))) {
                            graphics.FillRectangle(innerBrush, innerRectangle);
                        }
                    }
                } catch {
                    rawShadow.Dispose();
                    throw;
                }
                return rawShadow;
            }

            #endregion
        }

        #endregion

        #region Class: SuppressNcClickResizing

        /// <summary>
        /// Filter for WM_NCLBUTTONDOWN. It reports the message as suppressed only for a MetroForm
        /// whose SizeGripStyle is Hide and whose hit-test code in WParam equals 2.
        /// </summary>
        private class SuppressNcClickResizing : MessageFilterBase {
            #region Constructors

            public SuppressNcClickResizing()
                : base((int)WM.NCLBUTTONDOWN) {
            }

            #endregion

            #region Methods

            /// <summary>
            /// Handles whose MetroForm cannot be found are never suppressed.
            /// </summary>
            private bool NclButtonDown(ref Message m) {
                bool suppress = false;

                MetroForm form;
                if(MetroComponent.TryGetFromHandle(m.HWnd, out form)) {
                    suppress = ((form.SizeGripStyle == SizeGripStyle.Hide) && (((int)m.WParam) == 2));
                }

                return suppress;
            }

            /// <summary>
            /// Any other message gets false and is not suppressed.
            /// </summary>
            protected override bool PreFilterMessage(ref Message m) {
                bool suppress = false;

                switch(m.Msg) {
                    case (int)WM.NCLBUTTONDOWN:
                        suppress = NclButtonDown(ref m);
                        break;
                }

                return suppress;
            }

            #endregion
        }

        #endregion

        #region Class: SuppressFormDragging

        /// <summary>
        /// Filter for WM_SYSCOMMAND. It suppresses one command code, 0xF010, but only while the
        /// form is maximized.
        /// </summary>
        private class SuppressFormDragging : MessageFilterBase {
            #region Constructors

            public SuppressFormDragging()
                : base((int)WM.SYSCOMMAND) {
            }

            #endregion

            #region Methods

            protected override bool PreFilterMessage(ref Message m) {
                bool suppress = false;

                switch(m.Msg) {
                    case (int)WM.SYSCOMMAND:
                        suppress = WmSysCommand(ref m);
                        break;
                }

                return suppress;
            }

            private bool WmSysCommand(ref Message m) {
                bool suppress = false;

                MetroForm form;
                if(MetroComponent.TryGetFromHandle(m.HWnd, out form)) {
                    // The low four bits of a WM_SYSCOMMAND wParam are used by the system, so they
                    // are masked off before comparing the command.
                    suppress = ((form.WindowState == FormWindowState.Maximized) && ((((int)m.WParam) & 0xFFF0) == 0xF010));
                }

                return suppress;
            }

            #endregion
        }

        #endregion

        #region Class: UpdateMinMaxInfo

        /// <summary>
        /// Notifier that rewrites the MINMAXINFO of WM_GETMINMAXINFO, setting the maximized
        /// position and size and the largest drag size.
        /// </summary>
        private class UpdateMinMaxInfo : MessageNotifierBase {
            #region Constructors

            public UpdateMinMaxInfo()
                : base((int)WM.GETMINMAXINFO) {
            }

            #endregion

            #region Methods

            protected override void Notify(ref Message m) {
                switch(m.Msg) {
                    case (int)WM.GETMINMAXINFO:
                        WmGetMinMaxInfo(ref m);
                        break;
                }
            }

            /// <summary>
            /// When GetParent reports no window, the limits come from the screen, and only for
            /// handles that map to a MetroForm. Otherwise they come from the parent's client
            /// rectangle.
            /// </summary>
            private void WmGetMinMaxInfo(ref Message m) {
                IntPtr parentHandle = Win32.GetParent(m.HWnd);
                if(parentHandle == IntPtr.Zero) {
                    MetroForm form;
                    if(MetroComponent.TryGetFromHandle(m.HWnd, out form)) {
                        MINMAXINFO minMaxInfo = (MINMAXINFO)m.GetLParam(typeof(MINMAXINFO));

                        Screen screen = Screen.FromHandle(m.HWnd);
                        Rectangle screenBounds;
                        // OverlayTaskbar uses the full primary-screen bounds. Otherwise the work
                        // area's offset inside the current screen is added to the primary screen's
                        // origin. Example: a 1920×1080 primary screen with a 40-pixel taskbar at
                        // the top gives position (0,40) and size 1920×1040.
                        if(form.OverlayTaskbar) {
                            screenBounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                        } else {
                            screenBounds = new Rectangle {
                                X = System.Windows.Forms.Screen.PrimaryScreen.Bounds.X + Math.Abs(screen.Bounds.X - screen.WorkingArea.X),
                                Y = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Y + Math.Abs(screen.Bounds.Y - screen.WorkingArea.Y),
                                Height = screen.WorkingArea.Height,
                                Width = screen.WorkingArea.Width
                            };
                        }


                        // MaxTrackSize is set to the same size, so dragging the border cannot make
                        // the window larger than its maximized size.
                        minMaxInfo.MaxPosition = (POINT)screenBounds.Location;
                        minMaxInfo.MaxSize = (POINT)screenBounds.Size;
                        minMaxInfo.MaxTrackSize = (POINT)screenBounds.Size;

                        // Copies the edited structure back into the memory that LParam points to,
                        // since GetLParam only returned a copy.
                        Marshal.StructureToPtr(minMaxInfo, m.LParam, false);
                    }
                } else {
                    // For a window that has a parent, only the maximized position and size are set
                    // to the parent's client rectangle; MaxTrackSize is left unchanged.
                    MINMAXINFO minMaxInfo = (MINMAXINFO)m.GetLParam(typeof(MINMAXINFO));

                    Rectangle parentClientRect = Win32.GetClientRect(parentHandle);
                    minMaxInfo.MaxPosition = (POINT)parentClientRect.Location;
                    minMaxInfo.MaxSize = (POINT)parentClientRect.Size;

                    Marshal.StructureToPtr(minMaxInfo, m.LParam, false);
                }
            }

            #endregion
        }

        #endregion

        #region Class: UpdateRestoredWindowBounds

        /// <summary>
        /// Both a filter and a notifier for WM_WINDOWPOSCHANGED. PreFilterMessage stores the form's
        /// RestoreBounds and never suppresses the message. Notify writes whatever it last stored
        /// into Form's internal restored-bounds field through reflection.
        /// </summary>
        private class UpdateRestoredWindowBounds : MessageFilterBase, IMessageNotifier {
            #region Fields

            /// <summary>
            /// Per-router copy of the restore bounds, shared between the filter pass and the notify
            /// pass.
            /// </summary>
            private Rectangle _RestoreBounds;

            #endregion

            #region Constructors

            public UpdateRestoredWindowBounds()
                : base((int)WM.WINDOWPOSCHANGED) {
            }

            #endregion

            #region Methods

            public void Notify(ref Message m) {
                switch(m.Msg) {
                    case (int)WM.WINDOWPOSCHANGED:
                        NotifyWmWindowPosChanged(ref m);
                        break;
                }
            }

            private void NotifyWmWindowPosChanged(ref Message m) {
                MetroForm form;
                if(MetroComponent.TryGetFromHandle(m.HWnd, out form)) {
                    // Writes through the reflected restoredWindowBounds property of MetroForm, not
                    // through the public RestoreBounds property.
                    form.restoredWindowBounds = _RestoreBounds;
                }
            }

            protected override bool PreFilterMessage(ref Message m) {
                bool suppress = false;

                switch(m.Msg) {
                    case (int)WM.WINDOWPOSCHANGED:
                        suppress = WmWindowPosChanged(ref m);
                        break;
                }

                return suppress;
            }

            private bool WmWindowPosChanged(ref Message m) {
                MetroForm form;
                if(MetroComponent.TryGetFromHandle(m.HWnd, out form)) {
                    _RestoreBounds = form.RestoreBounds;
                }

                return false;
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Compared with MetroComparerProvider, so assigning an equal value raises no change.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds two values: the default set through MetroBorderThickness and the override set
        /// through BorderThickness. Value gives the one in effect.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        /// <summary>
        /// SystemShadow matches the CS.DROPSHADOW class style that CreateParams adds before the
        /// handle exists.
        /// </summary>
        private MetroFormShadowType _ShadowType = MetroFormShadowType.SystemShadow;
        /// <summary>
        /// Starts true so the first RefreshShadow after the handle is created applies the initial
        /// shadow type.
        /// </summary>
        private bool _ShadowIsDirty = true;
        private Boolean _DisplayText = true;
        private MessageRouter _MessageRouter;
        /// <summary>
        /// Holds the MetroPadding default, which DefaultPadding also returns.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        /// <summary>
        /// Set when header buttons are added or removed, to force a new layout in HeaderButtons.
        /// </summary>
        private bool _HeaderButtonsNeedLayout;
        /// <summary>
        /// _LayoutBorderThickness, _LayoutIsHandleCreated and _LayoutWidth remember the values of
        /// the last header layout; if any of them differs, the buttons are laid out again.
        /// </summary>
        private Padding _LayoutBorderThickness;
        private bool _LayoutIsHandleCreated;
        private int _LayoutWidth;
        private ContentAlignment _TextAlign;
        /// <summary>
        /// Compare-and-swap flag, holding STATE_NONE or STATE_REFRESHING, that stops RefreshShadow
        /// from running inside itself.
        /// </summary>
        private int _RefreshShadowState;
        /// <summary>
        /// Current ShadowBase window, or null for None or SystemShadow. It is swapped atomically by
        /// RefreshShadow and Dispose.
        /// </summary>
        private Form _ShadowForm;

        #endregion

        #region Events

        public event EventHandler TextAlignChanged;

        #endregion

        #region Constructors

        public MetroForm() {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// For forms shown in the taskbar, the style is created and brought up to date before the
        /// window parameters are built. WS_BORDER is removed and WS_MAXIMIZEBOX added even though
        /// FormBorderStyle is None. The class drop shadow is added only for SystemShadow; after the
        /// handle exists, RefreshShadow changes it on the live window class.
        /// </summary>
        protected override CreateParams CreateParams {
            get {

                if(ShowInTaskbar) {
                    EnsureStyle();
                    if(_Style.IsDirty) {
                        _Style.Ensure();
                    }
                }

                CreateParams createParams = base.CreateParams;
                createParams.Style &= ~(int)(WindowStyles.WS_BORDER);
                createParams.Style |= (int)(WindowStyles.WS_MAXIMIZEBOX);
                if(_ShadowType == MetroFormShadowType.SystemShadow) {
                    createParams.ClassStyle |= (int)CS.DROPSHADOW;
                }
                return createParams;
            }
        }

        /// <summary>
        /// Effective border thickness (override or default), used by header layout, NcCalcSize,
        /// NcHitTest and GetBounds.
        /// </summary>
        protected Padding CurrentBorderThickness {
            get { return BorderThickness; }
        }

        public BorderColors BorderColor {
            get { return _BorderColor; }
            set {
                if(!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value)) {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// OverridingValue runs before the comparison, so it is called even when the assigned
        /// thickness equals the current override. Only a real change calls
        /// OnBorderThicknessChanged.
        /// </summary>
        public Padding BorderThickness {
            get { return _BorderThickness.Value; }
            set {
                _BorderThickness.OverridingValue();
                if(_BorderThickness.OverrideValue != value) {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Sealed so the form's default padding is always MetroPadding.
        /// </summary>
        protected sealed override Padding DefaultPadding {
            get { return _Padding.DefaultValue; }
        }

        bool IMetroComponent.Focused {
            get { return Focused; }
        }
        /// <summary>
        /// Changes only the default. OnMetroBorderThicknessChanged passes it on only while no
        /// override is in effect.
        /// </summary>
        public Padding MetroBorderThickness {
            get { return _BorderThickness.DefaultValue; }
            set {
                if(_BorderThickness.DefaultValue != value) {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Changes only the default padding; OnMetroPaddingChanged raises PaddingChanged only while
        /// padding is not overridden.
        /// </summary>
        public Padding MetroPadding {
            get { return _Padding.DefaultValue; }
            set {
                if(_Padding.DefaultValue != value) {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }
        /// <summary>
        /// Null for top-level forms and for parents that are not metro components.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent {
            get { return Parent as IMetroComponent; }
        }

        MetroStyle IMetroComponent.Style {
            get {
                EnsureStyle();
                return Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion) {
            return GetBounds(portion);
        }

        /// <summary>
        /// Sealed so preferred size always comes from the form renderer.
        /// </summary>
        public sealed override Size GetPreferredSize(Size proposedSize) {
            return Renderer.GetPreferredSize(this, proposedSize);
        }
        void IMetroComponent.Invalidate(Rectangle r) {
            base.Invalidate(r);
        }

        void IMetroComponent.Invalidate() {
            base.Invalidate();
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground) {
            Render(graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics) {
            RenderBackground(graphics);
        }

        #endregion

        #region Events

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        #endregion
        MessageRouter IMetroControl.MessageRouter {
            get { return MessageRouter; }
        }
        /// <summary>
        /// When false, or when Text is empty, GetHeaderHeight ignores the caption text and the
        /// header is only as tall as the tallest button.
        /// </summary>
        [
            Category("Metro Appearance"),
            DefaultValue(true)
        ]
        public bool DisplayText {
            get { return _DisplayText; }
            set {
                if(_DisplayText != value) {
                    _DisplayText = value;
                    OnDisplayTextChanged();
                }
            }
        }
        /// <summary>
        /// Read only when WM_GETMINMAXINFO arrives. Setting it raises nothing and takes effect the
        /// next time the window asks for its limits, such as on the next maximize.
        /// </summary>
        private Boolean _OverlayTaskbar;
        public Boolean OverlayTaskbar {
            get { return _OverlayTaskbar; }
            set { _OverlayTaskbar = value; }
        }

        void IMetroNcComponent.RenderNc(Graphics graphics) {
            RenderNc(graphics);
        }
        /// <summary>
        /// Empty because header buttons are rendered through ChildNcRenderers in the non-client
        /// pass.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers {
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        Color IMetroRendered.CurrentBackColor {
            get { return BackColor; }
        }

        BorderColors IMetroRendered.CurrentBorderColor {
            get { return BorderColor; }
        }

        Padding IMetroRendered.CurrentBorderThickness {
            get { return CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor {
            get { return ForeColor; }
        }

        /// <summary>
        /// Passes changes to the style through OnDisplayFocusChanged only when the value actually
        /// changes.
        /// </summary>
        public bool DisplayFocus {
            get { return _DisplayFocus; }
            set {
                if(_DisplayFocus != value) {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }

        Font IMetroRenderedText.CurrentFont {
            get { return Font; }
        }
        /// <summary>
        /// A type that ShadowSupported rejects becomes None before the comparison; for example,
        /// AeroShadow with DWM composition off is stored as None. A real change marks the shadow
        /// dirty and refreshes it.
        /// </summary>
        [
            Category("Metro Appearance"),
            DefaultValue(MetroFormShadowType.SystemShadow)
        ]
        public MetroFormShadowType ShadowType {
            get { return _ShadowType; }
            set {
                if(!ShadowSupported(value)) {
                    value = MetroFormShadowType.None;
                }
                if(_ShadowType != value) {
                    _ShadowType = value;
                    OnShadowTypeChanged(value);
                }
            }
        }

        /// <summary>
        /// A change invalidates the form and raises TextAlignChanged through OnTextAlignChanged.
        /// </summary>
        [
            Category("Metro Appearance"),
            Browsable(true)
        ]
        public virtual ContentAlignment TextAlign {
            get { return _TextAlign; }
            set {
                if(_TextAlign != value) {
                    _TextAlign = value;
                    OnTextAlignChanged();
                }
            }
        }

        /// <summary>
        /// Any non-null MDI parent turns the shadow off, because ShadowSupported allows only None
        /// for MDI children.
        /// </summary>
        private void OnMdiParentChanged(Form value) {
            if(value != null) {
                ShadowType = MetroFormShadowType.None;
            }
        }

        protected virtual void OnShadowTypeChanged(MetroFormShadowType value) {
            _ShadowIsDirty = true;
            RefreshShadow();
        }

        /// <summary>
        /// Runs only once the shadow is dirty and the handle exists; OnHandleCreated makes the call
        /// that was put off. First the old shadow form is disposed, or if there is none, the window
        /// class's drop-shadow bit is cleared. Then the current type is checked again and its
        /// shadow is created. The dirty flag is cleared only on success, so an exception leaves it
        /// set for the next call, and the finally block always releases the state flag.
        /// </summary>
        private void RefreshShadow() {
            if(_ShadowIsDirty && IsHandleCreated) {
                if(Interlocked.CompareExchange(ref _RefreshShadowState, STATE_REFRESHING, STATE_NONE) == STATE_NONE) {
                    try {
                        Form @old = Interlocked.Exchange(ref _ShadowForm, null);


                        if(@old != null) {
                            @old.Dispose();


                        } else {
                            CS cs = Win32.GetClassStyle(Handle);


                            if((cs & CS.DROPSHADOW) == CS.DROPSHADOW) {
                                cs &= ~CS.DROPSHADOW;
                                Win32.SetClassStyle(Handle, cs);
                            }
                        }

                        // Support can change after ShadowType was set (for example, DWM
                        // composition turned off), so an unsupported type throws
                        // NotSupportedException here.
                        if(!ShadowSupported(_ShadowType)) {
                            throw new NotSupportedException();
                        }

                        switch(_ShadowType) {
                            case MetroFormShadowType.None:
                                break;
                            case MetroFormShadowType.Flat:
                                _ShadowForm = new FlatShadow(this);
                                break;
                            case MetroFormShadowType.DropShadow:
                                _ShadowForm = new DropShadow(this);
                                break;
                            case MetroFormShadowType.SystemShadow:
                                Win32.SetClassStyle(Handle, Win32.GetClassStyle(Handle) | CS.DROPSHADOW);
                                break;
                            case MetroFormShadowType.AeroShadow:
                                _ShadowForm = new AeroShadow(this);
                                break;
                            default:
                                throw new InvalidOperationException();
                        }


                        _ShadowIsDirty = false;
                    } finally {
                        Interlocked.Exchange(ref _RefreshShadowState, STATE_NONE);
                    }
                }
            }
        }


        /// <summary>
        /// MDI children only allow None. Flat and DropShadow are always supported on their own,
        /// SystemShadow needs nothing more, and AeroShadow depends on its runtime check. Unknown
        /// values throw ArgumentOutOfRangeException.
        /// </summary>
        private bool ShadowSupported(MetroFormShadowType value) {
            switch(value) {
                case MetroFormShadowType.None:
                    return true;
                case MetroFormShadowType.Flat:
                    return !IsMdiChild && FlatShadow.IsSupported;
                case MetroFormShadowType.DropShadow:
                    return !IsMdiChild && DropShadow.IsSupported;
                case MetroFormShadowType.SystemShadow:
                    return !IsMdiChild;
                case MetroFormShadowType.AeroShadow:
                    return !IsMdiChild && AeroShadow.IsSupported;
                default:
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
        }

        /// <summary>
        /// Hides Form.MdiParent so that assigning a parent also runs OnMdiParentChanged. The getter
        /// casts directly, so a parent that is not a MetroForm, set through IMetroForm.MdiParent,
        /// makes it throw InvalidCastException.
        /// </summary>
        public new MetroForm MdiParent {
            get { return (MetroForm)base.MdiParent; }
            set {
                if(base.MdiParent != value) {
                    base.MdiParent = value;
                    OnMdiParentChanged(value);
                }
            }
        }
        /// <summary>
        /// Reads and writes Form's internal restored bounds through the reflected field;
        /// UpdateRestoredWindowBounds is the only caller in this file.
        /// </summary>
        private Rectangle restoredWindowBounds {
            get { return (Rectangle)_RestoredWindowBoundsField.GetValue(this); }
            set { _RestoredWindowBoundsField.SetValue(this, value); }
        }
        /// <summary>
        /// Goes through EnsureMessageRouter, so reading the property creates the router if it does
        /// not exist yet.
        /// </summary>
        internal virtual MessageRouter MessageRouter {
            get {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }

        /// <summary>
        /// Shared default renderer; subclasses can override this to change how the form is measured
        /// and drawn.
        /// </summary>
        internal virtual IMetroMultiRenderer Renderer {
            get { return MetroFormRenderer.Default; }
        }

        /// <summary>
        /// Created on first read by EnsureStyle and hidden from the designer and serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal MetroStyle Style {
            get {
                EnsureStyle();
                return _Style;
            }
        }

        /// <summary>
        /// First brings the button set up to date, then lays it out again if the set changed or the
        /// handle, width or border changed since the last layout. Buttons are placed from the last
        /// to the first, right to left. Example: width 800, border 1 left and 1 right, buttons 46
        /// wide with no margins: right starts at 798, so Close goes at X 752, the next button at
        /// 706, and so on. Before the handle exists, width is treated as 0.
        /// </summary>
        private IEnumerable<MetroGlyphComponent> HeaderButtons {
            get {
                IList<MetroGlyphComponent> headerButtons = GetHeaderButtonsNoLayout();
                bool handleCreated = IsHandleCreated;
                var width = ((handleCreated) ? (Width) : (0));
                var borderThickness = CurrentBorderThickness;
                bool relayoutRequired = (_HeaderButtonsNeedLayout) || (IsHandleCreated != _LayoutIsHandleCreated) || ((width != _LayoutWidth) || (borderThickness != _LayoutBorderThickness));
                if(relayoutRequired) {
                    if(headerButtons.Count > 0) {
                        int right = width - borderThickness.Horizontal;
                        for(int i = headerButtons.Count - 1; i >= 0; i--) {
                            MetroGlyphComponent headerButton = headerButtons[i];

                            Rectangle bounds = new Rectangle(right - (headerButton.Width + headerButton.Margin.Right), borderThickness.Top + headerButton.Margin.Top, headerButton.Width, headerButton.Height);

                            headerButton.Bounds = bounds;

                            right = bounds.X - headerButton.Margin.Left;
                        }
                    }

                    _HeaderButtonsNeedLayout = false;
                    _LayoutIsHandleCreated = handleCreated;
                    _LayoutWidth = width;
                    _LayoutBorderThickness = borderThickness;
                }

                return headerButtons;
            }
        }
        IEnumerable<IMetroComponent> IMetroNcComponent.ChildNcRenderers {
            get { return HeaderButtons; }
        }

        /// <summary>
        /// Client area = proposed window rectangle minus border, minus Padding, minus a header band
        /// measured at the width inside the border.
        /// </summary>
        Rectangle IMetroNcComponent.NcCalcSize(Rectangle proposed) {
            Rectangle borderBounds = proposed.Deflate(CurrentBorderThickness);
            return borderBounds.Deflate(Padding).Deflate(0, GetHeaderHeight(borderBounds.Width), 0, 0);
        }

        /// <summary>
        /// The point is in window coordinates with the origin at the window's top-left corner. The
        /// checks run in order: outside the window gives NOWHERE; the header band gives BORDER over
        /// a header button and CAPTION elsewhere; with a hidden grip, the area below the header
        /// gives CLIENT and everything else BORDER, so there are no sizing edges; next comes the
        /// 20×20 bottom-right grip; last, the system resize band gives edge or corner codes.
        /// </summary>
        HT IMetroNcComponent.NcHitTest(Point point) {
            HT ht;


            Rectangle windowBounds = new Rectangle(Point.Empty, ((IsHandleCreated) ? (Win32.GetWindowRect(Handle).Size) : (Size)));


            if(!windowBounds.Contains(point)) {
                ht = HT.NOWHERE;
            } else {
                Rectangle borderBounds = windowBounds.Deflate(CurrentBorderThickness);


                Rectangle headerBounds = new Rectangle(borderBounds.X, borderBounds.Y, borderBounds.Width, GetHeaderHeight(windowBounds.Width));
                if(headerBounds.Contains(point)) {
                    ht = ((HeaderButtons.Any(x => x.Bounds.Contains(point))) ? (HT.BORDER) : (HT.CAPTION));
                } else if(SizeGripStyle == SizeGripStyle.Hide) {
                    ht = ((borderBounds.Deflate(0, headerBounds.Height, 0, 0).Contains(point)) ? (HT.CLIENT) : (HT.BORDER));
                } else if(borderBounds.Deflate(0, headerBounds.Height, 0, 0).IntersectAlign(_DefaultGripSize, ContentAlignment.BottomRight).Contains(point)) {
                    ht = HT.BOTTOMRIGHT;
                } else {
                    Rectangle insideBounds = windowBounds.Deflate(_SizingBordersPadding);
                    if(!insideBounds.Contains(point)) {
                        int flags = 0;
                        // Bit 1 means left, 4 right, 2 top and 8 bottom. Example: window 800×600
                        // with 4-pixel resize borders and point (2,3): X ≤ 4 sets 1 and Y ≤ 4 sets
                        // 2, so flags 3 gives TOPLEFT. A point outside insideBounds always sets at
                        // least one bit, so the 0 case cannot be reached from here.
                        flags = (((point.X <= insideBounds.X)) ? (flags | 0x1) : ((point.X >= insideBounds.Right) ? (flags | 0x4) : (flags)));
                        flags = (((point.Y <= insideBounds.Y)) ? (flags | 0x2) : ((point.Y >= insideBounds.Bottom) ? (flags | 0x8) : (flags)));
                        switch(flags) {
                            case 0x0:
                                throw new InvalidOperationException();
                            case 0x1:
                                ht = HT.LEFT;
                                break;
                            case 0x4:
                                ht = HT.RIGHT;
                                break;
                            case 0x2:
                                ht = HT.TOP;
                                break;
                            case 0x1 | 0x2:
                                ht = HT.TOPLEFT;
                                break;
                            case 0x4 | 0x2:
                                ht = HT.TOPRIGHT;
                                break;
                            case 0x8:
                                ht = HT.BOTTOM;
                                break;
                            case 0x1 | 0x8:
                                ht = HT.BOTTOMLEFT;
                                break;
                            case 0x4 | 0x8:
                                ht = HT.BOTTOMRIGHT;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    } else {
                        ht = HT.CLIENT;
                    }
                }
            }


            return ht;
        }
        /// <summary>
        /// Brings the tagged glyph components in the router, ordered by RenderIndex, in line with
        /// the glyphs GetTargetGlyphTypes asks for. Missing buttons are created, registered with
        /// the router and hooked to the click handler; existing ones get a new glyph and index;
        /// extra ones are removed from the end and disposed even if unhooking fails. Any added or
        /// removed button forces a new layout. Example: ControlBox and MaximizeBox on, MinimizeBox
        /// off, window not maximized gives [Maximize, Close].
        /// </summary>
        private IList<MetroGlyphComponent> GetHeaderButtonsNoLayout() {
            MessageRouter router = MessageRouter;

            IList<MetroGlyphComponent> headeButtons = router
                .OfType<MetroGlyphComponent>()
                .Where(x => Equals(x.Tag, HEADER_BUTTON_TAG))
                .OrderBy(x => x.RenderIndex)
                .ToList();

            GlyphType[] targetGlyphTypes = GetTargetGlyphTypes(this);

            int count = targetGlyphTypes.Length;
            for(int i = 0; i < count; i++) {
                MetroGlyphComponent headerButton;

                if(headeButtons.Count <= i) {
                    headerButton = new MetroGlyphComponent("*.HeaderButton", this) {
                        Tag = HEADER_BUTTON_TAG
                    };
                    headerButton.Click += OnNcHeaderButtonClick;

                    headeButtons.Insert(i, headerButton);
                    router.Add(headerButton);
                    _HeaderButtonsNeedLayout = true;
                } else {
                    headerButton = headeButtons[i];
                }

                headerButton.Glyph = targetGlyphTypes[i];
                headerButton.RenderIndex = i;
            }

            while(headeButtons.Count > count) {
                MetroGlyphComponent headerButton = headeButtons[count];
                try {
                    router.Remove(headerButton);
                    headeButtons.Remove(headerButton);
                    headerButton.Click -= OnNcHeaderButtonClick;
                } finally {
                    headerButton.Dispose();
                }

                _HeaderButtonsNeedLayout = true;
            }

            return headeButtons;
        }
        /// <summary>
        /// Buttons add up their preferred widths plus margins; the header height is the tallest
        /// button. If caption text is shown, it is measured in the width the buttons leave, with a
        /// floor of 30. Example: target width 800 with three 46-pixel buttons leaves 662 pixels for
        /// the text, and the taller of the text and the buttons wins. Because it calls
        /// GetHeaderButtonsNoLayout, this can create or dispose buttons.
        /// </summary>
        private int GetHeaderHeight(int targetWidth) {
            Size headerSize = new Size();
            foreach(IMetroGlyphComponent header in GetHeaderButtonsNoLayout()) {
                header.Style.SuspendValidation();
                Size headerBounds = header.GetPreferredSize(Size.Empty).Inflate(header.Margin);
                header.Style.ResumeValidation();

                headerSize.Width += headerBounds.Width;
                if(headerBounds.Height > headerSize.Height) {
                    headerSize.Height = headerBounds.Height;
                }
            }

            int height = headerSize.Height;
            if(DisplayText && !String.IsNullOrEmpty(Text)) {
                int display = Math.Max(targetWidth - headerSize.Width, 30);

                Size textBounds = TextRenderer.MeasureText(Text, Font, new Size(display, int.MaxValue));
                height = Math.Max(height, textBounds.Height);
            }

            return height;
        }
        /// <summary>
        /// Maps the clicked button's current glyph to a window action; a glyph not listed throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void OnNcHeaderButtonClick(object sender, EventArgs e) {
            MetroGlyphComponent component = (MetroGlyphComponent)sender;

            switch(component.Glyph) {
                case GlyphType.Close:
                    Close();
                    break;
                case GlyphType.Maximize:
                    OnMaximizeForm();
                    break;
                case GlyphType.Restore:
                    OnRestoreForm();
                    break;
                case GlyphType.Minimize:
                    OnMinimizeForm();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Overridable non-client paint hook that draws through the same renderer as RenderNc.
        /// </summary>
        protected virtual void OnNcPaint(Graphics graphics) {
            Renderer.RenderNc(this, graphics);
        }

        private static Padding GetSizingBorderPadding() {
            int x = SystemInformation.HorizontalResizeBorderThickness;
            int y = SystemInformation.VerticalResizeBorderThickness;

            return new Padding(x, y, x, y);
        }
        /// <summary>
        /// Order is Minimize, then Maximize or Restore depending on WindowState, then Close. Since
        /// HeaderButtons lays them out right to left from the last one, Close ends up at the right
        /// edge. Without ControlBox the list is empty and every header button is removed.
        /// </summary>
        private static GlyphType[] GetTargetGlyphTypes(MetroForm owner) {
            List<GlyphType> types = new List<GlyphType>();
            if(owner.ControlBox) {
                if(owner.MinimizeBox) {
                    types.Add(GlyphType.Minimize);
                }
                if(owner.MaximizeBox) {
                    types.Add((owner.WindowState == FormWindowState.Maximized) ? (GlyphType.Restore) : (GlyphType.Maximize));
                }
                types.Add(GlyphType.Close);
            }
            return types.ToArray();
        }
        /// <summary>
        /// The router wraps base.WndProc as its last handler. It is created in the constructor, so
        /// WndProc routes messages from the first one on. Creation also refuses to run while the
        /// form is being disposed.
        /// </summary>
        private void EnsureMessageRouter() {
            this.EnsureNotDisposed();

            if(_MessageRouter == null) {
                this.EnsureNotDisposing();

                _MessageRouter = new MessageRouter(base.WndProc) {
                    new UpdateMinMaxInfo(),
                    new UpdateRestoredWindowBounds(),
                    new SuppressFormDragging(),
                    new SuppressNcClickResizing(),
                    new RenderOnNcPaintFilter()
                };
            }
        }


        /// <summary>
        /// Creates the style the first time it is needed, after the not-disposed check.
        /// </summary>
        private void EnsureStyle() {
            this.EnsureNotDisposed();

            if(_Style == null) {
                _Style = new MetroStyle(this);
            }
        }
        /// <summary>
        /// Starts from the window size and peels off layers according to how far portion goes past
        /// None: the border first, then the header band (measured at the width inside the border),
        /// then Padding. This depends on the order of the MetroBoundsPortion values.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion) {
            Rectangle bounds = new Rectangle(Point.Empty, ((IsHandleCreated) ? (Win32.GetWindowRect(Handle).Size) : (Size)));
            if(portion > MetroBoundsPortion.None) {
                ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                if(portion > MetroBoundsPortion.Borders) {
                    ShapeHelper.DeflateTop(ref bounds, GetHeaderHeight(bounds.Width));
                    if(portion > MetroBoundsPortion.Padding) {
                        ShapeHelper.Deflate(ref bounds, Padding);
                    }
                }
            }
            return bounds;
        }
        /// <summary>
        /// Turns on user-painted, double-buffered drawing and sets the form to have no system
        /// border. The message router is created last.
        /// </summary>
        private void InitializeComponent() {
            base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            base.FormBorderStyle = FormBorderStyle.None;

            EnsureMessageRouter();
        }

        /// <summary>
        /// Asks Win32 to make this the foreground window before the Activated event is raised.
        /// </summary>
        protected override void OnActivated(EventArgs e) {
            Win32.SetForegroundWindow(Handle);
            base.OnActivated(e);
        }

        protected virtual void OnBorderColorChanged(BorderColors value) {
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value) {
            Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// Closing any form other than a MetroTaskWindow calls MetroTaskWindow.ForceClose before
        /// the usual closing handling.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            if(!(this is MetroTaskWindow)) {
                MetroTaskWindow.ForceClose();
            }
            base.OnClosing(e);
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e) {
            EventHandler<MetroPaintEventArgs> eh = CustomPaint;
            if(eh != null) {
                eh(this, e);
            }
        }

        /// <summary>
        /// Background handlers are skipped if the event was already handled.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e) {
            var eh = CustomPaintBackground;
            if(!e.Handled && eh != null) {
                eh(this, e);
            }
        }

        /// <summary>
        /// Drops TopMost whenever the form loses activation.
        /// </summary>
        protected override void OnDeactivate(EventArgs e) {
            base.OnDeactivate(e);
            TopMost = false;
        }

        protected virtual void OnDisplayFocusChanged() {
            Style.OnDisplayFocusChanged();
        }

        protected virtual void OnDisplayTextChanged() {
        }

        /// <summary>
        /// Keeps the style's Disabled state in step with Enabled.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            SetControlStates(MetroControlStates.Disabled, !Enabled);
        }

        /// <summary>
        /// Applies the shadow that was put off until now, because RefreshShadow needs a window
        /// handle.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            RefreshShadow();
        }

        /// <summary>
        /// Centering runs only outside design mode. CenterScreen on an MDI child centers it in its
        /// parent, and other start positions are left to the base behavior.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            if(!this.IsDesignMode()) {
                switch(StartPosition) {
                    case FormStartPosition.CenterParent:
                        CenterToParent();
                        break;
                    case FormStartPosition.CenterScreen:
                        if(IsMdiChild) {
                            CenterToParent();
                        } else {
                            CenterToScreen();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the command synchronously, then invalidates the non-client area so the header is
        /// repainted; the next header query swaps Maximize for Restore.
        /// </summary>
        protected virtual void OnMaximizeForm() {
            Win32.SendMessage(Handle, WM.SYSCOMMAND, (IntPtr)0xF030, IntPtr.Zero);
            Handle.InvalidateNc(GetBounds(MetroBoundsPortion.Borders));
        }
        /// <summary>
        /// A default change reaches OnBorderThicknessChanged only while no override is in effect.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value) {
            if(!_BorderThickness.ValueOverrided) {
                OnBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Raises PaddingChanged for a new default only while padding is not overridden.
        /// </summary>
        protected virtual void OnMetroPaddingChanged() {
            if(!_Padding.ValueOverrided) {
                OnPaddingChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Sends the command synchronously; no repaint of the non-client area follows.
        /// </summary>
        protected virtual void OnMinimizeForm() {
            Win32.SendMessage(Handle, WM.SYSCOMMAND, (IntPtr)0xF020, IntPtr.Zero);
        }

        /// <summary>
        /// CustomPaint handlers get the first chance. If none of them handle it, background
        /// handlers run, and the renderer paints with renderBackground true only when no background
        /// handler handled it. base.OnPaint is not called, so the standard Paint event is not
        /// raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            using(MetroPaintEventArgs mpea = new MetroPaintEventArgs(e)) {
                OnCustomPaint(mpea);
                if(!mpea.Handled) {
                    OnCustomPaintBackground(mpea);
                    Render(e.Graphics, !mpea.Handled);
                    mpea.Handled = true;
                }
            }
        }
        /// <summary>
        /// Background handlers can stop the renderer's background. base.OnPaintBackground is not
        /// called.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            using(MetroPaintEventArgs mpea = new MetroPaintEventArgs(e)) {
                OnCustomPaintBackground(mpea);
                if(!mpea.Handled) {
                    Renderer.RenderBackground(this, e.Graphics);
                    mpea.Handled = true;
                }
            }
        }
        /// <summary>
        /// Sends the command synchronously, then invalidates the non-client area so the header's
        /// Restore glyph can turn back into Maximize.
        /// </summary>
        protected virtual void OnRestoreForm() {
            Win32.SendMessage(Handle, WM.SYSCOMMAND, (IntPtr)0xF120, IntPtr.Zero);
            Handle.InvalidateNc(GetBounds(MetroBoundsPortion.Borders));
        }

        /// <summary>
        /// Repaints the form before raising TextAlignChanged.
        /// </summary>
        protected virtual void OnTextAlignChanged() {
            Invalidate();
            EventHandler eh = TextAlignChanged;
            if(eh != null) {
                eh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Repaints the form after a text change.
        /// </summary>
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected void Render(Graphics graphics, bool renderBackground) {
            Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics) {
            Renderer.RenderBackground(this, graphics);
        }

        protected void RenderNc(Graphics graphics) {
            Renderer.RenderNc(this, graphics);
        }

        /// <summary>
        /// Passes control state changes to the style, which EnsureStyle creates if needed.
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, bool add) {
            Style.SetControlStates(value, add);
        }

        /// <summary>
        /// While the router exists, every message goes through its filters and notifiers and ends
        /// at base.WndProc. After Dispose sets it to null, messages go straight to the base.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if(_MessageRouter != null) {
                _MessageRouter.RouteMessage(ref m);
            } else {
                base.WndProc(ref m);
            }
        }



        /// <summary>
        /// Only refreshes the style and router that already exist; it never creates them.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged() {
            if(_Style != null) {
                _Style.InvalidateTheme();
            }
            if(_MessageRouter != null) {
                _MessageRouter.OnRelayThemeChanged();
            }
        }

        /// <summary>
        /// The router is swapped out first so that WndProc falls back to the base from then on.
        /// Every glyph component in it is unhooked from the click handler before the router is
        /// disposed, and the shadow form is swapped out and disposed last.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                MessageRouter mr = Interlocked.Exchange(ref _MessageRouter, null);
                if(mr != null) {

                    foreach(MetroGlyphComponent header in mr.OfType<MetroGlyphComponent>()) {
                        header.Click -= OnNcHeaderButtonClick;
                    }
                    mr.Dispose();
                }
                Form shadow = Interlocked.Exchange(ref _ShadowForm, null);
                if(shadow != null) {
                    shadow.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #region IMetroForm implementation

        /// <summary>
        /// Explicit interface members from here on pass straight through to the Form members with
        /// the same names, with no extra checks.
        /// </summary>
        IButtonControl IMetroForm.AcceptButton {
            get { return AcceptButton; }
            set { AcceptButton = value; }
        }

        Form IMetroForm.ActiveMdiChild {
            get { return ActiveMdiChild; }
        }

        bool IMetroForm.AllowTransparency {
            get { return AllowTransparency; }
            set { AllowTransparency = value; }
        }

        AutoSizeMode IMetroForm.AutoSizeMode {
            get { return AutoSizeMode; }
            set { AutoSizeMode = value; }
        }

        IButtonControl IMetroForm.CancelButton {
            get { return CancelButton; }
            set { CancelButton = value; }
        }

        bool IMetroForm.ControlBox {
            get { return ControlBox; }
            set { ControlBox = value; }
        }

        Rectangle IMetroForm.DesktopBounds {
            get { return DesktopBounds; }
            set { DesktopBounds = value; }
        }

        Point IMetroForm.DesktopLocation {
            get { return DesktopLocation; }
            set { DesktopLocation = value; }
        }

        bool IMetroForm.HelpButton {
            get { return HelpButton; }
            set { HelpButton = value; }
        }

        Icon IMetroForm.Icon {
            get { return Icon; }
            set { Icon = value; }
        }

        bool IMetroForm.IsMdiChild {
            get { return IsMdiChild; }
        }

        bool IMetroForm.IsMdiContainer {
            get { return IsMdiContainer; }
            set { IsMdiContainer = value; }
        }

        bool IMetroForm.IsRestrictedWindow {
            get { return IsRestrictedWindow; }
        }

        bool IMetroForm.KeyPreview {
            get { return KeyPreview; }
            set { KeyPreview = value; }
        }

        MenuStrip IMetroForm.MainMenuStrip {
            get { return MainMenuStrip; }
            set { MainMenuStrip = value; }
        }

        bool IMetroForm.MaximizeBox {
            get { return MaximizeBox; }
            set { MaximizeBox = value; }
        }

        Form[] IMetroForm.MdiChildren {
            get { return MdiChildren; }
        }

        /// <summary>
        /// Sets base.MdiParent directly, so unlike the public MdiParent setter it does not run
        /// OnMdiParentChanged, and the shadow type is not reset.
        /// </summary>
        Form IMetroForm.MdiParent {
            get { return base.MdiParent; }
            set { base.MdiParent = value; }
        }

        MainMenu IMetroForm.Menu {
            get { return Menu; }
            set { Menu = value; }
        }

        MainMenu IMetroForm.MergedMenu {
            get { return MergedMenu; }
        }

        bool IMetroForm.MinimizeBox {
            get { return MinimizeBox; }
            set { MinimizeBox = value; }
        }

        bool IMetroForm.Modal {
            get { return Modal; }
        }

        double IMetroForm.Opacity {
            get { return Opacity; }
            set { Opacity = value; }
        }

        Form[] IMetroForm.OwnedForms {
            get { return OwnedForms; }
        }

        Form IMetroForm.Owner {
            get { return Owner; }
            set { Owner = value; }
        }

        Rectangle IMetroForm.RestoreBounds {
            get { return RestoreBounds; }
        }

        bool IMetroForm.ShowIcon {
            get { return ShowIcon; }
            set { ShowIcon = value; }
        }

        bool IMetroForm.ShowInTaskbar {
            get { return ShowInTaskbar; }
            set { ShowInTaskbar = value; }
        }

        SizeGripStyle IMetroForm.SizeGripStyle {
            get { return SizeGripStyle; }
            set { SizeGripStyle = value; }
        }

        FormStartPosition IMetroForm.StartPosition {
            get { return StartPosition; }
            set { StartPosition = value; }
        }

        bool IMetroForm.TopLevel {
            get { return TopLevel; }
            set { TopLevel = value; }
        }

        bool IMetroForm.TopMost {
            get { return TopMost; }
            set { TopMost = value; }
        }

        Color IMetroForm.TransparencyKey {
            get { return TransparencyKey; }
            set { TransparencyKey = value; }
        }

        FormWindowState IMetroForm.WindowState {
            get { return WindowState; }
            set { WindowState = value; }
        }

        /// <summary>
        /// Container, scrollable-control and control members below forward the same way to the
        /// inherited properties.
        /// </summary>
        AutoScaleMode IMetroContainerControl.AutoScaleMode {
            get { return AutoScaleMode; }
            set { AutoScaleMode = value; }
        }

        Form IMetroContainerControl.ParentForm {
            get { return ParentForm; }
        }

        Size IMetroScrollableControl.AutoScrollMargin {
            get { return AutoScrollMargin; }
            set { AutoScrollMargin = value; }
        }

        Size IMetroScrollableControl.AutoScrollMinSize {
            get { return AutoScrollMinSize; }
            set { AutoScrollMinSize = value; }
        }

        Point IMetroScrollableControl.AutoScrollPosition {
            get { return AutoScrollPosition; }
            set { AutoScrollPosition = value; }
        }

        ScrollableControl.DockPaddingEdges IMetroScrollableControl.DockPadding {
            get { return DockPadding; }
        }

        HScrollProperties IMetroScrollableControl.HorizontalScroll {
            get { return HorizontalScroll; }
        }

        VScrollProperties IMetroScrollableControl.VerticalScroll {
            get { return VerticalScroll; }
        }

        bool IMetroControl.CanFocus {
            get { return CanFocus; }
        }

        bool IMetroControl.CanSelect {
            get { return CanSelect; }
        }

        bool IMetroControl.Capture {
            get { return Capture; }
        }

        bool IMetroControl.CausesValidation {
            get { return CausesValidation; }
            set { CausesValidation = value; }
        }

        Rectangle IMetroControl.ClientRectangle {
            get { return ClientRectangle; }
        }

        Size IMetroControl.ClientSize {
            get { return ClientSize; }
            set { ClientSize = value; }
        }

        IContainer IMetroControl.Container {
            get { return Container; }
        }

        bool IMetroControl.ContainsFocus {
            get { return ContainsFocus; }
        }

        Control.ControlCollection IMetroControl.Controls {
            get { return Controls; }
        }

        bool IMetroControl.Created {
            get { return Created; }
        }

        bool IMetroControl.Disposing {
            get { return Disposing; }
        }

        bool IMetroControl.HasChildren {
            get { return HasChildren; }
        }

        bool IMetroControl.IsHandleCreated {
            get { return IsHandleCreated; }
        }

        string IMetroControl.Name {
            get { return Name; }
            set { Name = value; }
        }

        Control IMetroControl.Parent {
            get { return Parent; }
            set { Parent = value; }
        }

        Size IMetroControl.PreferredSize {
            get { return PreferredSize; }
        }

        Region IMetroControl.Region {
            get { return Region; }
            set { Region = value; }
        }

        int IMetroControl.TabIndex {
            get { return TabIndex; }
            set { TabIndex = value; }
        }

        bool IMetroControl.TabStop {
            get { return TabStop; }
            set { TabStop = value; }
        }

        object IMetroControl.Tag {
            get { return Tag; }
            set { Tag = value; }
        }

        bool IMetroControl.UseWaitCursor {
            get { return UseWaitCursor; }
            set { UseWaitCursor = value; }
        }

        /// <summary>
        /// Subscribing through IMetroComponent attaches to the form's own VisibleChanged event.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IMetroComponent.Enabled {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IMetroComponent.IsDisposed {
            get { return IsDisposed; }
        }

        Padding IMetroComponent.Margin {
            get { return Margin; }
            set { Margin = value; }
        }

        Padding IMetroComponent.Padding {
            get { return Padding; }
            set { Padding = value; }
        }

        bool IMetroComponent.Visible {
            get { return Visible; }
            set { Visible = value; }
        }

        /// <summary>
        /// Coordinate conversions and layout suspension forward to the Control methods with the
        /// same names.
        /// </summary>
        Point IMetroComponent.PointToClient(Point a) { return PointToClient(a); }

        Point IMetroComponent.PointToScreen(Point a) { return PointToScreen(a); }

        Rectangle IMetroComponent.RectangleToClient(Rectangle a) { return RectangleToClient(a); }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle a) { return RectangleToScreen(a); }

        void IMetroComponent.ResumeLayout() { ResumeLayout(); }

        void IMetroComponent.SuspendLayout() { SuspendLayout(); }

        /// <summary>
        /// IMetroPosition members read and write the form's own position and size properties.
        /// </summary>
        int IMetroPosition.Bottom {
            get { return Bottom; }
        }

        int IMetroPosition.Height {
            get { return Height; }
            set { Height = value; }
        }

        int IMetroPosition.Left {
            get { return Left; }
            set { Left = value; }
        }

        Point IMetroPosition.Location {
            get { return Location; }
            set { Location = value; }
        }

        int IMetroPosition.Right {
            get { return Right; }
        }

        Size IMetroPosition.Size {
            get { return Size; }
            set { Size = value; }
        }

        int IMetroPosition.Top {
            get { return Top; }
            set { Top = value; }
        }

        int IMetroPosition.Width {
            get { return Width; }
            set { Width = value; }
        }
        #endregion
    }



}
