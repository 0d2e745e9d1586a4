/*
 * Paints a Metro component's background: a solid back colour, an optional background image placed
 * by its ImageLayout, and, where the back colour is not fully opaque, whatever lies behind the
 * component. The public Render overloads gather the image and a transparent-background renderer,
 * then pass everything to one private Render, which decides whether the back colour must be
 * painted under the image. Painting what is behind the component is handed to a small strategy
 * hierarchy. A visual-styles renderer asks the theme API to draw the parent window's background.
 * Two non-visual-styles renderers repaint a Metro parent or a WinForms parent control, shifted
 * into the owner's coordinates. A null renderer reports that it cannot paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using FontStyle = System.Drawing.FontStyle;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal static class BackgroundRendering
    {
        #region Methods

        #region Static methods

        /// <summary>
        /// Computes where the image lands inside bounds. None keeps the bounds origin and the image
        /// size, while Tile and Stretch fill bounds. Center centres the image only along an axis
        /// where bounds is larger: bounds 100x60 and image 40x20 give X=30 and Y=20. Zoom scales by
        /// the smaller ratio: bounds 200x100 and image 100x100 give ratios 2 and 1, so the else
        /// branch gives height 100, width 100 and X=50.
        /// </summary>
        private static Rectangle GetBackgroundImageBounds(Rectangle bounds, Size imageSize, ImageLayout imageLayout)
        {
            var result = bounds;
            switch(imageLayout)
            {
                case ImageLayout.None:
                    result.Size = imageSize;
                    break;
                case ImageLayout.Tile:
                case ImageLayout.Stretch:
                    result.Size = bounds.Size;
                    break;
                case ImageLayout.Center:
                    result.Size = imageSize;
                    if(bounds.Width > result.Width) { result.X = (bounds.Width - result.Width) / 2; }
                    if(bounds.Height > result.Height) { result.Y = (bounds.Height - result.Height) / 2; }
                    break;
                case ImageLayout.Zoom:
                    var widthRatio = bounds.Width / (float) imageSize.Width;
                    var heightRatio = bounds.Height / (float) imageSize.Height;
                    if(widthRatio < heightRatio)
                    {
                        result.Width = bounds.Width;
                        // The added 0.5 rounds the scaled size to the nearest pixel before the int
                        // cast truncates it.
                        result.Height = (int) (imageSize.Height * widthRatio + 0.5);
                        if(bounds.Y >= 0) { result.Y = (bounds.Height - result.Height) / 2; }
                    }
                    else
                    {
                        result.Height = bounds.Height;
                        result.Width = (int) (imageSize.Width * heightRatio + 0.5);
                        if(bounds.X >= 0) { result.X = (bounds.Width - result.Width) / 2; }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// OnPaint is protected on Control, so it is called by name through MetroMemberInfoCache;
        /// the non-visual-styles control renderer uses this to make a parent control repaint
        /// itself.
        /// </summary>
        private static void InvokePaint(Control value, PaintEventArgs e) { MetroMemberInfoCache.InvokeMethod(value, "OnPaint", new object[] { e }); }

        private static void InvokePaintBackground(Control value, PaintEventArgs e) { MetroMemberInfoCache.InvokeMethod(value, "OnPaintBackground", new object[] { e }); }

        /// <summary>
        /// Paints with the owner's current colours and its own background image, using bounds as
        /// both destination and clip. Child components get the Empty renderer, so nothing behind
        /// them is painted and only a non-transparent back colour is drawn.
        /// </summary>
        public static void Render([NotNull] Graphics graphics, [NotNull] IMetroComponent owner, Rectangle bounds, bool isChildComponent)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            Image image;
            ImageLayout imageLayout;
            // Without an image, the layout is reset to None so the private Render takes the plain
            // back-colour path.
            if(!TryGetBackgroundImage(owner, out imageLayout, out image)) { image = null; imageLayout = ImageLayout.None; }
            var transparentBackgroundRenderer = isChildComponent ? TransparentBackgroundRendererBase.Empty : TransparentBackgroundRendererBase.FromOwner(owner);
            Render(graphics, owner, transparentBackgroundRenderer, owner.CurrentBackColor, owner.CurrentForeColor, image, imageLayout, bounds, bounds);
        }

        /// <summary>
        /// Caller supplies the colours, image and clip, while the renderer for what lies behind is
        /// still looked up from the owner's own parent.
        /// </summary>
        public static void Render([NotNull] Graphics graphics, [NotNull] IMetroComponent owner, Color backColor, Color foreColor, [CanBeNull] Image image, ImageLayout imageLayout, Rectangle bounds, Rectangle clipBounds)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            Render(graphics, owner, TransparentBackgroundRendererBase.FromOwner(owner), backColor, foreColor, image, imageLayout, bounds, clipBounds);
        }

        /// <summary>
        /// An explicitly given parent is used for the behind-painting instead of the owner's
        /// MetroParent, with the owner's own background image.
        /// </summary>
        public static void Render([NotNull] Graphics graphics, [NotNull] IMetroComponent owner, [CanBeNull] IMetroComponent parent, Color backColor, Color foreColor, Rectangle bounds, Rectangle clipBounds)
        {
            Image image;
            ImageLayout imageLayout;
            if(!TryGetBackgroundImage(owner, out imageLayout, out image)) { image = null; imageLayout = ImageLayout.None; }
            Render(graphics, owner, TransparentBackgroundRendererBase.FromOwnerAndParent(owner, parent), backColor, foreColor, image, imageLayout, bounds, clipBounds);
        }

        /// <summary>
        /// Every public overload ends here. The back colour is painted when there is no image, when
        /// the image has alpha, or when the laid-out image does not cover the whole clip. For
        /// example, a 40x20 image centred in a 100x60 clip intersects to a smaller rectangle, so
        /// the back colour is painted first and the image is drawn over it.
        /// </summary>
        private static void Render([NotNull] Graphics graphics, [NotNull] IMetroComponent owner, TransparentBackgroundRendererBase transparentBackgroundRenderer, Color backColor, Color foreColor, [CanBeNull] Image image, ImageLayout imageLayout, Rectangle bounds, Rectangle clipBounds)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            if(graphics == null) { throw new ArgumentNullException("graphics"); }
            if(image == null) { RenderBackColor(graphics, owner, transparentBackgroundRenderer, backColor, bounds); }
            else
            {
                if(ImageRendering.ImageHasAlpha(image) || clipBounds != Rectangle.Intersect(GetBackgroundImageBounds(bounds, image.Size, imageLayout), clipBounds))
                {
                    RenderBackColor(graphics, owner, transparentBackgroundRenderer, backColor, bounds);
                }
                // Color.Transparent is passed as the image's fill colour because the back colour,
                // where needed, was already painted above.
                RenderBackgroundImage(graphics, owner.Style.Theme, foreColor, Color.Transparent, image, imageLayout, bounds, clipBounds, Point.Empty);
            }
        }

        /// <summary>
        /// Order matters: what lies behind is painted first, then the back colour is filled over it
        /// so a translucent colour blends with it. Alpha 128 does both steps, 255 does only the
        /// fill, and 0 does only the behind-painting. Checking CanRenderBackground keeps
        /// NullRenderer.Render, which throws, from being called.
        /// </summary>
        private static void RenderBackColor([NotNull] Graphics graphics, [NotNull] IMetroComponent owner, [NotNull] TransparentBackgroundRendererBase transparentBackgroundRenderer, Color backColor, Rectangle bounds)
        {
            if(graphics == null) { throw new ArgumentNullException("graphics"); }
            if(owner == null) { throw new ArgumentNullException("owner"); }
            if(transparentBackgroundRenderer == null) { throw new ArgumentNullException("transparentBackgroundRenderer"); }
            if(backColor.A < 255 && transparentBackgroundRenderer.CanRenderBackground) { transparentBackgroundRenderer.Render(graphics, bounds, null); }
            if(backColor.A > 0) { ShapeRendering.RenderFilledRectangle(graphics, owner.Style.Theme, backColor, bounds); }
        }

        /// <summary>
        /// Draws the image with attributes derived from the theme and the fore colour. Tile fills
        /// the clip with a texture brush built from an attributed copy of the image. The other
        /// layouts place the image with GetBackgroundImageBounds and draw only the part inside the
        /// clip.
        /// </summary>
        private static void RenderBackgroundImage([NotNull] Graphics graphics, [NotNull] MetroTheme theme, Color foreColor, Color backColor, [NotNull] Image image, ImageLayout layout, Rectangle destRect, Rectangle clipRect, Point scrollOffset)
        {
            if(theme == null) { throw new ArgumentNullException("theme"); }
            if(image == null) { throw new ArgumentNullException("image"); }
            if(graphics == null) { throw new ArgumentNullException("graphics"); }
            var imageAttributes = ImageRendering.GetImageAttributes(image, theme, foreColor);
            if(layout == ImageLayout.Tile)
            {
                // Both the attributed copy and the brush are disposed when the tile fill ends.
                using(var tempImage = ImageRendering.ApplyImageAttributes(image, imageAttributes))
                using(var textureBrush = new TextureBrush(tempImage, WrapMode.Tile))
                {
                    // The only call in this file passes Point.Empty, so the brush transform is
                    // left unchanged there.
                    if(scrollOffset != Point.Empty)
                    {
                        var transform = textureBrush.Transform;
                        transform.Translate(scrollOffset.X, scrollOffset.Y);
                        textureBrush.Transform = transform;
                    }
                    graphics.FillRectangle(textureBrush, clipRect);
                }
            }
            else
            {
                var imageBounds = GetBackgroundImageBounds(destRect, image.Size, layout);
                Brush brush;
                // The clip is filled first only when the theme yields a brush for the given back
                // colour.
                if((MetroThemeExtends.TryGetCachedVisibleBrush(theme, backColor, out brush))) { graphics.FillRectangle(brush, clipRect); }
                ImageAttributes wrappedImageAttributes = null;
                try
                {
                    int imageOffsetX = 0, imageOffsetY = 0;
                    int width, height;
                    var intersectedBounds = imageBounds;
                    // When the whole placed image is visible, the full source image is drawn. Its
                    // wrap mode is set on a clone, so the attributes returned by
                    // GetImageAttributes are left unchanged, and the clone is disposed in the
                    // finally block.
                    if(clipRect.Contains(intersectedBounds))
                    {
                        wrappedImageAttributes = (ImageAttributes) imageAttributes.Clone();
                        wrappedImageAttributes.SetWrapMode(WrapMode.TileFlipXY); // Seems more exact than WrapMode.Tile
                        imageAttributes = wrappedImageAttributes;
                        width = image.Width;
                        height = image.Height;
                    }
                    else
                    {
                        // Otherwise only the visible part is drawn, so the source rectangle is cut
                        // down to match the intersected destination.
                        intersectedBounds.Intersect(clipRect);
                        switch(layout)
                        {
                            case ImageLayout.None:
                                // For None the image is drawn unscaled from the bounds origin, so
                                // the source offset is the visible part's distance from that origin.
                                imageOffsetX = intersectedBounds.X - imageBounds.X;
                                imageOffsetY = intersectedBounds.Y - imageBounds.Y;
                                width = intersectedBounds.Width;
                                height = intersectedBounds.Height;
                                break;
                            case ImageLayout.Zoom:
                            case ImageLayout.Stretch:
                                // The image is scaled to the image bounds, so the visible part is
                                // mapped back to image pixels.
                                imageOffsetX = (intersectedBounds.X - imageBounds.X) * image.Width / Math.Max(1, imageBounds.Width);
                                imageOffsetY = (intersectedBounds.Y - imageBounds.Y) * image.Height / Math.Max(1, imageBounds.Height);
                                width = intersectedBounds.Width * image.Width / Math.Max(1, imageBounds.Width);
                                height = intersectedBounds.Height * image.Height / Math.Max(1, imageBounds.Height);
                                break;
                            // Center reaches this case and, like None, is drawn unscaled; Tile
                            // never gets here.
                            default:
                                imageOffsetX = intersectedBounds.X - imageBounds.X;
                                imageOffsetY = intersectedBounds.Y - imageBounds.Y;
                                width = intersectedBounds.Width;
                                height = intersectedBounds.Height;
                                break;
                        }
                    }
                    // Maps the source pixel rectangle onto intersectedBounds, scaling it when the
                    // two sizes differ.
                    graphics.DrawImage(image, intersectedBounds, imageOffsetX, imageOffsetY, width, height, GraphicsUnit.Pixel, imageAttributes);
                }
                finally { if(wrappedImageAttributes != null) { wrappedImageAttributes.Dispose(); } }
            }
        }

        /// <summary>
        /// Reads the protected Control property by name; a parent control's value decides whether a
        /// visual-styles renderer is created for its child.
        /// </summary>
        private static bool RenderTransparencyWithVisualStyles(Control value) { return (bool) MetroMemberInfoCache.GetPropertyValue(value, "RenderTransparencyWithVisualStyles"); }

        /// <summary>
        /// Only IMetroControl owners can supply an image. The return value reflects only whether
        /// the image is non-null, so a layout is still returned from the control when it has no
        /// image.
        /// </summary>
        public static bool TryGetBackgroundImage(IMetroComponent owner, out ImageLayout layout, out Image result)
        {
            var control = owner as IMetroControl;
            if(control != null) { layout = control.BackgroundImageLayout; result = control.BackgroundImage; }
            else { layout = ImageLayout.None; result = null; }
            return result != null;
        }

        #endregion

        #endregion

        #region Types

        #region TransparentBackgroundRendererBase

        /// <summary>
        /// Strategy for painting what lies behind a component. The factories try the visual-styles
        /// route first, then the non-visual-styles route, and fall back to Empty when neither
        /// applies.
        /// </summary>
        private abstract class TransparentBackgroundRendererBase
        {
            /// <summary>
            /// One shared NullRenderer serves every Empty lookup.
            /// </summary>
            private static TransparentBackgroundRendererBase _Empty = new NullRenderer();

            /// <summary>
            /// Must be checked before Render, since NullRenderer throws from Render.
            /// </summary>
            public abstract bool CanRenderBackground { get; }

            public static TransparentBackgroundRendererBase Empty
            {
                get { return _Empty; }
            }

            /// <summary>
            /// A non-null transparentRegion becomes the clip; RenderBackColor always passes null.
            /// </summary>
            public abstract void Render(Graphics graphics, Rectangle bounds, Region transparentRegion);

            public static TransparentBackgroundRendererBase FromOwner(IMetroComponent value)
            {
                TransparentBackgroundRendererBase result;
                if(!TryGetVisualStylesRenderer(value, out result) && !TryGetNonVisualStylesRenderer(value, out result)) { result = Empty; }
                return result;
            }

            public static TransparentBackgroundRendererBase FromOwnerAndParent(IMetroComponent owner, IMetroComponent parent)
            {
                TransparentBackgroundRendererBase result;
                if(!TryGetVisualStylesRenderer(owner, parent, out result) && !TryGetNonVisualStylesRenderer(owner, parent, out result)) { result = Empty; }
                return result;
            }

            /// <summary>
            /// With a Metro parent, a renderer is built only when the owner is in neither the
            /// parent's ChildRenderers nor, for a non-client parent, its ChildNcRenderers;
            /// otherwise none is built and FromOwner returns Empty. Without a Metro parent, the
            /// window-handle parent is used instead.
            /// </summary>
            private static bool TryGetNonVisualStylesRenderer(IMetroComponent owner, out TransparentBackgroundRendererBase result)
            {
                result = null;
                var parent = owner.MetroParent;
                IntPtr ownerHandle, parentHandle = IntPtr.Zero;
                if(parent != null)
                {
                    if(!parent.ChildRenderers.Contains(owner))
                    {
                        var parentNonClient = parent as IMetroNcComponent;
                        if(parentNonClient == null || !parentNonClient.ChildNcRenderers.Contains(owner)) { result = new NonVisualStylesComponentRenderer(owner.Location, parent); }
                    }
                }
                // Off Windows user32's GetParent answers nothing: the control's own parent is painted behind it.
                else if(Environment.OSVersion.Platform != PlatformID.Win32NT && owner is Control control && control.Parent != null) { result = new NonVisualStylesControlRenderer(owner.Location, control.Parent); }
                else if(MetroComponentHelper.TryGetHandle(owner, out ownerHandle) && Win32.TryGetParent(ownerHandle, out parentHandle))
                {
                    // FromHandle gives null for a native window not owned by WinForms, and then no
                    // renderer is built.
                    var parentControl = Control.FromHandle(parentHandle);
                    if(parentControl != null) { result = new NonVisualStylesControlRenderer(owner.Location, parentControl); }
                }
                return result != null;
            }

            /// <summary>
            /// Any non-null owner and parent pair yields a component renderer, so
            /// FromOwnerAndParent reaches Empty only when one of them is null or the visual-styles
            /// route already succeeded.
            /// </summary>
            private static bool TryGetNonVisualStylesRenderer(IMetroComponent owner, IMetroComponent parent, out TransparentBackgroundRendererBase result)
            {
                result = null;
                if(owner != null && parent != null) { result = new NonVisualStylesComponentRenderer(owner.Location, parent); }
                return result != null;
            }

            /// <summary>
            /// Needs visual styles and an owner handle. The parent handle comes from the Metro
            /// parent when there is one, otherwise from the native parent window.
            /// </summary>
            private static bool TryGetVisualStylesRenderer(IMetroComponent owner, out TransparentBackgroundRendererBase result)
            {
                result = null;
                IntPtr ownerHandle, parentHandle = IntPtr.Zero;
                if(Application.RenderWithVisualStyles)
                {
                    if(MetroComponentHelper.TryGetHandle(owner, out ownerHandle))
                    {
                        var parent = owner.MetroParent;
                        if(parent != null)
                        {
                            if(MetroComponentHelper.TryGetHandle(parent, out parentHandle))
                            {
                                TransparentBackgroundRendererBase tempResult;
                                result = TryGetVisualStylesRenderer(ownerHandle, parentHandle, out tempResult) ? tempResult : null;
                            }
                        }
                        else { if(Win32.TryGetParent(ownerHandle, out parentHandle)) { TransparentBackgroundRendererBase tempResult; result = TryGetVisualStylesRenderer(ownerHandle, parentHandle, out tempResult) ? tempResult : null; } }
                    }
                }
                return result != null;
            }

            private static bool TryGetVisualStylesRenderer(IMetroComponent owner, IMetroComponent parent, out TransparentBackgroundRendererBase result)
            {
                result = null;
                if(Application.RenderWithVisualStyles)
                {
                    IntPtr ownerHandle, parentHandle;
                    if(MetroComponentHelper.TryGetHandle(owner, out ownerHandle) && MetroComponentHelper.TryGetHandle(parent, out parentHandle))
                    {
                        TransparentBackgroundRendererBase tempResult;
                        result = TryGetVisualStylesRenderer(ownerHandle, parentHandle, out tempResult) ? tempResult : null;
                    }
                }
                return result != null;
            }

            /// <summary>
            /// A WinForms parent decides through RenderTransparencyWithVisualStyles; a native
            /// parent not known to WinForms is always rendered.
            /// </summary>
            private static bool TryGetVisualStylesRenderer(IntPtr ownerHandle, IntPtr parentHandle, out TransparentBackgroundRendererBase result)
            {
                result = null;
                if(Application.RenderWithVisualStyles)
                {
                    var render = true;
                    var parent = Control.FromHandle(parentHandle);
                    if(parent != null) { render = RenderTransparencyWithVisualStyles(parent); }
                    if(render) { result = new VisualStylesRenderer(ownerHandle); }
                }
                return result != null;
            }
        }

        #endregion

        #region NonVisualStylesComponentRenderer

        /// <summary>
        /// Repaints a Metro parent's background and its own content, without children, shifted so
        /// that the owner's area of the parent lands on the owner's bounds.
        /// </summary>
        private class NonVisualStylesComponentRenderer : TransparentBackgroundRendererBase
        {
            #region Fields

            /// <summary>
            /// The location is captured when the renderer is built, and Render builds a new
            /// renderer on every call.
            /// </summary>
            private readonly Point _OwnerLocation;
            private readonly IMetroComponent _Parent;

            #endregion

            #region Properties

            public override bool CanRenderBackground { get { return true; } }

            #endregion

            #region Constructors

            public NonVisualStylesComponentRenderer(Point ownerLocation, IMetroComponent parent)
            {
                _OwnerLocation = ownerLocation;
                _Parent = parent;
            }

            #endregion

            #region Methods

            #region Overrides

            public override void Render(Graphics graphics, Rectangle bounds, Region transparentRegion)
            {
                // Zero-sized bounds pass this check and negative sizes are skipped.
                if(bounds.Width >= 0 && bounds.Height >= 0)
                {
                    var ownerLocation = _OwnerLocation;
                    // Bounds in parent coordinates: owner bounds (0,0,50,20) with the owner at
                    // (10,30) give (10,30,50,20). After translating by (-10,-30), parent point
                    // (10,30) lands on owner point (0,0).
                    var targetBounds = new Rectangle(bounds.Left + ownerLocation.X, bounds.Top + ownerLocation.Y, bounds.Width, bounds.Height);
                    // Save and Restore undo the transform and clip, so the caller's Graphics is
                    // returned as it was.
                    var graphicsState = graphics.Save();
                    try
                    {
                        // Configures the graphics so that we can paint the parent in this owner's relative location
                        graphics.TranslateTransform(-ownerLocation.X, -ownerLocation.Y);
                        graphics.SetClip(targetBounds);
                        if(transparentRegion != null)
                        {
                            graphics.Clip = transparentRegion; // Do not trust the parent to honor child transparency regions, so we draw over them if any
                            graphics.TranslateClip(-ownerLocation.X, -ownerLocation.Y); // Fix the clip relative to the O,0 of the parent
                        }
                        // The background is painted before the content so the content lies on top.
                        _Parent.RenderBackground(graphics);
                        _Parent.Render(graphics, false); // Childless, or it would result in ugly pseudo-double-buffering artifacts
                    }
                    finally { graphics.Restore(graphicsState); }
                }
            }

            #endregion

            #endregion
        }

        #endregion

        #region NonVisualStylesControlRenderer

        /// <summary>
        /// The same shifting as the component renderer, but a WinForms parent is repainted by
        /// calling its protected OnPaintBackground and then OnPaint with a PaintEventArgs.
        /// </summary>
        private class NonVisualStylesControlRenderer : TransparentBackgroundRendererBase
        {
            #region Fields

            private readonly Point _OwnerLocation;
            private readonly Control _Parent;

            #endregion

            #region Properties

            public override bool CanRenderBackground { get { return true; } }

            #endregion

            #region Constructors

            public NonVisualStylesControlRenderer(Point ownerLocation, Control parent)
            {
                _OwnerLocation = ownerLocation;
                _Parent = parent;
            }

            #endregion

            #region Methods

            #region Overrides

            public override void Render(Graphics graphics, Rectangle bounds, Region transparentRegion)
            {
                if(bounds.Width >= 0 && bounds.Height >= 0)
                {
                    var ownerLocation = _OwnerLocation;
                    var targetBounds = new Rectangle(bounds.Left + ownerLocation.X, bounds.Top + ownerLocation.Y, bounds.Width, bounds.Height);
                    var graphicsState = graphics.Save();
                    try
                    {
                        // Configures the graphics so that we can paint the parent in this owner's relative location
                        graphics.TranslateTransform(-ownerLocation.X, -ownerLocation.Y);
                        // The paint arguments carry targetBounds, which is in parent coordinates,
                        // as their clip rectangle.
                        using(var pe = new PaintEventArgs(graphics, targetBounds))
                        {
                            if(transparentRegion != null)
                            {
                                pe.Graphics.Clip = transparentRegion; // Do not trust the parent to honor child transparency regions, so we draw over them if any
                                pe.Graphics.TranslateClip(-ownerLocation.X, -ownerLocation.Y); // Fix the clip relative to the O,0 of the parent
                            }
                            // The finally block undoes the clip translation even if the parent's
                            // paint methods throw.
                            try
                            {
                                InvokePaintBackground(_Parent, pe);
                                InvokePaint(_Parent, pe);
                            }
                            finally { if(transparentRegion != null) { pe.Graphics.TranslateClip(ownerLocation.X, ownerLocation.Y); } }
                        }
                    }
                    finally { graphics.Restore(graphicsState); }
                }
            }

            #endregion

            #endregion
        }

        #endregion

        #region NullRenderer

        /// <summary>
        /// Returned as Empty; it reports that it cannot paint, and Render throws
        /// NotSupportedException if it is called anyway.
        /// </summary>
        private class NullRenderer : TransparentBackgroundRendererBase
        {
            #region Properties

            public override bool CanRenderBackground
            {
                get { return false; }
            }

            #endregion

            #region Methods

            #region Overrides

            public override void Render(Graphics graphics, Rectangle bounds, Region transparentRegion)
            {
                throw new NotSupportedException();
            }

            #endregion

            #endregion
        }

        #endregion

        #region VisualStylesRenderer

        /// <summary>
        /// Uses uxtheme's DrawThemeParentBackground to draw the part of the parent window that lies
        /// under the owner window into the current device context.
        /// </summary>
        private class VisualStylesRenderer : TransparentBackgroundRendererBase
        {
            #region Fields

            private IntPtr _OwnerHandle;

            #endregion

            #region Properties

            public override bool CanRenderBackground
            {
                get { return true; }
            }

            #endregion

            #region Constructors

            public VisualStylesRenderer(IntPtr ownerHandle)
            {
                _OwnerHandle = ownerHandle;
            }

            #endregion

            #region Methods

            #region Overrides

            public override void Render(Graphics graphics, Rectangle bounds, Region transparentRegion)
            {
                if(bounds.Width >= 0 && bounds.Height >= 0)
                {
                    // Graphics state is saved only when the clip is replaced, so there is nothing
                    // to restore otherwise.
                    GraphicsState graphicsState = null;
                    if(transparentRegion != null) { graphicsState = graphics.Save(); }
                    try
                    {
                        if(transparentRegion != null) { graphics.Clip = transparentRegion; }
                        // While the HDC is held, the Graphics object cannot be used, so it is
                        // released in finally right after the native call.
                        var hdc = graphics.GetHdc();
                        try { UxTheme.DrawThemeParentBackground(_OwnerHandle, hdc, (RECT) bounds); }
                        finally { graphics.ReleaseHdc(); }
                    }
                    finally { if(graphicsState != null) { graphics.Restore(graphicsState); } }
                }
            }

            #endregion

            #endregion
        }

        #endregion

        #endregion
    }
}
