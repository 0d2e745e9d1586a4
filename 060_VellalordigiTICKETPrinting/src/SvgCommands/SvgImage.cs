using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
  /// <summary>
  /// A type that represents an image
  /// </summary>
  /// <seealso cref="Vellalor.digiTICKET.Printing.SvgCommands.SvgCommandBase" />
  /// <seealso cref="Vellalor.digiTICKET.Printing.SvgCommands.ISvgRotationCommand" />
  public class SvgImage : SvgCommandBase, ISvgRotationCommand
  {
    /// <summary>
    /// Represents the name of the string stored in XML that identifies an image node
    /// </summary>
    private const string IMAGE = "image";

    /// <summary>
    /// Constant string that prefixes the base64 encoded image data
    /// </summary>
    protected const string IMAGE_SPECIFIER_INFO = "data:image/jpg;base64,";

    /// <summary>
    /// Represents the name of the string stored in XML that identifies a rotation node
    /// </summary>
    private const string ROTATE = "rotate";

    /// <summary>
    /// Backing field for the <see cref="RawImageData"/>
    /// </summary>
    private byte[] _RawImageData;

    /// <summary>
    /// Backing field for the <see cref="Rotate"/>
    /// </summary>
    private Rotation rotate;

    /// <summary>
    /// Gets a value indicating whether this instance has an image.
    /// </summary>
    public bool HasImage
    {
      // Data of 1 to 100 bytes counts as no image, so GetRawImage throws for it, while
      // WriteImageData still writes any non-empty array.
      get { return RawImageData != null && RawImageData.Length > 100; }
    }

    /// <summary>
    /// Gets or sets the raw image data
    /// </summary>
    public byte[] RawImageData
    {
      get { return _RawImageData; }
      set { _RawImageData = value; }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="SvgImage"/> class.
    /// </summary>
    public SvgImage()
      : base()
    {
    }

    internal SvgImage(PointF location, SizeF size, byte[] imageData, Rotation rotate)
      : base(location, size)
    {
      // The array is stored as given, not copied, so later changes by the caller show up here.
      RawImageData = imageData;
      Rotate = rotate;
    }

    #region ISvgRotationCommand Members

    /// <summary>
    /// Gets or sets the rotation value
    /// </summary>
    /// <value>One of the <see cref="Rotation"/> values</value>
    public Rotation Rotate
    {
      get { return rotate; }
      set { rotate = value; }
    }

    /// <summary>
    /// Method for copying of the current instance
    /// </summary>
    /// <returns>Returns a deep copy of the current instance</returns>
    public override ISvgCommand Clone()
    {
      // The byte array is cloned so the copy and the original never share image bytes.
      var obj = new SvgImage()
      {
        Rotate = Rotate,
        RawImageData = RawImageData == null ? null : (Byte[])RawImageData.Clone()
      };

      CopyToClone(obj);

      return obj;
    }

    /// <summary>
    /// Returns the <see cref="Image"/> value build from the <see cref="SvgCommandBase.Location" />
    /// and <see cref="SvgCommandBase.Size" /> of the current implementing instance
    /// </summary>
    /// <returns>
    /// An <see cref="Image"/> instance.
    /// </returns>
    public Image GetImage()
    {
      // The returned Image belongs to the caller, who must dispose it.
      var image = GetRawImage();

      try
      {
        // Added for scaling image the wrong size
        var imageSize = image.Size.ToSizeF();
        // Resizing happens before rotation, so Size is the unrotated size. A Left or Right
        // rotation swaps the width and height of the result.
        if (imageSize != Size)
        {
          // The original is disposed once the resized copy exists, and only the copy is returned.
          using (var original = image)
          {
            image = ResizeImage(original, Size.ToSize());
          }
        }

        if (Rotate != Rotation.None)
        {
          image.RotateFlip(Cast(Rotate));
        }
      }
      catch
      {
        // On failure the image is disposed before rethrowing so no GDI+ object is left open.
        if (image != null)
        {
          image.Dispose();
        }

        throw;
      }

      return image;
    }

    /// <summary>
    /// Method for getting the original image
    /// </summary>
    /// <returns>The original image</returns>
    /// <exception cref="System.InvalidOperationException">Command image data either
    ///   <para>- is not an image -or- </para>
    ///   <para>- did not contain an image</para>
    /// </exception>
    public Image GetRawImage()
    {
      if (!HasImage)
      {
        throw new InvalidOperationException("Command does not contain an image data");
      }

      return GetImage(RawImageData);
    }

    /// <summary>
    /// Sets the incoming XmlReader into the current instance
    /// </summary>
    /// <param name="reader">The XmlReader containing the serialized data.</param>
    /// <exception cref="InvalidOperationException">
    ///   <para>The node name and XML namespace of the current node do
    ///   not match the name and namespace of <see cref="SvgCommandCollection">class</see>.</para>
    /// </exception>
    /// <exception cref="XmlDeserializeException">
    ///   <para><paramref name="reader"/> does not contain a supported element; current element
    ///   identified by <paramref name="reader"/>.<see cref="XmlReader.LocalName"/> and
    ///   <paramref name="reader"/>.<see cref="XmlReader.NamespaceURI"/>).</para>
    ///   <para>-- or --</para>
    ///   <para>No element is continent for the value</para>
    /// </exception>
    public override void Read(XmlReader reader)
    {
      // First read the location and size
      UnscaledRelativeLocation = ReadLocation(reader);
      UnscaledSize = ReadSize(reader);
      Rotate = (Rotation)ReadAttributeAs(reader, ROTATE, 0);
      RawImageData = ReadImageData(reader);
    }

    /// <summary>
    /// Writes the clone to a provided writer
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter" /> that contains serializable data.</param>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="writer"/> is null.</exception>
    /// <exception cref="Exception">Thrown if an error occurs during serialization.
    /// The original exception is available using the System.Exception.InnerException property.
    /// </exception>
    public override void Write(XmlWriter writer)
    {
      writer.WriteStartElement(IMAGE);
      WriteLocation(writer, Location);
      WriteSize(writer, Size);
      if (Rotate > Rotation.None)
      {
        WriteAttribute(writer, ROTATE, Rotate);
      }
      WriteImageData(writer);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Writes the image data to the given <paramref name="writer" />
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter" /> to write the
    /// image data to</param>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="writer"/> is null.</exception>
    protected virtual void WriteImageData(XmlWriter writer)
    {
      if (RawImageData != null && RawImageData.Length > 0)
      {
        // The same fixed prefix is written for any data, and ReadImageData strips it again. Null
        // or empty data writes no text, leaving the element empty.
        writer.WriteString(string.Format(CultureInfo.InvariantCulture, "{0}{1}", IMAGE_SPECIFIER_INFO, Convert.ToBase64String(RawImageData)));
      }
    }
    #endregion

    private static RotateFlipType Cast(Rotation value)
    {
      switch (value)
      {
        case Rotation.None:
          return RotateFlipType.RotateNoneFlipNone;
        case Rotation.Right:
          return RotateFlipType.Rotate90FlipNone;
        case Rotation.Inverted:
          return RotateFlipType.Rotate180FlipNone;
        case Rotation.Left:
          return RotateFlipType.Rotate270FlipNone;
      }

      // Values outside the four named rotations throw.
      throw new ArgumentOutOfRangeException("value");
    }
    /// <summary>
    /// Parses the string into an <see cref="Image"/>
    /// </summary>
    /// <param name="imageData">The image data</param>
    /// <returns>An <see cref="Image"/> representing the <paramref name="imageData"/>
    /// provided</returns>
    /// <exception cref="ArgumentException">
    ///   <paramref name="imageData"/> contains invalid elements.
    /// </exception>
    private static Image GetImage(byte[] imageData)
    {
      return imageData == null
        ? null
        : imageData.AsImage()
        ;
    }

    /// <summary>
    /// Method for reading a image data
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    /// <exception cref="System.InvalidOperationException">
    /// <paramref name="reader"/> does not contain a
    /// supported element; current element identified by
    /// <paramref name="reader"/>.<see
    /// cref="System.Xml.XmlReader.LocalName"/> and <paramref
    /// name="reader"/>.<see
    /// cref="System.Xml.XmlReader.NamespaceURI"/>).
    /// </exception>
    /// <exception cref="XmlDeserializeException">No element is continent for the value</exception>
    private static byte[] ReadImageData(XmlReader reader)
    {
      string value = null;

      reader.MoveToElement();
      if (!reader.IsEmptyElement)
      {
        // Only a direct text child is read. CDATA, a child element or an empty element leave the
        // image null.
        if (reader.Read() && reader.NodeType == XmlNodeType.Text)
        {
          value = reader.Value;
        }
      }

      if (!string.IsNullOrEmpty(value))
      {
        // Text before the prefix is dropped. Without the prefix the whole text is decoded as
        // base64, and invalid base64 makes FromBase64String throw FormatException.
        var index = value.IndexOf(IMAGE_SPECIFIER_INFO, StringComparison.Ordinal);

        if (index > -1)
        {
          value = value.Substring(index + IMAGE_SPECIFIER_INFO.Length);
        }

        // A value that is only the prefix yields null rather than an empty array.
        return value == string.Empty
          ? null
          : Convert.FromBase64String(value)
          ;
      }

      return null;
    }

    /// <summary>
    /// Resizes the image
    /// </summary>
    /// <param name="value">The image to resize</param>
    /// <param name="toSize">Size of image to</param>
    /// <returns>The resized image or null if <paramref name="value"/> is null</returns>
    private static Image ResizeImage(Image value, Size toSize)
    {
      if (value == null)
      {
        return null;
      }

      // A zero or negative width or height makes the Bitmap constructor throw ArgumentException.
      var result = new Bitmap(value, toSize.Width, toSize.Height);

      try
      {
        using (var graphics = Graphics.FromImage(result))
        {
          graphics.DrawImage(
            value,
            new Rectangle(0, 0, toSize.Width, toSize.Height),
            0, 0, value.Width, value.Height,
            GraphicsUnit.Pixel);
        }
      }
      catch
      {
        // Only the new bitmap is disposed on failure, and the input stays with the caller.
        result.Dispose();
        throw;
      }

      return result;
    }
  }
}
