/*
 * Holds an image element of the SVG print layout as raw bytes and turns it into a drawable bitmap.
 * Read takes the location, size and rotation attributes and then the element's text, which is a
 * base64 payload that may be preceded by the jpg data-URI prefix. Write emits the same attributes
 * and text. GetImage builds on GetRawImage: it stretches the decoded image to the command's Size,
 * applies the quarter-turn rotation, and disposes intermediate images along the way.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    [DebuggerDisplay("Image: {Location}, {Size}, [{HasImage}]")]
    public class SvgImage : SvgCommandBase, ISvgRotationCommand
    {
        private const string IMAGE = "image";
        protected const string IMAGE_SPECIFIER_INFO = "data:image/jpg;base64,";
        private const string ROTATE = "rotate";

        /// <summary>
        /// Payloads of 100 bytes or fewer count as no image, so GetRawImage and GetImage throw for
        /// them.
        /// </summary>
        public bool HasImage => RawImageData != null && RawImageData.Length > 100;
        public byte[] RawImageData { get; set; }

        public SvgImage()
        { }

        internal SvgImage(PointF location, SizeF size, byte[] imageData, Rotation rotate) : base(location, size)
        {
            RawImageData = imageData;
            Rotate = rotate;
        }

        #region ISvgRotationCommand Members

        public Rotation Rotate
        {
            get;
            set;
        }

        #endregion

        public override ISvgCommand Clone()
        {
            // The byte array is cloned so that the copy and the original never share a buffer that
            // either could change.
            var cmd = new SvgImage()
            {
                Rotate = Rotate,
                RawImageData = RawImageData == null ? null : (byte[])RawImageData.Clone()
            };
            CopyToClone(cmd);
            return cmd;
        }
 
        /// <summary>
        /// Get the image resized to fit the image size as defined in the command and rotated if a rotation is defined.
        /// Note that the image will have its aspect ratio changed if the size is not proportional to the original image size.
        /// </summary>
        public Image GetImage()
        {
            var image = GetRawImage();

            try
            {
                var actualSize = image.Size.ToSizeF();
                if (actualSize != Size)
                {
                    // The decoded image is disposed once the resized copy exists, so only the copy
                    // reaches the caller.
                    using (var raw = image) { image = ResizeImage(raw, Size.ToSize()); }
                }

                // Rotation is applied after resizing, so a Right or Left turn swaps the result's
                // width and height; for example, a 200x100 Size comes back as 100x200.
                if (Rotate != Rotation.None)
                {
                    image.RotateFlip(Cast(Rotate));
                }
            }
            catch
            {
                // On failure, whichever image is current is disposed before rethrowing, so no
                // bitmap is left undisposed.
                if (image != null) { image.Dispose(); }
                throw;
            }

            return image;
        }

        /// <summary>
        /// Create a new image containing only the raw image without resizing due to a size change.
        /// WARNING: This will throw a Exception if there is not an image header recognised in the string.
        /// </summary>
        public Image GetRawImage()
        {
            if (!HasImage)
            {
                throw new InvalidOperationException("Command does not contain an image data");
            }

            return GetImage(RawImageData);
        }

        public override void Read(XmlReader reader)
        {
            // The attributes must be read first, because ReadImageData moves the reader off the
            // element and onto its content.
            UnscaledRelativeLocation = ReadLocation(reader);
            UnscaledSize = ReadSize(reader);
            Rotate = (Rotation)ReadAttributeAs(reader, ROTATE, 0);
            RawImageData = ReadImageData(reader);
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(IMAGE);

            WriteLocation(writer, Location);
            WriteSize(writer, Size);
            // Rotation is written as its numeric value, matching how Read parses it.
            WriteAttribute(writer, ROTATE, Rotate);
            WriteImageData(writer);

            writer.WriteEndElement();
        }

        protected virtual void WriteImageData(XmlWriter writer)
        {
            if (RawImageData != null && RawImageData.Length > 0)
            {
                // Missing or empty data writes no text, which leaves an element that ReadImageData
                // reads back as null.
                writer.WriteString(string.Format(CultureInfo.InvariantCulture, "{0}{1}", IMAGE_SPECIFIER_INFO, Convert.ToBase64String(RawImageData)));
            }
        }

        /// <summary>
        /// Each quarter turn maps to the matching clockwise GDI+ rotation with no flip; a Rotation
        /// value outside the four cases throws.
        /// </summary>
        private static RotateFlipType Cast(Rotation value)
        {
            switch (value)
            {
                case Rotation.None: return RotateFlipType.RotateNoneFlipNone;
                case Rotation.Right: return RotateFlipType.Rotate90FlipNone;
                case Rotation.Inverted: return RotateFlipType.Rotate180FlipNone;
                case Rotation.Left: return RotateFlipType.Rotate270FlipNone;
                default: throw new ArgumentOutOfRangeException("value");
            }
        }

        private static Image GetImage(byte[] imageData)
        {
            return imageData == null ? null : imageData.AsImage();
        }

        private static byte[] ReadImageData(XmlReader reader)
        {
            byte[] imageData;

            var text = (string)null;

            // Only the first child node is looked at, and only if it is plain text; an empty
            // element, a CDATA section or any other node yields null image data.
            if (!reader.IsEmptyElement)
            {
                if (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Text)
                    {
                        text = reader.Value;
                    }
                }
            }

            if (!string.IsNullOrEmpty(text))
            {
                // The prefix may appear anywhere in the text, and it is dropped together with
                // everything before it; text without the prefix is decoded whole. Invalid base64
                // makes Convert.FromBase64String throw a FormatException, and every 4 base64
                // characters give 3 bytes.
                var imgSpecIndex = text.IndexOf(IMAGE_SPECIFIER_INFO, StringComparison.Ordinal);
                if (imgSpecIndex > -1) text = text.Substring(imgSpecIndex + IMAGE_SPECIFIER_INFO.Length);
                // Text that consisted only of the prefix is now empty and becomes null rather than
                // an empty array.
                imageData = text == string.Empty ? null : Convert.FromBase64String(text);
            }
            else
            {
                imageData = null;
            }

            return imageData;
        }

        private static Image ResizeImage(Image value, Size toSize)
        {
            Image newImage;

            if (value != null)
            {
                // The whole source image is drawn into the full target rectangle, which stretches
                // each axis independently; the new bitmap is disposed if drawing fails.
                newImage = new Bitmap(toSize.Width, toSize.Height);
                try
                {
                    using (var graphics = Graphics.FromImage(newImage))
                    {
                        graphics.DrawImage(value, new Rectangle(0, 0, toSize.Width, toSize.Height), 0, 0, value.Width, value.Height, GraphicsUnit.Pixel);
                    }
                }
                catch
                {
                    newImage.Dispose();
                    throw;
                }
            }
            else
            {
                newImage = null;
            }

            return newImage;
        }
    }
}
