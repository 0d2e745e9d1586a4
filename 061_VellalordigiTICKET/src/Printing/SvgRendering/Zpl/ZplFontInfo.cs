using System;
using System.Drawing;

using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Zpl
{
    /// <summary>
    /// Represents font information for Zebra printing device
    /// </summary>
    internal class ZplFontInfo : RenderScalableFontInfo
    {
        /// <summary>
        /// Get font size
        /// </summary>
        /// <param name="fontSize">            
        /// The font Size
        /// </param>
        /// <returns>
        /// Font size
        /// </returns>
        private readonly Func<float, SizeF> _GetFontDimensionsDelegate;
        /// <summary>
        /// Get font height
        /// </summary>
        /// <param name="fontSize">            
        /// The font Size
        /// </param>
        /// <returns>
        /// The height of the font
        /// </returns>
        private readonly Func<float, float> _GetFontHeightDelegate;
        /// <summary>
        /// Gets the font identifier
        /// </summary>
        public char FontId { get; private set; }
        /// <summary>
        /// Gets the device ID
        /// </summary>
        public char DeviceId { get; private set; }
        /// <summary>
        /// Gets the file name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets the font size
        /// </summary>
        public SizeF FontDimensions {
            // Computed on every read from the current FontSize, so a later change to FontSize
            // shows up here without rebuilding the font info.
            get { return _GetFontDimensionsDelegate.Invoke(FontSize); }
        }
        #region Constructors

        /// <summary>
        /// Creates a new instance of ZplFontInfo
        /// </summary>
        /// <param name="fontId">            
        /// The font identifier
        /// </param>
        /// <param name="deviceId">            
        /// The device identifier for printing device
        /// </param>
        /// <param name="fileName">            
        /// The file name for the font
        /// </param>
        /// <param name="getFontDimensionsDelegate">            
        /// The delegate for get font size
        /// </param>
        /// <param name="getFontHeightDelegate">            
        /// The fon height
        /// </param>
        public ZplFontInfo(char fontId, char deviceId, string fileName, Func<float, SizeF> getFontDimensionsDelegate, Func<float, float> getFontHeightDelegate)
            : this(fontId, deviceId, fileName, false, false, false, getFontDimensionsDelegate, getFontHeightDelegate)
        {
        }
        /// <summary>
        /// Creates a new instance of ZplFontInfo
        /// </summary>
        /// <param name="fontId">            
        /// The font identifier
        /// </param>
        /// <param name="deviceId">            
        /// The device identifier for printing device
        /// </param>
        /// <param name="fileName">            
        /// The file name for the font
        /// </param>
        /// <param name="isBold">            
        /// Indicates if the font is bold
        /// </param>
        /// <param name="getFontDimensionsDelegate">            
        /// The delegate for get font size
        /// </param>
        /// <param name="getFontHeightDelegate">            
        /// The fon height
        /// </param>
        public ZplFontInfo(char fontId, char deviceId, string fileName, bool isBold, Func<float, SizeF> getFontDimensionsDelegate, Func<float, float> getFontHeightDelegate)
            : this(fontId, deviceId, fileName, isBold, false, false, getFontDimensionsDelegate, getFontHeightDelegate)
        {
        }
        /// <summary>
        /// Creates a new instance of ZplFontInfo
        /// </summary>
        /// <param name="fontId">            
        /// The font identifier
        /// </param>
        /// <param name="deviceId">            
        /// The device identifier for printing device
        /// </param>
        /// <param name="fileName">            
        /// The file name for the font
        /// </param>
        /// <param name="isBold">            
        /// Indicates if the font is bold
        /// </param>
        /// <param name="isItalic">            
        /// Indicates if the font is itelic
        /// </param>
        /// <param name="isUnderline">            
        /// Indicates if the font is underline
        /// </param>
        /// <param name="getFontDimensionsDelegate">            
        /// The delegate for get font size
        /// </param>
        /// <param name="getFontHeightDelegate">            
        /// The fon height
        /// </param>
        public ZplFontInfo(char fontId, char deviceId, string fileName, bool isBold, bool isItalic, bool isUnderline, Func<float, SizeF> getFontDimensionsDelegate, Func<float, float> getFontHeightDelegate)
            : base(isBold, isItalic, isUnderline)
        {
            // An empty file name is rejected too, and it raises the same ArgumentNullException as
            // null.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            if (getFontDimensionsDelegate == null)
                throw new ArgumentNullException("getFontDimensionsDelegate");
            if (getFontHeightDelegate == null)
                throw new ArgumentNullException("getFontHeightDelegate");

            // Both delegates are checked as non-null above, so FontDimensions and GetPrintPosition
            // call them without further checks.
            _GetFontDimensionsDelegate = getFontDimensionsDelegate;
            _GetFontHeightDelegate = getFontHeightDelegate;

            // FontId and DeviceId take any char without validation.
            FontId = fontId;
            DeviceId = deviceId;
            FileName = fileName;
        }
        #endregion

        /// <summary>
        /// Gets the print position
        /// </summary>
        /// <param name="value">            
        /// The <see cref="SvgText"/>
        /// </param>
        /// <returns>
        /// The <see cref="PointF"/>
        /// </returns>
        public override PointF GetPrintPosition(SvgText value)
        {
            // A null text throws before its rotation or bounds are read.
            if (value == null)
                throw new ArgumentNullException("value");

            float printPositionY;

            switch (value.Rotate)
            {
                case Rotation.None:
                case Rotation.Inverted:
                    // The height comes from the text's own FontSize, not this font info's
                    // FontSize. For unrotated or inverted text, Y moves up by one font height:
                    // Bounds.Y 100 with a height of 24 gives a print Y of 76.
                    float fontHeight = _GetFontHeightDelegate.Invoke(value.FontSize);

                    // BarTender docs state: "If a text object’s position is defined in the printer as 
                    // the upper right-hand corner of the text, you must make the y coordinate equal to 
                    // its logical position minus the label’s logical height."
                    printPositionY = value.Bounds.Y - fontHeight;
                    break;

                // Left and right rotations keep Bounds.Y unchanged, with no height offset.
                case Rotation.Right:
                case Rotation.Left:
                    printPositionY = value.Bounds.Y;
                    break;
                default:
                    // Any Rotation value besides these four ends up here, so a new rotation needs
                    // its own case above.
                    throw new InvalidOperationException(string.Format("Invalid rotation \"{0}\"", value.Rotate));
            }

            // X is always Bounds.Left, whatever the rotation; only Y depends on it.
            return new PointF(value.Bounds.Left, printPositionY);
        }   // End function GetPrintPosition
    }   // End class ZplFontInfo
}       // End namespace 
