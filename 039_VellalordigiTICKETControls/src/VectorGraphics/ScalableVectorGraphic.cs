using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Svg;

namespace Vellalor.digiTICKET.Controls.VectorGraphics
{
    /// <summary>
    ///     Represents a Scalable Vector Graphic (SVG).
    /// </summary>
    internal class ScalableVectorGraphic: VectorGraphic
    {
        /// <summary>
        /// The setter is private; Clone sets it through an object initializer on the private
        /// constructor.
        /// </summary>
        internal SvgDocument Document { get; private set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ScalableVectorGraphic"/> class.
        /// </summary>
        private ScalableVectorGraphic()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ScalableVectorGraphic"/> class using a <see cref="string"/> path.
        /// </summary>
        /// <param name="fileName">
        ///     The <see cref="string"/> path to the file.
        /// </param>
        public ScalableVectorGraphic([NotNull] string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            // The whole file is parsed here, so a missing or malformed file fails at construction.
            Document = SvgDocument.Open(fileName);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ScalableVectorGraphic"/> class using a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">
        ///     The <see cref="Stream"/> to use.
        /// </param>
        public ScalableVectorGraphic([NotNull] Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // The stream is read from its current position and is not closed here; the caller
            // still owns it.
            Document = SvgDocument.Open<SvgDocument>(stream);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ScalableVectorGraphic"/> class using an array of binary data.
        /// </summary>
        /// <param name="value">
        ///     The binary data to use.
        /// </param>
        public ScalableVectorGraphic([NotNull] byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // The document is parsed fully inside the using block, and the memory stream is
            // disposed once Open returns.
            using (var stream = new MemoryStream(value))
            {
                stream.Seek(0, SeekOrigin.Begin);
                Document = SvgDocument.Open<SvgDocument>(stream);
            }
        }

        /// <summary>
        ///     Clones the scalable vector graphic.
        /// </summary>
        /// <returns>
        ///     A clone of the scalable vector graphic.
        /// </returns>
        public override object Clone()
        {
            // The private constructor is used so that no file or stream is read. The new instance
            // starts with no cached bounds, so its first read queries its own document.
            return new ScalableVectorGraphic { Document = (SvgDocument) Document.Clone() };
        }

        /// <summary>
        ///     Returns the bounds of this scalable vector graphic.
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
        protected internal override void GetBounds(out int x, out int y, out int width, out int height,
                                                   BoundsSpecified specified)
        {
            // Every output starts at zero, so unrequested fields come back as zero. X and Y are
            // always zero for this class.
            x = 0;
            y = 0;
            width = 0;
            height = 0;
            if ((specified & BoundsSpecified.Width) == BoundsSpecified.Width)
            {
                // The view box width is truncated, for example 120.8 becomes 120.
                width = (int) Document.ViewBox.Width;
            }
            if ((specified & BoundsSpecified.Height) == BoundsSpecified.Height)
            {
                height = (int) Document.ViewBox.Height;
            }
        }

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
        public override Image Rasterize()
        {
            // The document is rendered at its own size. The caller owns and must dispose the
            // returned image.
            return Document.Draw();
        }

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
        public override Image Rasterize(int width, int height)
        {
            // The caller owns and must dispose the returned image.
            return Document.Draw(width, height);
        }

        /// <summary>
        ///     Rotates, flips, or rotates and flips the vector graphic
        /// </summary>
        /// <param name="rotateFlipType">
        ///     A <see cref="RotateFlipType"/> member that specifies the type of rotation and flip to apply
        ///     to the vector graphic.
        /// </param>
        /// <exception cref="NotSupportedException">
        ///     Rotating and flipping is not supported for scalable vector graphics.
        /// </exception>
        public override void RotateFlip(RotateFlipType rotateFlipType)
        {
            // Always throws, whatever rotate or flip value is passed.
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Sets the bounds of this scalable vector graphics.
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
        protected internal override void SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Only Width and Height are handled; requested X and Y values are ignored.
            var isSpecifiedWidth = (specified & BoundsSpecified.Width) == BoundsSpecified.Width;
            var isSpecifiedHeight = (specified & BoundsSpecified.Height) == BoundsSpecified.Height;
            var isEmptyViewBox = Document.ViewBox == SvgViewBox.Empty;
            // A width is applied only when it differs from the current view box width, or when the
            // view box is empty.
            var shouldSetWidth = isSpecifiedWidth && (isEmptyViewBox || Document.ViewBox.Width != width);
            var shouldSetHeight = isSpecifiedHeight && (isEmptyViewBox || Document.ViewBox.Height != height);
            // Setting a dimension to the value it already has leaves the document untouched.
            if (shouldSetWidth || shouldSetHeight)
            {
                // A dimension that was not requested keeps its current value, so setting one side
                // does not reset the other.
                if (!isSpecifiedWidth)
                {
                    // With an empty view box, the unrequested side comes from the document's
                    // dimensions, truncated to an integer.
                    width
                        =
                            (int)
                            (isEmptyViewBox
                                 ? Document.GetDimensions().Width
                                 : Document.ViewBox.Width);
                }
                if (!isSpecifiedHeight)
                {
                    height
                        =
                            (int)
                            (isEmptyViewBox
                                 ? Document.GetDimensions().Height
                                 : Document.ViewBox.Height);
                }
                // The origin is reset to 0, 0. For example, a view box of 0 0 200 100 with Width
                // set to 50 becomes 0 0 50 100.
                Document.ViewBox = new SvgViewBox(0, 0, width, height);
            }
        }

        /// <summary>
        /// Reads a ScalableVectorGraphic object from the provided path to a file.
        /// </summary>
        /// <param name="file">
        /// The path to the SVG file.
        /// </param>
        /// <returns>
        /// The ScalableVectorGraphic object.
        /// </returns>
        public static ScalableVectorGraphic FromFile(string file)
        {
            // Same as the path-based constructor, including its argument check.
            return new ScalableVectorGraphic(file);
        }

        /// <summary>
        /// Reads a ScalableVectorGraphic object from the provided stream.
        /// </summary>
        /// <param name="stream">
        /// The Stream object that represents the SVG file.
        /// </param>
        /// <returns>
        /// The ScalableVectorGraphic object.
        /// </returns>
        public static ScalableVectorGraphic FromStream(Stream stream)
        {
            // Same as the stream-based constructor; the caller keeps ownership of the stream.
            return new ScalableVectorGraphic(stream);
        }
    }
}
