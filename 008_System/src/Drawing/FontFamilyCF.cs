using System.Collections.Generic;
using System.Linq;
using System.Native;
using System.Runtime.InteropServices;

namespace System.Drawing
{
#if NETCF
    public class FontFamilyCF : IDisposable
    {
        private class FontFamilyInfo
        {
            private float _LogFontUnitsToEm;
            private readonly ENUMLOGFONT _EnumLogFont;
            private readonly NEWTEXTMETRIC _NewTextMetric;

            public string TypefaceName
            {
                get { return _EnumLogFont.FaceName; }
            }

            public int HeightEm
            {
                get { return (int)_NewTextMetric.SizeEm; }
            }

            public int CellAscentEm
            {
                get { return (int)(_NewTextMetric.Ascent * _LogFontUnitsToEm); }
            }

            public int CellDescentEm
            {
                get { return (int)(_NewTextMetric.Descent * _LogFontUnitsToEm); }
            }

            public int LineSpacingEm
            {
                get { return CellAscentEm + CellDescentEm; }
            }

            public GenericFontFamilies[] GenericFontFamilies { get; private set; }

            public FontStyle Style { get; private set; }

            public FONTTYPE FontType { get; private set; }

            public FontFamilyInfo(LOGFONT_FAMILY_ITEM logfontFamilyItem)
            {
                _EnumLogFont = logfontFamilyItem.EnumLogFont;
                _NewTextMetric = logfontFamilyItem.NewTextMetric;
                FontType = logfontFamilyItem.FontType;
                Style = GetFontStyle(_EnumLogFont.Style);
                GenericFontFamilies = GetGenericFontFamilies(_EnumLogFont.PitchAndFamily);
                _LogFontUnitsToEm = (float)_NewTextMetric.CellHeight / (_NewTextMetric.Ascent + _NewTextMetric.Descent);
            }

            private static GenericFontFamilies[] GetGenericFontFamilies(FF pitchAndFamily)
            {
                var result = new List<GenericFontFamilies>();
                FF family = pitchAndFamily & (FF)0xF0;

                if (family == FF.ROMAN)
                {
                    result.Add(GenericFontFamilies.Serif);
                }
                if (family == FF.SWISS)
                {
                    result.Add(GenericFontFamilies.SansSerif);
                }
                if (family == FF.MODERN ||
                    (pitchAndFamily & FF.FIXEDPITCH) == FF.FIXEDPITCH)
                {
                    result.Add(GenericFontFamilies.Monospace);
                }

                return result.ToArray();
            }

            private static FontStyle GetFontStyle(string styleText)
            {
                FontStyle fontStyle = 0;
                if (styleText.IndexOf("Regular", StringComparison.CurrentCultureIgnoreCase) > -1)
                {
                    fontStyle = 0;
                }
                if (styleText.IndexOf("Bold", StringComparison.CurrentCultureIgnoreCase) > -1)
                {
                    fontStyle |= FontStyle.Bold;
                }
                if (styleText.IndexOf("Italic", StringComparison.CurrentCultureIgnoreCase) > -1)
                {
                    fontStyle |= FontStyle.Italic;
                }
                if (styleText.IndexOf("Strikeout", StringComparison.CurrentCultureIgnoreCase) > -1)
                {
                    fontStyle |= FontStyle.Strikeout;
                }
                return fontStyle;
            }
        }

        private IDictionary<FontStyle, FontFamilyInfo> _FontFamilyInfoDictionary;
        private IDictionary<FontStyle, FontFamilyInfo> FontFamilyInfoDictionary
        {
            get
            {
                if (_FontFamilyInfoDictionary == null)
                {
                    _FontFamilyInfoDictionary = new Dictionary<FontStyle, FontFamilyInfo>();
                    SetFontInfos();
                }
                return _FontFamilyInfoDictionary;
            }
        }

        public string Name { get; private set; }

        internal GenericFontFamilies[] GenericFontFamilies
        {
            get { return GetGenericFontFamilies(); }
        }

        public FontFamilyCF(string name)
        {
            Name = name;
        }

        public void Dispose() { }

        private GenericFontFamilies[] GetGenericFontFamilies()
        {
            return FontFamilyInfoDictionary.Values.First().GenericFontFamilies;
        }

        private void SetFontInfos()
        {
            using (SafeHandle dc = Win32.GetDC())
            {
                LOGFONT_FAMILY_ITEM[] logfontFamilyItems = Win32.EnumFontFamilies(dc, Name);

                foreach (LOGFONT_FAMILY_ITEM logfontFamilyItem in logfontFamilyItems)
                {
                    FontFamilyInfo ffi = new FontFamilyInfo(logfontFamilyItem);
                    if (!FontFamilyInfoDictionary.ContainsKey(ffi.Style))
                    {
                        FontFamilyInfoDictionary.Add(ffi.Style, ffi);
                    }
                }
            }
        }

        public bool IsStyleAvailable(FontStyle style)
        {
            FontFamilyInfo val;
            return FontFamilyInfoDictionary.TryGetValue(style, out val);
        }

        public int GetEmHeight(FontStyle style)
        {
            FontFamilyInfo info;
            if (!FontFamilyInfoDictionary.TryGetValue(style, out info))
            {
                throw new InvalidOperationException(string.Format("FontStyle {0} is not available for this font", style));
            }

            return info.HeightEm;
        }

        public int GetCellAscent(FontStyle style)
        {
            FontFamilyInfo info;
            if (!FontFamilyInfoDictionary.TryGetValue(style, out info))
            {
                throw new InvalidOperationException(string.Format("FontStyle {0} is not available for this font", style));
            }

            return info.CellAscentEm;
        }

        public int GetCellDescent(FontStyle style)
        {
            FontFamilyInfo info;
            if (!FontFamilyInfoDictionary.TryGetValue(style, out info))
            {
                throw new InvalidOperationException(string.Format("FontStyle {0} is not available for this font", style));
            }

            return info.CellDescentEm;
        }

        public int GetLineSpacing(FontStyle style)
        {
            FontFamilyInfo info;
            if (!FontFamilyInfoDictionary.TryGetValue(style, out info))
            {
                throw new InvalidOperationException(string.Format("FontStyle {0} is not available for this font", style));
            }

            return info.LineSpacingEm;
        }

        private static FontFamilyCF[] _Families;
        public static FontFamilyCF[] Families
        {
            get
            {
                if (_Families == null)
                {
                    _Families = GetFontFamilies();
                }
                return _Families;
            }
        }

        public static FontFamilyCF GenericSansSerif
        {
            get
            {
                return Families.First(x => x.GenericFontFamilies.Contains(GenericFontFamilies.SansSerif));
            }
        }

        public static FontFamilyCF GenericSerif
        {
            get
            {
                return Families.First(x => x.GenericFontFamilies.Contains(GenericFontFamilies.Serif));
            }
        }

        public static FontFamilyCF GenericMonospace
        {
            get
            {
                return Families.First(x => x.GenericFontFamilies.Contains(GenericFontFamilies.Monospace));
            }
        }

        private static FontFamilyCF[] GetFontFamilies()
        {
            List<FontFamilyCF> fontFamilies = new List<FontFamilyCF>();
            using (SafeHandle dc = Win32.GetDC())
            {
                LOGFONT_FAMILY_ITEM[] enumlogfonts = Win32.EnumFontFamilies(dc, null);
                foreach (var elf in enumlogfonts)
                {
                    fontFamilies.Add(new FontFamilyCF(elf.EnumLogFont.FaceName));
                }
            }
            return fontFamilies.ToArray();
        }

        public static implicit operator FontFamily(FontFamilyCF value)
        {
            FontFamily fontFamily;
            if (value.Name == FontFamily.GenericMonospace.Name)
            {
                fontFamily = FontFamily.GenericMonospace;
            }
            else if (value.Name == FontFamily.GenericSansSerif.Name)
            {
                fontFamily = FontFamily.GenericSansSerif;
            }
            else if(value.Name == FontFamily.GenericSerif.Name)
            {
                fontFamily = FontFamily.GenericSerif;
            }
            else
            {
                throw new NotSupportedException();
            }
            return fontFamily;
        }
    }
#endif
}
