using System.Drawing;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;
using Vellalor.digiTICKET.Printing.SvgRendering.Zpl;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Rw420
{
    /// <summary>
    /// The printer's resident scalable font, under one id for regular and one for bold text. Sizes
    /// are in dots, so a text's font size is the character height.
    /// </summary>
    internal class Rw420FontConverter : SvgFontConverter<ZplFontInfo>
    {
        private const char DEVICE = 'E';
        private const string FILE_NAME = "TT0003M_.FNT";

        public Rw420FontConverter()
            : base(new[]
            {
                new ZplFontInfo('1', DEVICE, FILE_NAME, false, GetFontDimensions, GetFontHeight),
                new ZplFontInfo('2', DEVICE, FILE_NAME, true, GetFontDimensions, GetFontHeight),
            })
        {
        }

        protected override bool IsMatch(SvgText text, ZplFontInfo fontInfo)
        {
            return text.IsBold == fontInfo.IsBold;
        }

        private static SizeF GetFontDimensions(float fontSize)
        {
            return new SizeF(fontSize, fontSize);
        }

        private static float GetFontHeight(float fontSize)
        {
            return fontSize;
        }
    }
}
