/*
 * Holds an embedded photo as raw bytes and decodes it into an Image on the first access to Image
 * or Format. Decode tries System.Drawing's Bitmap first and, if that throws, the static
 * fallbackDecoder shared by all instances, which can also report the actual format. The decoded
 * flag is set before decoding begins, so each instance attempts decoding only once, even when it
 * fails.
 */
namespace MelmeVel.DLIDLib.UnitNormalization
{
    using MelmeVel.DLIDLib.IdentificationTypes;
    using DriverLicense;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;

    public class Photo
    {
        private static DecodePhotoDelegate fallbackDecoder;
        private byte[] rawImage;
        private EmbeddedImageFormat expectedFormat;
        private IIdentification id;
        private Image image;
        private EmbeddedImageFormat format;
        private bool decoded;

        internal Photo(string RawImage, EmbeddedImageFormat ExpectedFormat, IIdentification ID)
        {
            if (string.IsNullOrEmpty(RawImage))
            {
                throw new ArgumentNullException(EmbeddedResources.hz(0x3b1c));
            }
            this.expectedFormat = ExpectedFormat;
            // The characters become bytes through Encoding.Default, so the bytes match the source
            // image data only when the string was built with that same encoding.
            this.rawImage = Encoding.Default.GetBytes(RawImage);
            this.id = ID;
        }

        internal static DecodePhotoDelegate FallbackDecoder
        {
            get
            {
                return fallbackDecoder;
            }
            set
            {
                fallbackDecoder = value;
            }
        }
        public Image Image
        {
            get
            {
                if (!this.decoded)
                {
                    // A fallback decoder failure is thrown here on the first call, and later calls
                    // return the null image without retrying.
                    this.Decode();
                }
                return this.image;
            }
        }
        public EmbeddedImageFormat Format
        {
            get
            {
                if (!this.decoded)
                {
                    // Unlike Image, this getter swallows decoding errors and then returns whatever
                    // format was set, Unknown by default.
                    try
                    {
                        this.Decode();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                return this.format;
            }
        }
        public EmbeddedImageFormat ExpectedFormat
        {
            get
            {
                return this.expectedFormat;
            }
        }
        public byte[] RawImage
        {
            get
            {
                return this.rawImage;
            }
        }

        private void Decode()
        {
            this.decoded = true;
            this.format = EmbeddedImageFormat.Unknown;
            try
            {
                // The MemoryStream is not disposed because a Bitmap built from a stream needs that
                // stream for its lifetime. This path leaves format at Unknown.
                this.image = new Bitmap(new MemoryStream(this.rawImage));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Without a fallback decoder the failure is dropped and image stays null.
                if (fallbackDecoder != null)
                {
                    // The expected format is passed by reference, and whatever the decoder writes
                    // back becomes format.
                    EmbeddedImageFormat embeddedImageFormat = this.expectedFormat;
                    try
                    {
                        this.image = fallbackDecoder(ref embeddedImageFormat, this.rawImage, this.id);
                        this.format = embeddedImageFormat;
                    }
                    catch (Exception fallbackEx)
                    {
                        ProjectData.SetProjectError(fallbackEx);
                        throw new ParseException(EmbeddedResources.hz(0x3a6d) + fallbackEx.Message, fallbackEx);
                    }
                }
                ProjectData.ClearProjectError();
            }
        }

        public override string ToString()
        {
            // The image field is read directly, so before any decode the output shows the expected
            // format and raw byte count, and no decode is triggered.
            if (this.image != null)
            {
                return string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x3aac), new object[] { this.Format.ToString(), this.Image.Size.ToString() });
            }
            return string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x3ae1), new object[] { this.expectedFormat, this.RawImage.Length });
        }
    }
}
