using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToImageConversions
{
    /// <summary>
    /// An image to image conversion for small (one byte per channel) pixel formats which primarily handles the creation 
    /// of a disabled/ghosting version of an image.
    /// </summary>
    /// <remarks>
    /// This implementation may not be ideal as it basically just mixes in a flat color, the Microsoft approach appears a little better as 
    /// it explicitly mixes in various colors so as to be more balanced in presentation.
    /// </remarks>
    public class SmallDisabledConversion : SmallImageToImageConversion
    {
        #region Fields

        /// <summary>
        /// The three channel factors sum to 0.5, so a bright pixel contributes at most about 127
        /// before the disabled value is added.
        /// </summary>
        private const float BLUE_FACTOR = 0.057F;
        private const float DISABLED_FACTOR = 0.5F;
        private const float GREEN_FACTOR = 0.2935F;
        private const float RED_FACTOR = 0.1495F;

        private byte _DisabledValue;

        #endregion
        #region Properties

        public override IEnumerable<PixelFormat> SupportedFormats => ImageConverter.OneBytePerChannelFormats;

	    #endregion
        #region Constructors

        public SmallDisabledConversion()
        {
            var systemControlColor = SystemColors.Control;
            // Half the average brightness of the system control colour, e.g. a control colour of
            // (240,240,240) gives 120, so the disabled tone follows the current theme.
            _DisabledValue = (byte)(((systemControlColor.R + systemControlColor.G + systemControlColor.B) / 3F) * DISABLED_FACTOR);
        }

        #endregion
        #region Methods

        protected override void Convert(ImageData<byte[]> imageData)
        {
            // VALIDATE
            if (imageData == null) throw new ArgumentNullException(nameof(imageData));

            var data = imageData.Data;
            // Steps one whole pixel at a time; the first three bytes of each pixel are rewritten
            // and any fourth byte such as alpha is left alone.
            for (var i = 0; i < data.Length; i += imageData.BytesPerPixel)
            {
                // For a white pixel this is 255 * 0.5 + 120 = 247.5, truncated to 247; the
                // weighted sum plus the disabled value stays within a byte for any control colour.
                var value = (byte)((data[i] * RED_FACTOR) +
                                   (data[i + 1] * GREEN_FACTOR) +
                                   (data[i + 2] * BLUE_FACTOR) +
                                   _DisabledValue);
                // Writing the same value to all three channels turns the pixel grey.
                data[i + 2] = data[i + 1] = data[i] = value;
            }
        }

        #endregion
    }
}
