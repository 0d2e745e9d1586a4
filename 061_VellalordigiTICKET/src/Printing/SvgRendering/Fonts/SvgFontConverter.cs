using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Fonts
{
    /// <summary>
    /// Picks the printer font for a text command from the fonts the printer has. A scalable font
    /// takes the text's size; every font takes the text's rotation.
    /// </summary>
    internal abstract class SvgFontConverter<TFontInfo>
        where TFontInfo : RenderFontInfo
    {
        private readonly TFontInfo[] _Fonts;

        protected SvgFontConverter(IEnumerable<TFontInfo> fonts)
        {
            _Fonts = fonts.ToArray();
        }

        protected abstract bool IsMatch(SvgText text, TFontInfo fontInfo);

        public TFontInfo GetFont(SvgText text)
        {
            var result = FindFont(text);
            var scalable = result as RenderScalableFontInfo;
            if (scalable != null)
                scalable.SetFontSize(text.FontSize);
            result.Rotation = text.Rotate;
            return result;
        }

        public IEnumerable<TFontInfo> GetUsedFonts(IEnumerable<ISvgCommand> page)
        {
            return page.OfType<SvgText>().Select(FindFont).Distinct().ToArray();
        }

        private TFontInfo FindFont(SvgText text)
        {
            return _Fonts.First(x => IsMatch(text, x));
        }
    }
}
