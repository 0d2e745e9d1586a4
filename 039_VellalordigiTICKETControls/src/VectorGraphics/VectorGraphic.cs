using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.VectorGraphics
{
    /// <summary>
    ///     Represents a graphic primitive for vector graphics.
    /// </summary>
    public abstract class VectorGraphic: ICloneable, IDisposable
    {
        private bool _IsDisposed;

        /// <summary>
        ///     The height of the vector graphic.
        /// </summary>
        /// <returns>
        ///     The height of the bounding rectangle of the vector graphic.
        /// </returns>
        public int Height
        {
            get
            {
                int width, height;
                // Only Height is requested. GetBounds may therefore leave the X, Y and width
                // outputs at zero, so all three go into one throwaway local and only height is
                // used.
                this.GetBounds(out width, out width, out width, out height, BoundsSpecified.Height);
                return height;
            }

            set
            {
                // Only the height argument counts, because the mask names Height alone. The zeros
                // passed for the other fields are not applied.
                this.SetBounds(0, 0, 0, value, BoundsSpecified.Height);
            }
        }

        /// <summary>
        ///     Specifies whether this instance has been disposed.
        /// </summary>
        /// <returns>
        ///     <para> <b>True</b> if the vector graphic has already been disposed. </para> <para>
        ///         <b>False</b>, otherwise.
        ///     </para>
        /// </returns>
        protected bool IsDisposed
        {
            get { return this._IsDisposed; }

            private set { this._IsDisposed = value; }
        }

        /// <summary>
        ///     The size of the vector graphic.
        /// </summary>
        /// <returns>
        ///     A <see cref="Size"/> that represents the size of the bounding rectangle of the vector graphic
        ///     .
        /// </returns>
        public Size Size
        {
            get
            {
                int width, height, ignore;
                // Width and height are requested together, so GetBounds is queried once for both
                // rather than twice.
                this.GetBounds(out ignore, out ignore, out width, out height, BoundsSpecified.Size);
                return new Size(width, height);
            }

            set
            {
                // X and Y are passed as zero and ignored, because the mask holds only Width and
                // Height.
                this.SetBounds(0, 0, value.Width, value.Height, BoundsSpecified.Size);
            }
        }

        /// <summary>
        ///     The width of the vector graphic.
        /// </summary>
        /// <returns>
        ///     The width of the bounding rectangle of the vector graphic.
        /// </returns>
        public int Width
        {
            get
            {
                int width, ignore;
                // Only the width output is kept; everything else goes into the discard local.
                this.GetBounds(out ignore, out ignore, out width, out ignore, BoundsSpecified.Width);
                return width;
            }

            set
            {
                // Only Width is in the mask, so the zero height does not change the graphic's
                // height.
                this.SetBounds(0, 0, value, 0, BoundsSpecified.Width);
            }
        }

        /// <summary>
        ///     Clones the vector graphic.
        /// </summary>
        /// <returns>
        ///     A clone of the vector graphic.
        /// </returns>
        public abstract object Clone();

        /// <summary>
        ///     Returns the bounds of this vector graphic.
        /// </summary>
        /// <param name="x">
        ///     The X coordinate of the bounds.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the bounds.
        /// </param>
        /// <param name="width">
        ///     The width of the bounds.
        /// </param>
        /// <param name="height">
        ///     The height of the bounds.
        /// </param>
        /// <param name="specified">
        ///     A bitwise combination of the <see cref="BoundsSpecified"/> values specifying properties to
        ///     be obtained on out.
        ///     
        ///     If the field is specified, then the out parameter is assigned a valid value. If the field
        ///     is not specified, then zero is assigned to that field.
        /// </param>
        protected internal abstract void GetBounds(out int x, out int y, out int width, out int height,
                                                   BoundsSpecified specified);

        /// <summary>
        ///     Rasterizes the vector graphic and returns it as an <see cref="Image"/>.
        /// </summary>
        /// <returns>
        ///     Returns an image of the vector graphics.
        /// </returns>
        /// <exception cref="OutOfMemoryException">
        ///     If the width and/or height are set to a large value and the system runs out of memory when
        ///     rasterizing the vector graphics.
        /// </exception>
        public abstract Image Rasterize();

        /// <summary>
        ///     Rasterizes the vector graphic and returns it as an <see cref="Image"/>.
        /// </summary>
        /// <param name="width">
        ///     The width of the vector graphic.
        /// </param>
        /// <param name="height">
        ///     The height of the vector graphic.
        /// </param>
        /// <returns>
        ///     Returns an image of the vector graphics.
        /// </returns>
        /// <remarks>
        ///     The implementation is not required to rasterize itself using the specified width and height,
        ///     and may return an image with larger or smaller bounds.
        /// </remarks>
        /// <exception cref="OutOfMemoryException">
        ///     If the <paramref name="width"/> and/or <paramref name="height"/> are set to a large value
        ///     and the system runs out of memory when rasterizing the vector graphics.
        /// </exception>
        public abstract Image Rasterize(int width, int height);

        /// <summary>
        ///     Rotates, flips, or rotates and flips the vector graphic
        /// </summary>
        /// <param name="rotateFlipType">
        ///     A <see cref="RotateFlipType"/> member that specifies the type of rotation and flip to apply
        ///     to the vector graphic.
        /// </param>
        public abstract void RotateFlip(RotateFlipType rotateFlipType);

        /// <summary>
        ///     Sets the bounds of this vector graphics.
        /// </summary>
        /// <param name="x">
        ///     The X coordinate of the bounds.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the bounds.
        /// </param>
        /// <param name="width">
        ///     The width of the bounds.
        /// </param>
        /// <param name="height">
        ///     The height of the bounds.
        /// </param>
        /// <param name="specified">
        ///     A bitwise combination of the <see cref="BoundsSpecified"/> values specifying the fields
        ///     that have been specified to be set.
        /// </param>
        protected internal abstract void SetBounds(int x, int y, int width, int height, BoundsSpecified specified);

        /// <summary>
        ///     Releases all the resources used by the vector graphic.
        /// </summary>
        public void Dispose()
        {
            // This runs first so derived classes release their resources before finalization is
            // suppressed.
            this.Dispose(true);
            // Dispose(true) has already run, so the finalizer must not call Dispose(false) a
            // second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="point">
        ///     The top-left corner of the rendered vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     Either <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        /// <remarks>
        ///     The rendered vector graphic will have the same dimensions as that of this instance.
        /// </remarks>
        public virtual void Draw([NotNull] Graphics graphics, PointF point)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // Float coordinates are truncated toward zero before drawing. For example, 10.7
            // becomes 10 and -0.5 becomes 0.
            this.DrawImpl(graphics, (int) point.X, (int) point.Y);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        /// <remarks>
        ///     The rendered vector graphic will have the same dimensions as that of this instance.
        /// </remarks>
        public virtual void Draw([NotNull] Graphics graphics, float x, float y)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // The same truncation applies as in the PointF overload. The graphic is drawn at the
            // size Rasterize() returns.
            this.DrawImpl(graphics, (int) x, (int) y);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="rect">
        ///     A <see cref="RectangleF"/> structure that specifies the location and size of the rendered
        ///     vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, RectangleF rect)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // Width and height are truncated too. For example, a width of 99.9 is rasterized and
            // drawn at 99.
            this.DrawImpl(graphics, (int) rect.X, (int) rect.Y, (int) rect.Width, (int) rect.Height);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="width">
        ///     The width of the rendered vector graphic.
        /// </param>
        /// <param name="height">
        ///     The height of the rendered vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, float x, float y, float width, float height)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // All four values are truncated toward zero before rasterizing at the target size.
            this.DrawImpl(graphics, (int) x, (int) y, (int) width, (int) height);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="point">
        ///     A <see cref="Point"/> structure that specifies the top-left corner of the rendered vector
        ///     graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, Point point)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // Integer coordinates are passed through unchanged.
            this.DrawImpl(graphics, point.X, point.Y);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, int x, int y)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            this.DrawImpl(graphics, x, y);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="rect">
        ///     A <see cref="Rectangle"/> structure that specifies the location and size of the rendered
        ///     vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, Rectangle rect)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // The graphic is rasterized at the rectangle's width and height, not at its own size.
            this.DrawImpl(graphics, rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="width">
        ///     The width of the rendered vector graphic.
        /// </param>
        /// <param name="height">
        ///     The height of the rendered vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, int x, int y, int width, int height)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            this.DrawImpl(graphics, x, y, width, height);
        }

        /// <summary>
        ///     Draws the vector graphic within a parallelogram.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destPoints">
        ///     An array of three <b>PointF</b> structures that define the parallelogram within which
        ///     the vector graphic is to be rendered. Specifies the following points:
        ///     
        ///     <para>
        ///         the upper-left corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the upper-right corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the lower-left corner of the vector graphic.
        ///     </para>
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> or <paramref name="destPoints"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, [NotNull] PointF[] destPoints)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // Each point is truncated to integers before drawing, for example (3.8, 7.2) becomes
            // (3, 7).
            this.DrawImpl(graphics, Convert(destPoints));
        }

        /// <summary>
        ///     Draws the vector graphic within a parallelogram.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destPoints">
        ///     An array of three <b>Point</b> structures that define the parallelogram within which
        ///     the vector graphic is to be rendered. Specifies the following points:
        ///     
        ///     <para>
        ///         the upper-left corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the upper-right corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the lower-left corner of the vector graphic.
        ///     </para>
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> or <paramref name="destPoints"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, [NotNull] Point[] destPoints)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (destPoints == null)
            {
                throw new ArgumentNullException("destPoints");
            }
            this.DrawImpl(graphics, destPoints);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the destination rectangle.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the destination rectangle.
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="RectangleF"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // The source rectangle is truncated field by field, for example {1.5, 2.5, 10.9, 4.1}
            // becomes {1, 2, 10, 4}.
            this.DrawImpl(graphics, (int) x, (int) y, Convert(srcRect), srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the destination rectangle.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the destination rectangle.
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="Rectangle"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            this.DrawImpl(graphics, x, y, srcRect, srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destRect">
        ///     A <see cref="RectangleF"/> structure that specifies the destination rectangle.
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="RectangleF"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // This goes through the virtual Rectangle overload rather than straight to DrawImpl.
            // An override of that overload therefore also changes this call.
            this.Draw(graphics, Convert(destRect), Convert(srcRect), srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destRect">
        ///     A <see cref="Rectangle"/> structure that specifies the destination rectangle.
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="Rectangle"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // The source rectangle is split into its components to reach the DrawImpl overload
            // that takes separate source values.
            this.DrawImpl(graphics, destRect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic within the specified parallelogram and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destPoints">
        ///     An array of three <b>PointF</b> structures that define the parallelogram within which
        ///     the vector graphic is to be rendered. Specifies the following points:
        ///     
        ///     <para>
        ///         the upper-left corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the upper-right corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the lower-left corner of the vector graphic.
        ///     </para>
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="Rectangle"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> or <paramref name="destPoints"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw(Graphics graphics, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
        {
            // Both arguments are truncated and passed to the virtual Point[] overload, so the
            // check that graphics is not null happens there.
            this.Draw(graphics, Convert(destPoints), Convert(srcRect), srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic within the specified parallelogram and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destPoints">
        ///     An array of three <b>PointF</b> structures that define the parallelogram within which
        ///     the vector graphic is to be rendered. Specifies the following points:
        ///     
        ///     <para>
        ///         the upper-left corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the upper-right corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the lower-left corner of the vector graphic.
        ///     </para>
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="Rectangle"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <param name="imageAttr">
        ///     An <see cref="ImageAttributes"/> associated with this vector graphic that contains attributes
        ///     associated with the image.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/>, <paramref name="destPoints"/>,  or <paramref name="imageAttr"/>
        ///     is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, [NotNull] PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit,
                                 [NotNull] ImageAttributes imageAttr)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (destPoints == null)
            {
                throw new ArgumentNullException("destPoints");
            }
            if (imageAttr == null)
            {
                throw new ArgumentNullException("imageAttr");
            }
            // Points and source rectangle are truncated to integers. The image attributes are
            // passed through as given.
            this.DrawImpl(graphics, Convert(destPoints), Convert(srcRect), srcUnit, imageAttr);
        }

        /// <summary>
        ///     Draws the vector graphic within the specified parallelogram and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destPoints">
        ///        An array of three <b>Point</b> structures that define the parallelogram within which
        ///     the vector graphic is to be rendered. Specifies the following points:
        ///     
        ///     <para>
        ///         the upper-left corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the upper-right corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the lower-left corner of the vector graphic.
        ///     </para>
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="Rectangle"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> or <paramref name="destPoints"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, [NotNull] Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (destPoints == null)
            {
                throw new ArgumentNullException("destPoints");
            }
            // The source rectangle is cut from the graphic rasterized at its own size, not at the
            // parallelogram's size.
            this.DrawImpl(graphics, destPoints, srcRect, srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic within the specified parallelogram and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destPoints">
        ///     An array of three <b>Point</b> structures that define the parallelogram within which
        ///     the vector graphic is to be rendered. Specifies the following points:
        ///     
        ///     <para>
        ///         the upper-left corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the upper-right corner of the vector graphic
        ///     </para>
        ///     
        ///     <para>
        ///         the lower-left corner of the vector graphic.
        ///     </para>
        /// </param>
        /// <param name="srcRect">
        ///     A <see cref="Rectangle"/> structure that specifies the source rectangle in the vector
        ///     graphic.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <param name="imageAttr">
        ///     An <see cref="ImageAttributes"/> associated with this vector graphic that contains attributes
        ///     associated with the image.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/>, <paramref name="destPoints"/>,  or <paramref name="imageAttr"/>
        ///     is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, [NotNull] Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit,
                                 [NotNull] ImageAttributes imageAttr)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (destPoints == null)
            {
                throw new ArgumentNullException("destPoints");
            }
            if (imageAttr == null)
            {
                throw new ArgumentNullException("imageAttr");
            }
            // The integer inputs are used as given. The image attributes go straight to GDI+.
            this.DrawImpl(graphics, destPoints, srcRect, srcUnit, imageAttr);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destRect">
        ///     A <see cref="Rectangle"/> structure that specifies the destination rectangle.
        /// </param>
        /// <param name="srcX">
        ///     The x-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcY">
        ///     The y-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcWidth">
        ///     The width of the source rectangle.
        /// </param>
        /// <param name="srcHeight">
        ///     The height of the source rectangle.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, Rectangle destRect, float srcX, float srcY, float srcWidth,
                                 float srcHeight, GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // Source coordinates and size are truncated toward zero, for example a source width of
            // 49.6 becomes 49.
            this.DrawImpl(graphics, destRect, (int) srcX, (int) srcY, (int) srcWidth, (int) srcHeight, srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destRect">
        ///     A <see cref="Rectangle"/> structure that specifies the destination rectangle.
        /// </param>
        /// <param name="srcX">
        ///     The x-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcY">
        ///     The y-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcWidth">
        ///     The width of the source rectangle.
        /// </param>
        /// <param name="srcHeight">
        ///     The height of the source rectangle.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <param name="imageAttrs">
        ///     An <see cref="ImageAttributes"/> associated with this vector graphic that contains attributes
        ///     associated with the image.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> or <paramref name="imageAttrs"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, Rectangle destRect, float srcX, float srcY, float srcWidth,
                                 float srcHeight, GraphicsUnit srcUnit, [NotNull] ImageAttributes imageAttrs)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (imageAttrs == null)
            {
                throw new ArgumentNullException("imageAttrs");
            }
            // This uses the same truncation of the source values as the overload without
            // attributes.
            this.DrawImpl(graphics, destRect, (int) srcX, (int) srcY, (int) srcWidth, (int) srcHeight, srcUnit,
                          imageAttrs);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destRect">
        ///     A <see cref="Rectangle"/> structure that specifies the destination rectangle.
        /// </param>
        /// <param name="srcX">
        ///     The x-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcY">
        ///     The y-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcWidth">
        ///     The width of the source rectangle.
        /// </param>
        /// <param name="srcHeight">
        ///     The height of the source rectangle.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight,
                                 GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            this.DrawImpl(graphics, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destRect">
        ///     A <see cref="RectangleF"/> structure that specifies the destination rectangle.
        /// </param>
        /// <param name="srcX">
        ///     The x-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcY">
        ///     The y-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcWidth">
        ///     The width of the source rectangle.
        /// </param>
        /// <param name="srcHeight">
        ///     The height of the source rectangle.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, RectangleF destRect, float srcX, float srcY, float srcWidth,
                                 float srcHeight, GraphicsUnit srcUnit)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // The destination rectangle and the source values are truncated separately.
            this.DrawImpl(graphics, Convert(destRect), (int) srcX, (int) srcY, (int) srcWidth, (int) srcHeight, srcUnit);
        }

        /// <summary>
        ///     Draws the vector graphic at the specified location and size, and from the specified source
        ///     rectangle.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="destRect">
        ///     A <see cref="Rectangle"/> structure that specifies the destination rectangle.
        /// </param>
        /// <param name="srcX">
        ///     The x-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcY">
        ///     The y-coordinate of the upper-left corner of the source rectangle.
        /// </param>
        /// <param name="srcWidth">
        ///     The width of the source rectangle.
        /// </param>
        /// <param name="srcHeight">
        ///     The height of the source rectangle.
        /// </param>
        /// <param name="srcUnit">
        ///     A <see cref="GraphicsUnit"/> member that specifies the measurement unit for the source
        ///     rectangle.
        /// </param>
        /// <param name="imageAttr">
        ///     An <see cref="ImageAttributes"/> associated with this vector graphic that contains attributes
        ///     associated with the image.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Draw([NotNull] Graphics graphics, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight,
                                 GraphicsUnit srcUnit, ImageAttributes imageAttr)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // All values are passed through unchanged to the attribute-taking DrawImpl.
            this.DrawImpl(graphics, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttr);
        }

        /// <summary>
        /// Each DrawImpl renders a fresh image for every call and disposes it right after drawing.
        /// Repeated draws re-render each time, and the Graphics keeps no reference to the bitmap.
        /// </summary>
        private void DrawImpl(Graphics graphics, Point[] destPoints)
        {
            using (Image image = this.Rasterize())
            {
                graphics.DrawImage(image, destPoints);
            }
        }

        /// <summary>
        /// The source rectangle refers to the bitmap produced by Rasterize() at the graphic's own
        /// size.
        /// </summary>
        private void DrawImpl([NotNull] Graphics graphics, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            using (Image image = this.Rasterize())
            {
                graphics.DrawImage(image, x, y, srcRect, srcUnit);
            }
        }

        private void DrawImpl(Graphics graphics, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            using (Image image = this.Rasterize())
            {
                graphics.DrawImage(image, destPoints, srcRect, srcUnit);
            }
        }

        private void DrawImpl(Graphics graphics, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit,
                              ImageAttributes imageAttr)
        {
            using (Image image = this.Rasterize())
            {
                graphics.DrawImage(image, destPoints, srcRect, srcUnit, imageAttr);
            }
        }

        private void DrawImpl(Graphics graphics, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight,
                              GraphicsUnit srcUnit)
        {
            using (Image image = this.Rasterize())
            {
                graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
            }
        }

        private void DrawImpl(Graphics graphics, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight,
                              GraphicsUnit srcUnit, ImageAttributes imageAttr)
        {
            using (Image image = this.Rasterize())
            {
                graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttr);
            }
        }

        /// <summary>
        /// The image is drawn at its origin with GDI+ sizing rules. The result follows the image's
        /// resolution as well as its pixel size.
        /// </summary>
        private void DrawImpl(Graphics graphics, int x, int y)
        {
            using (Image image = this.Rasterize())
            {
                graphics.DrawImage(image, x, y);
            }
        }

        /// <summary>
        /// This is the only DrawImpl that asks Rasterize for the target size, so scaling happens in
        /// the vector renderer rather than by stretching a bitmap.
        /// </summary>
        private void DrawImpl(Graphics graphics, int x, int y, int width, int height)
        {
            using (Image image = this.Rasterize(width, height))
            {
                // Rasterize may return an image of a different size. DrawImage then fits whatever
                // came back into the requested rectangle.
                graphics.DrawImage(image, x, y, width, height);
            }
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="point">
        ///     A <see cref="Point"/> structure that specifies the top-left corner of the rendered vector
        ///     graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        /// <remarks>
        ///     The rendered vector graphic will have the same dimensions as that of this instance.
        /// </remarks>
        public virtual void DrawUnscaled(Graphics graphics, Point point)
        {
            // This delegates to the integer overload, which performs the check that graphics is
            // not null.
            this.DrawUnscaled(graphics, point.X, point.Y);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        /// <remarks>
        ///     The rendered vector graphic will have the same dimensions as that of this instance.
        /// </remarks>
        public virtual void DrawUnscaled([NotNull] Graphics graphics, int x, int y)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            using (Image image = this.Rasterize())
            {
                // The image is drawn at its physical size, ignoring the Graphics object's page
                // scaling.
                graphics.DrawImageUnscaled(image, x, y);
            }
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="rect">
        ///     A <see cref="Rectangle"/> structure that specifies the location and size of the rendered
        ///     vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void DrawUnscaled(Graphics graphics, Rectangle rect)
        {
            // This delegates to the overload that checks graphics for null.
            this.DrawUnscaled(graphics, rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>
        ///     Draws the vector graphic.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="x">
        ///     The X coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="y">
        ///     The Y coordinate of the top-left corner of the rendered vector graphic.
        /// </param>
        /// <param name="width">
        ///     The width of the rendered vector graphic.
        /// </param>
        /// <param name="height">
        ///     The height of the rendered vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void DrawUnscaled([NotNull] Graphics graphics, int x, int y, int width, int height)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            using (Image image = this.Rasterize())
            {
                // Rasterize() is used here, not Rasterize(width, height), so the graphic is
                // rendered at its own size.
                graphics.DrawImageUnscaled(image, x, y, width, height);
            }
        }

        /// <summary>
        ///     Draws the vector graphic without scaling it.
        /// </summary>
        /// <param name="graphics">
        ///     The <see cref="Graphics"/> on which the vector graphic is to be rendered.
        /// </param>
        /// <param name="rect">
        ///     A <see cref="Rectangle"/> structure that specifies the location and size of the rendered
        ///     vector graphic.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="graphics"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void DrawUnscaledAndClipped([NotNull] Graphics graphics, Rectangle rect)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            using (Image image = this.Rasterize())
            {
                // The image is drawn at its own size and clipped to the rectangle. Any part beyond
                // the rectangle is cut off rather than shrunk.
                graphics.DrawImageUnscaledAndClipped(image, rect);
            }
        }

        /// <summary>
        ///     Returns the bounds of vector graphic.
        /// </summary>
        /// <param name="pageUnit">
        ///     A <see cref="GraphicsUnit"/> that represents the unit of measure of the bounding
        ///     rectangle.
        /// </param>
        /// <returns>
        ///     A <see cref="RectangleF"/> that represents the bounds of the vector graphic.
        /// </returns>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public RectangleF GetBounds(ref GraphicsUnit pageUnit)
        {
            // Width and Height are read in pixels and converted to the caller's unit. The origin
            // is always reported as 0, 0, whatever X and Y hold.
            var width = GraphicsUnitConverter.Convert(this.Width, GraphicsUnit.Pixel, pageUnit);
            var height = GraphicsUnitConverter.Convert(this.Height, GraphicsUnit.Pixel, pageUnit);
            return new RectangleF(0, 0, width, height);
        }

        /// <summary>
        ///     Saves the vector graphic to the specified file.
        /// </summary>
        /// <param name="fileName">
        ///     A string that contains the name of the file to which to save this vector graphic.
        /// </param>
        /// <remarks>
        ///     The format of the saved image is dependent on the file extension of file. If file does not
        ///     have a file extension, then the image is saved as a BMP.
        /// </remarks>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="fileName"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ExternalException">
        ///     The vector graphic was saved with the same file name it was loaded from. A generic
        ///     <b>ExternalException</b> is thrown by <b>GDI+</b> whenever you attempt to save a vector
        ///     graphic back to the file location that it was loaded.
        ///     
        ///     <para>
        ///         The directory specified in the file in the <paramref name="fileName"/> parameter was not
        ///         found.
        ///     </para>
        /// </exception>
        public virtual void Save(string fileName)
        {
            // The graphic is rasterized at its own size before saving. GDI+ picks the file format
            // from the file name.
            using (Image image = this.Rasterize())
            {
                image.Save(fileName);
            }
        }

        /// <summary>
        ///     Saves the vector graphic to the specified file in the specified format.
        /// </summary>
        /// <param name="fileName">
        ///     A string that contains the name of the file to which to save this vector graphic.
        /// </param>
        /// <param name="format">
        ///     An <see cref="ImageFormat"/> that specifies the format of the saved image.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="fileName"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ExternalException">
        ///     The vector graphic was saved with the same file name it was loaded from. A generic
        ///     <b>ExternalException</b> is thrown by <b>GDI+</b> whenever you attempt to save a vector
        ///     graphic back to the file location that it was loaded.
        ///     
        ///     <para>
        ///         The directory specified in the file in the <paramref name="fileName"/> parameter was not
        ///         found.
        ///     </para>
        /// </exception>
        public virtual void Save(string fileName, ImageFormat format)
        {
            // The graphic is rasterized at its own size and saved in the given format.
            using (Image image = this.Rasterize())
            {
                image.Save(fileName, format);
            }
        }

        /// <summary>
        ///     Saves this vector graphic to the specified stream in the specified format.
        /// </summary>
        /// <param name="stream">
        ///     The <see cref="Stream"/> where the vector grpahics is to be saved.
        /// </param>
        /// <param name="format">
        ///     An <see cref="ImageFormat"/> that specifies the format of the saved image.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     Either <paramref name="stream"/> is <b>NULL</b>.
        /// </exception>
        /// <exception cref="ExternalException">
        ///     Either the <paramref name="stream"/> does not support writing.
        ///     
        ///     <para>
        ///         -or-
        ///     </para>
        ///     
        ///     <para>
        ///         The vector graphic was saved with the same file name it was loaded from. A generic
        ///         <b>ExternalException</b> is thrown by <b>GDI+</b> whenever you attempt to save a vector
        ///         graphic back to the file location that it was loaded.
        ///     </para>
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        public virtual void Save([NotNull] Stream stream, ImageFormat format)
        {
            // The check that stream is not null comes before rasterizing, so a null stream costs
            // no rendering.
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // The image is disposed after saving. The stream stays open and remains owned by the
            // caller.
            using (Image image = this.Rasterize())
            {
                image.Save(stream, format);
            }
        }

        ~VectorGraphic()
        {
            // The finalizer passes false, so derived classes must not touch other managed objects
            // on this path.
            this.Dispose(false);
        }

        /// <summary>
        ///     Ensures that this instance has not be disposed yet.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        ///     This instance has been <see cref="Dispose()">disposed</see>.
        /// </exception>
        protected void EnsureNotDisposed()
        {
            if (this.IsDisposed)
            {
                // The concrete type name is used, so the message names the derived class.
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        /// <summary>
        ///     Releases this instance's unmanaged and/or managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     True if this method is being called from <see cref="Dispose()"/>, false if otherwise.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            // The flag is set on both the Dispose and the finalizer paths.
            this.IsDisposed = true;
        }

        /// <summary>
        /// Each point is truncated toward zero. The result has the same length as the input, and an
        /// empty array gives an empty array.
        /// </summary>
        private static Point[] Convert([NotNull] PointF[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            var length = value.Length;
            var points = new Point[length];
            for (var i = 0; i < length; i++)
            {
                var point = value[i];
                points[i] = new Point((int) point.X, (int) point.Y);
            }
            return points;
        }

        private static Rectangle Convert(RectangleF value)
        {
            // Every field is truncated independently. Width and height are cut, not rounded: for
            // example {0.5, 0.5, 9.9, 9.9} becomes {0, 0, 9, 9}.
            return new Rectangle((int) value.X, (int) value.Y, (int) value.Width, (int) value.Height);
        }
    }
}
