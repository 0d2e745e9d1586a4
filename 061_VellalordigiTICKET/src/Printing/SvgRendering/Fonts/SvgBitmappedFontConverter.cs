/*
 * Matches SVG text to a fixed set of bitmapped fonts by size, keeping bold and regular fonts in
 * two separate ClosestMatchDictionary lookups keyed on font size. The constructor sorts each font
 * into one lookup by IsBold. IsMatch then looks up the text's size in the lookup for its weight
 * and reports whether the font stored there is the one being tested. As a result, only the single
 * font the lookup returns for a given size and weight can match.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Printing.SvgCommands;
using System;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Fonts
{
    internal abstract class SvgBitmappedFontConverter<TFontInfo> : SvgFontConverter<TFontInfo>
        where TFontInfo : RenderFontInfo
    {
        private ClosestMatchDictionary<Single, TFontInfo> _ClosestMatchRegularFontsLookup;
        private ClosestMatchDictionary<Single, TFontInfo> _ClosestMatchBoldFontsLookup;

        protected SvgBitmappedFontConverter(IEnumerable<TFontInfo> fonts)
            : base(fonts)
        {
            // The key bounds span all floats, and the lambda gives the midpoint of two keys, so 8
            // and 12 give 10.
            this._ClosestMatchRegularFontsLookup = new ClosestMatchDictionary<float, TFontInfo>(float.MinValue, float.MaxValue, (x, y) => (x + y) / 2f);
            this._ClosestMatchBoldFontsLookup = new ClosestMatchDictionary<float, TFontInfo>(float.MinValue, float.MaxValue, (x, y) => (x + y) / 2f);
            foreach (TFontInfo font in fonts)
            {
                if (font.IsBold)
                {
                    this._ClosestMatchBoldFontsLookup.Add(font.FontSize, font);
                }
                else
                {
                    this._ClosestMatchRegularFontsLookup.Add(font.FontSize, font);
                }
            }
        }

        protected override bool IsMatch(SvgText text, TFontInfo fontInfo)
        {
            Boolean result;

            if (text.IsBold)
            {
                result = this._ClosestMatchBoldFontsLookup[text.FontSize] == fontInfo;
            }
            else
            {
                result = this._ClosestMatchRegularFontsLookup[text.FontSize] == fontInfo;
            }

            return result;
        }
    }
}
