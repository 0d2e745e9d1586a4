/*
 * Describes a CPCL font by pairing a one-character font id and storage location with a file name,
 * on top of the bold, italic and underline flags passed to the scalable font base.
 */
using System;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Cpcl
{
    internal class CpclFontInfo :
        RenderScalableFontInfo
    {
        public char FontId { get; private set; }
        public char StorageLocation { get; private set; }
        public String FileName { get; set; }

        /// <summary>
        /// Chains to the full constructor with every unspecified style flag set to false.
        /// </summary>
        public CpclFontInfo(char fontId, char deviceId, string fileName) :
            this(fontId, deviceId, fileName, false, false, false)
        { }

        public CpclFontInfo(char fontId, char deviceId, string fileName, bool isBold) :
            this(fontId, deviceId, fileName, isBold, false, false)
        { }

        public CpclFontInfo(char fontId, char deviceId, string fileName, bool isBold,
            bool isItalic, bool isUnderline) :
            base(isBold, isItalic, isUnderline)
        {
            this.FontId = fontId;
            // The deviceId argument is stored here as the storage location.
            this.StorageLocation = deviceId;
            this.FileName = fileName;
        }
    }
}
