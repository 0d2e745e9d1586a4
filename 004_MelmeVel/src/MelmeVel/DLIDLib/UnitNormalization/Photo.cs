using System;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Text;
using App;

namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// Wraps an embedded image that is decoded lazily on first access to Image or Format; the raw
    /// bytes are kept as given.
    /// </summary>
    public class Photo
    {
        /// <summary>
        /// Allows a customer to set a method to be used for decoding photos that are reported as wrong, or attempt to decode other formats that the library does not already support.
        /// </summary>
        internal static DecodePhotoDelegate FallbackDecoder { get; set; }

        /// <summary>
        /// Constructor for library use. Do not use directly.
        /// </summary>
        /// <param name="RawImage"></param>
        /// <param name="Format"></param>
        internal Photo(string RawImage, EmbeddedImageFormat Format, IIdentification MemberIdentification)
        {
            if (string.IsNullOrEmpty(RawImage))
                throw new ArgumentNullException("May not pass null data to Photo object.");

            m_ExpectedFormat = Format;
            // The string is turned back into bytes with the system default code page, so the bytes
            // match the original only where that page round-trips each character.
            m_RawImage = System.Text.Encoding.Default.GetBytes(RawImage);
            Contribution = MemberIdentification;
        }

        /// <summary>
        /// Image object of photo embedded in license.
        /// </summary>
        public Image Image
        {
            get
            {
                // Image lets a fallback decoder's ParseException propagate, while Format swallows
                // it and reports whatever format was recorded.
                if (m_ParsedImage == false)
                    ParseImage();

                return m_Image;
            }
        }

        /// <summary>
        /// If known, the format of the photo, after attempting to decode.
        /// </summary>
        public EmbeddedImageFormat Format
        {
            get
            {
                if (m_ParsedImage == false)
                {
                    try
                    {
                        ParseImage();
                    }
                    catch
                    {
                        //assume whatever happened, it's handled.
                    }
                }

                return m_Format;
            }
        }

        /// <summary>
        /// The expected format of the photo, per AAMVA version.
        /// </summary>
        public EmbeddedImageFormat ExpectedFormat
        {
            get { return m_ExpectedFormat; }
        }

        /// <summary>
        /// The raw image data as it was extracted from media.
        /// </summary>
        public byte[] RawImage
        {
            get { return m_RawImage; }
        }

        #region "Implementation Detail"
        private void ParseImage()
        {
            // The flag is set before decoding so a failed decode is not retried on later access.
            m_ParsedImage = true;
            m_Format = EmbeddedImageFormat.Unknown;

            try
            {
                System.IO.MemoryStream mem = new System.IO.MemoryStream(m_RawImage);

                m_Image = new Bitmap(mem);

                if (m_Image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                    m_Format = EmbeddedImageFormat.JPEG;
            }
            catch (Exception ex)
            {
                // With no fallback decoder the failure is silent: Image stays null and Format
                // stays Unknown.
                if (FallbackDecoder != null)
                {
                    // The decoder starts from the expected format and may change it by reference;
                    // the returned value becomes the reported format.
                    var Format = m_ExpectedFormat;
                    
                    try
                    {
                        m_Image = FallbackDecoder(ref Format, m_RawImage, Contribution);
                        m_Format = Format;
                    }
                    catch (Exception ex2)
                    {
                        throw new ParseException("Unable to locate or parse photo." + ex2.Message, ex2);
                    }
                }
            }
        }

        public override string ToString()
        {
            if (m_Image != null)
                return string.Format(SharedState.Culture, "{0} at {1}", Format.ToString(), Image.Size.ToString());
            else
                return string.Format(SharedState.Culture, "Unknown image format, expected {0} with {1} bytes of data.", m_ExpectedFormat, RawImage.Length);
        }



        byte[] m_RawImage;
        EmbeddedImageFormat m_ExpectedFormat;
        IIdentification Contribution;

        Image m_Image;
        EmbeddedImageFormat m_Format;
        bool m_ParsedImage;
        #endregion
    }
}
