using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Native;
using System.Reflection;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Contains static <see cref="Control"/> extension methods.
    /// </summary>
    public static class ControlExtends
    {
        /// <summary>
        /// Determines whether Visual Studio designer engine is active.
        /// </summary>
        private static readonly bool _IsDesignMode = AppConfig.IsDesignMode;

        /// <summary>
        /// <see cref="Control"/> type <see cref="MethodInfo"/>.
        /// </summary>
        private static readonly MethodInfo _SetStyleMethodInfo = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);

        #region SendMessage

        /// <summary>
        /// Sends the specified message to a window or windows.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="msg">The message to be sent.</param>
        /// <param name="wParam">Additional message-specific information</param>
        /// <param name="lParam">Additional message-specific information</param>
        /// <returns>The return value specifies the result of the message processing; it depends on the message sent.</returns>
        public static IntPtr SendMessage([NotNull] this Control source, uint msg, IntPtr wParam, IntPtr lParam)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Reading Handle forces the native window to be created if it does not exist yet, so
            // sending a message can create the control's window as a side effect.
            return Win32.SendMessage(source.Handle, msg, wParam, lParam);
        }

        /// <summary>
        /// Sends the specified message to a window or windows.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="msg">The message to be sent.</param>
        /// <param name="wParam">Additional message-specific information</param>
        /// <param name="lParam">Additional message-specific information</param>
        /// <returns>The return value specifies the result of the message processing; it depends on the message sent.</returns>
        public static int SendMessage([NotNull] this Control source, uint msg, int wParam, int lParam)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // The result is narrowed to 32 bits through IntPtrToInt32, so only the low part of a
            // pointer-sized result should be relied on by callers of this overload.
            return Win32.IntPtrToInt32(Win32.SendMessage(source.Handle, msg, (IntPtr) wParam, (IntPtr) lParam));
        }

        /// <summary>
        /// Sends the specified message to a window or windows.
        /// </summary>
        /// <typeparam name="T"><paramref name="lParam" /> type.</typeparam>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="msg">The message to be sent.</param>
        /// <param name="wParam">Additional message-specific information</param>
        /// <param name="lParam">Additional message-specific information</param>
        /// <returns>The return value specifies the result of the message processing; it depends on the message sent.</returns>
        public static int SendMessage<T>([NotNull] this Control source, uint msg, int wParam, ref T lParam) where T : struct
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // The struct is passed by reference so the window procedure can fill or change it;
            // read lParam again after the call for output values.
            return Win32.IntPtrToInt32(Win32.SendMessage(source.Handle, msg, (IntPtr)wParam, ref lParam));
        }

        /// <summary>
        /// Sends the specified message to a window or windows.
        /// </summary>
        /// <typeparam name="T"><paramref name="lParam" /> type.</typeparam>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="msg">The message to be sent.</param>
        /// <param name="wParam">Additional message-specific information</param>
        /// <param name="lParam">Additional message-specific information</param>
        /// <returns>The return value specifies the result of the message processing; it depends on the message sent.</returns>
        public static int SendMessage<T>([NotNull] this Control source, uint msg, IntPtr wParam, ref T lParam) where T : struct
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Same as the overload above, but wParam stays pointer-sized, so handles or pointers
            // can be passed without truncation.
            return Win32.IntPtrToInt32(Win32.SendMessage(source.Handle, msg, wParam, ref lParam));
        }

        #endregion SendMessage

        #region EnsureNotDisposedOrDisposing

        /// <summary>
        /// Ensures the specified control is not in the process of being disposed.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        public static void EnsureNotDisposing([NotNull] this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Disposing is true only while disposal is under way; a control that has already
            // finished disposing does not trip this check, so pair it with EnsureNotDisposed when
            // both matter.
            if (source.Disposing)
                throw new InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", source.GetType().Name));
        }

        /// <summary>
        /// Ensures the specified control is not disposed.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        public static void EnsureNotDisposed([NotNull] this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // IsDisposed stays true after disposal completes, so this check throws for the whole
            // remaining lifetime of the object.
            if (source.IsDisposed)
                throw new ObjectDisposedException(source.GetType().FriendlyName());
        }

        /// <summary>
        /// Ensures the specified source component is not disposed.
        /// </summary>
        /// <param name="source">Target component.</param>
        public static void EnsureNotDisposed([NotNull] this ToolStripItem source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.IsDisposed)
                throw new ObjectDisposedException(source.GetType().FriendlyName());
        }

        #endregion EnsureNotDisposedOrDisposing

        /// <summary>
        /// Gets the absolute bounds of the specified control.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <returns>The absolute bounds of the specified control.</returns>
        public static Rectangle GetAbsoluteBounds(this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Screen coordinates of the client origin are used, while the size is the full Bounds
            // size, so for a control with borders or a caption the rectangle starts at the client
            // area but spans the outer size.
            var location = source.PointToScreen(new Point(0, 0));
            return new Rectangle(location.X, location.Y, source.Bounds.Size.Width, source.Bounds.Size.Height);
        }

        /// <summary>
        /// Gets all ancestors from the specified control.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <returns>A controls collection.</returns>
        public static IEnumerable<Control> GetAncestors(this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Starts from the parent, so the control itself is excluded; a control with no parent
            // yields an empty sequence.
            for (Control item = source.Parent; item != null; item = item.Parent)
                yield return item;
        }

        /// <summary>
        /// Gets all ancestors and the specified control itself.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <returns>A controls collection.</returns>
        public static IEnumerable<Control> GetAncestorsAndSelf(this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // The control itself comes first, then each parent in order up to the top-level
            // control.
            for (Control item = source; item != null; item = item.Parent)
                yield return item;
        }

        /// <summary>
        /// Gets a "Border thickness" value for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        public static Padding GetBorderThickness([NotNull] this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Only controls that implement IMetroComponent carry a border thickness; any other
            // control throws rather than returning a default.
            var sourceRendered = source as IMetroComponent;
            if (sourceRendered == null)
                throw new NotImplementedException();
            // The current thickness is returned here, while SetBorderThickness writes
            // BorderThickness, so a value just set may not be what this returns.
            return sourceRendered.CurrentBorderThickness;
        }

        /// <summary>
        /// Creates an instance of <see cref="Rectangle"/> that represents the combined bounds of the all children within the specified control collection.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <returns>The combined bounds of the all children within the specified control collection.</returns>
        public static Rectangle GetBounds(this Control.ControlCollection source)
        {
            // Bounds are in each child's parent coordinates, so the result is relative to the
            // owning control's client area.
            if (source == null)
                throw new ArgumentNullException("source");
            // If no components provided then an empty rectangle is returned.
            if (source.Count == 0)
                return Rectangle.Empty;

            // Start from the extreme values.
            int left = int.MaxValue;
            // The extremes guarantee the first child's edges replace these values, since the
            // collection is known to be non-empty here.
            int top = int.MaxValue;
            int right = int.MinValue;
            int bottom = int.MinValue;

            // Take the bounds from all rectangles.
            for (int index = 0; index < source.Count; index++)
            {
                // Hidden children are included too, because only Bounds is read and Visible is
                // never checked.
                var bounds = source[index].Bounds;
                left = Math.Min(bounds.Left, left);
                top = Math.Min(bounds.Top, top);
                right = Math.Max(bounds.Right, right);
                // Example: children at (10,10,20,20) and (50,5,10,10) give left 10, top 5, right
                // 60, bottom 30, so the result is (10,5,50,25).
                bottom = Math.Max(bounds.Bottom, bottom);
            }

            // Return bounds.
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// Gets the default size of images associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="Button"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Size GetDefaultImageSize([NotNull] this ButtonBase source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Controls without the metro interface report Size.Empty rather than throwing, unlike
            // the border and watermark accessors.
            return source is IMetroButton ? ((IMetroButton)source).DefaultImageSize : Size.Empty;
        }

        /// <summary>
        /// Gets the default size of images associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="ListView"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Size GetDefaultImageSize([NotNull] this ListView source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            return source is IMetroListView ? ((IMetroListView)source).DefaultImageSize : Size.Empty;
        }
        
        /// <summary>
        /// Gets the default size of the images associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="TabControl"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Size GetDefaultImageSize([NotNull] this TabControl source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            return source is IMetroTabControl ? ((IMetroTabControl)source).DefaultImageSize : Size.Empty;
        }

        /// <summary>
        /// Gets the default size of images associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="TreeView"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Size GetDefaultImageSize([NotNull] this TreeView source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            return source is IMetroTreeView ? ((IMetroTreeView)source).DefaultImageSize : Size.Empty;
        }

        /// <summary>
        /// Gets all descendants from the specified control.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <returns>A controls collection.</returns>
        public static IEnumerable<Control> GetDescendants(this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            foreach (Control item in source.Controls)
            {
                yield return item;
                // Depth-first and pre-order: each child is yielded before its own descendants.
                // Recursive iterators nest one enumerator per level, so deep trees cost more per
                // item.
                foreach (Control subItem in item.GetDescendants())
                    yield return subItem;
            }
        }

        /// <summary>
        /// Gets the image associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="Button"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Image GetImage([NotNull] this ButtonBase source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceImage = source as IMetroImage;
            // A metro control reports its current image, which may come from a vector graphic,
            // rather than the plain Image property.
            return (sourceImage != null) ? (sourceImage.CurrentImage) : (source.Image);
        }

        /// <summary>
        /// Gets the image associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="ToolStripItem"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Image GetImage(this ToolStripItem source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceImage = source as IMetroImage;
            return (sourceImage != null) ? (sourceImage.CurrentImage) : (source.Image);
        }

        /// <summary>
        /// Gets the image that is displayed on a label.
        /// </summary>
        /// <param name="source">Target <see cref="Label"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Image GetImage(this Label source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceImage = source as IMetroImage;
            return (sourceImage != null) ? (sourceImage.CurrentImage) : (source.Image);
        }

        /// <summary>
        /// Gets the size of image associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="Button"/>.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static Size GetImageSize([NotNull] this ButtonBase source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceImage = source.Image;
            var sourceImageButton = source as IMetroButton;
            // An assigned bitmap's own size wins; otherwise the metro default size is used, and a
            // plain button without an image gives Size.Empty.
            return sourceImage != null ? (sourceImage.Size) : (sourceImageButton != null ? (sourceImageButton.DefaultImageSize) : (Size.Empty));
        }

        /// <summary>
        /// Gets a watermark text for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        public static string GetWatermark([NotNull] this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceRendered = source as IMetroWatermark;
            if (sourceRendered == null)
                throw new NotImplementedException();
            return sourceRendered.Watermark;
        }

        /// <summary>
        /// Gets the watermark text font for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        public static Font GetWatermarkFont([NotNull] this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceRendered = source as IMetroWatermark;
            if (sourceRendered == null)
                throw new NotImplementedException();
            return sourceRendered.WatermarkFont;
        }

        /// <summary>
        /// Gets the watermark text foreground color for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        public static Color GetWatermarkForeColor([NotNull] this Control source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceRendered = source as IMetroWatermark;
            if (sourceRendered == null)
                throw new NotImplementedException();
            return sourceRendered.WatermarkForeColor;
        }

        /// <summary>
        /// Determines whether design mode is active.
        /// </summary>
        /// <param name="source">Target <see cref="Component"/>.</param>
        public static bool IsDesignMode(this Component source)
        {
            // The flag is read once from AppConfig when the class is initialised, so it is the
            // same for every component and the argument is ignored.
            return _IsDesignMode;
        }

        /// <summary>
        /// Sets a "Border thickness" value for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="value">Target value.</param>
        public static void SetBorderThickness([NotNull] this Control source, int value)
        {
            // A single value applies the same thickness to all four sides.
            source.SetBorderThickness(new Padding(value));
        }

        /// <summary>
        /// Sets a "Border thickness" value for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="value">Target value.</param>
        public static void SetBorderThickness([NotNull] this Control source, Padding value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceRendered = source as IMetroComponent;
            if (sourceRendered == null)
                throw new NotImplementedException();
            sourceRendered.BorderThickness = value;
        }

        /// <summary>
        /// Sets styles changed field in the source control.
        /// </summary>
        /// <param name="control">Target <see cref="Control"/>.</param>
        /// <param name="styles">Control style bits to set.</param>
        /// <param name="value">Value to be set on control style bits.</param>
        /// <remarks>It is useful while control development but should be avoid at the other scenarios.</remarks>
        public static void SetControlStyles(this Control control, ControlStyles styles, bool value)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            // SetStyle is protected on Control and reached through reflection; if it cannot be
            // found the call silently does nothing.
            if (_SetStyleMethodInfo != null)
                _SetStyleMethodInfo.Invoke(control, new object[] { styles, value });
        }

        /// <summary>
        /// Sets values and protected properties to determine whether given control is double buffered.
        /// </summary>
        /// <param name="control">Target <see cref="Control"/>.</param>
        /// <param name="value">Value to determines whether map is double buffered.</param>
        /// <remarks>It is useful while control development but should be avoid at the other scenarios.</remarks>
        public static void SetDoubleBuffered(this Control control, bool value)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            // AllPaintingInWmPaint is turned on with double buffering but left unchanged when
            // buffering is switched off.
            if (value)
                control.SetControlStyles(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            else
                control.SetControlStyles(ControlStyles.DoubleBuffer, false);
        }

        /// <summary>
        /// Sets the image to display on a button control.
        /// </summary>
        /// <param name="source">Target <see cref="ButtonBase"/>.</param>
        /// <param name="value">Target value.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static void SetImage([NotNull] this ButtonBase source, object value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // A null value clears the vector graphic when one is set, and only otherwise clears
            // the bitmap, so one call removes just one of the two.
            if (value == null)
            {
                var sourceImage = source as IMetroImage;
                if (sourceImage != null && sourceImage.VectorGraphic != null)
                    sourceImage.VectorGraphic = null;
                else
                    source.Image = null;
            }
            else
            {
                Image value1;
                VectorGraphic value2;
                // Bitmaps go to the standard Image property, so any vector graphic already
                // assigned is left in place.
                if ((value1 = (value as Image)) != null)
                    source.Image = value1;
                else if ((value2 = (value as VectorGraphic)) != null)
                {
                    var sourceImage = source as IMetroImage;
                    // Vector graphics need the metro image interface; plain controls reject them,
                    // as they reject any type other than Image or VectorGraphic.
                    if (sourceImage == null)
                        throw new NotSupportedException();
                    sourceImage.VectorGraphic = value2;
                }
                else throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sets the image to display on a button control.
        /// </summary>
        /// <param name="source">Target <see cref="ToolStripItem"/>.</param>
        /// <param name="value">Target value.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static void SetImage(this ToolStripItem source, object value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Same clearing rule as the button overload: the vector graphic is cleared first when
            // present, otherwise the bitmap.
            if (value == null)
            {
                var sourceImage = source as IMetroImage;
                if (sourceImage != null && sourceImage.VectorGraphic != null)
                    sourceImage.VectorGraphic = null;
                else
                    source.Image = null;
            }
            else
            {
                Image value1;
                VectorGraphic value2;
                if ((value1 = (value as Image)) != null)
                    source.Image = value1;
                else if ((value2 = (value as VectorGraphic)) != null)
                {
                    // Same rule as the button overload: only metro items accept a vector graphic.
                    var sourceImage = source as IMetroImage;
                    if (sourceImage == null)
                        throw new NotSupportedException();
                    sourceImage.VectorGraphic = value2;
                }
                else throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sets the image to display on a button control.
        /// </summary>
        /// <param name="source">Target <see cref="Label"/>.</param>
        /// <param name="value">Target value.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static void SetImage(this Label source, object value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Same clearing rule as the button overload, applied to labels.
            if (value == null)
            {
                var sourceImage = source as IMetroImage;
                if (sourceImage != null && sourceImage.VectorGraphic != null)
                    sourceImage.VectorGraphic = null;
                else
                    source.Image = null;
            }
            else
            {
                Image value1;
                VectorGraphic value2;
                if ((value1 = (value as Image)) != null)
                    source.Image = value1;
                else if ((value2 = (value as VectorGraphic)) != null)
                {
                    // Same rule as the button overload: only metro labels accept a vector graphic.
                    var sourceImage = source as IMetroImage;
                    if (sourceImage == null)
                        throw new NotSupportedException();
                    sourceImage.VectorGraphic = value2;
                }
                else throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sets the size of image associated with this object.
        /// </summary>
        /// <param name="source">Target <see cref="ButtonBase"/>.</param>
        /// <param name="value">Target value.</param>
        /// <exception cref="ArgumentNullException"><paramtyperef name="source"/> is <c>null</c>.</exception>
        public static void SetImageSize([NotNull] this ButtonBase source, Size value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceImageButton = source as IMetroButton;
            // Non-metro buttons ignore the call without error, since they have no default image
            // size to store.
            if (sourceImageButton != null)
                sourceImageButton.DefaultImageSize = value;
        }

        /// <summary>
        /// Sets a watermark text for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="value">Target value.</param>
        public static void SetWatermark([NotNull] this Control source, string value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceRendered = source as IMetroWatermark;
            if (sourceRendered == null)
                throw new NotImplementedException();
            sourceRendered.Watermark = value;
        }

        /// <summary>
        /// Sets the watermark text font for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="value">Target value.</param>
        public static void SetWatermarkFont([NotNull] this Control source, Font value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceRendered = source as IMetroWatermark;
            if (sourceRendered == null)
                throw new NotImplementedException();
            sourceRendered.WatermarkFont = value;
        }

        /// <summary>
        /// Sets the watermark text foreground color for this object.
        /// </summary>
        /// <param name="source">Target <see cref="Control"/>.</param>
        /// <param name="value">Target value.</param>
        public static void SetWatermarkForeColor([NotNull] this Control source, Color value)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            var sourceRendered = source as IMetroWatermark;
            if (sourceRendered == null)
                throw new NotImplementedException();
            sourceRendered.WatermarkForeColor = value;
        }
    }
}
