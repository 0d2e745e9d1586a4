/*
 * Maps a requested font size, family and weight onto one of a fixed set of built-in printer fonts.
 * The static table lists Arial in regular and bold at several pixel sizes, each paired with a line
 * height and the printer's font name. GetPrinterFontInfo keeps only the entries whose family and
 * weight match exactly, then picks the entry nearest in size. It remembers the last request and
 * its answer in one static field shared by every caller, so repeated requests for the same font
 * skip the search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    internal class ONeilFontInfo : RenderFontInfo
    {
        private const string ARIAL = "Arial";
        private const string BOLD = "bold";

        /// <summary>
        /// Each entry gives family, render size, weight (null for regular), line height and printer
        /// font name, in that order. Sizes rise through the table, but heights do not rise with
        /// them.
        /// </summary>
        private static readonly ONeilFontInfo[] _PrinterFonts = new[]
        {
            new ONeilFontInfo(ARIAL, 16, null, 14, "AR12N"),
            new ONeilFontInfo(ARIAL, 16, BOLD, 14, "AR12B"),

            new ONeilFontInfo(ARIAL, 19, null, 17, "AR14N"),
            new ONeilFontInfo(ARIAL, 19, BOLD, 17, "AR14B"),

            new ONeilFontInfo(ARIAL, 22, null, 17, "AR16N"),
            new ONeilFontInfo(ARIAL, 22, BOLD, 17, "AR16B"),

            new ONeilFontInfo(ARIAL, 24, null, 17, "AR18N"),
            new ONeilFontInfo(ARIAL, 24, BOLD, 17, "AR18B"),

            new ONeilFontInfo(ARIAL, 27, null, 20, "AR20N"),
            new ONeilFontInfo(ARIAL, 27, BOLD, 20, "AR20B"),

            new ONeilFontInfo(ARIAL, 28, null, 17, "AR24N"),
            new ONeilFontInfo(ARIAL, 28, BOLD, 17, "AR24B"),

            new ONeilFontInfo(ARIAL, 30, null, 17, "AR28N"),
            new ONeilFontInfo(ARIAL, 30, BOLD, 17, "AR28B"),

            new ONeilFontInfo(ARIAL, 36, null, 17, "AR36N"),
            new ONeilFontInfo(ARIAL, 36, BOLD, 17, "AR36B")
        };

        public string FontFamily { get; private set; }

        public string FontWeight { get; private set; }

        public string PrinterFontName { get; private set; }

        public float FontHeight { get; private set; }

        /// <summary>
        /// Whether the font is bold comes from the printer font name ending in "B", not from
        /// fontWeight. All four rotations are passed to the base class as allowed.
        /// </summary>
        public ONeilFontInfo(string fontFamily, float fontSize, string fontWeight, float fontHeight, string printerFontName)
            : base(fontSize, printerFontName.EndsWith("B"), false, false, new[] { Rotation.None, Rotation.Right, Rotation.Inverted, Rotation.Left })
        {
            FontFamily = fontFamily;
            FontWeight = fontWeight;
            FontHeight = fontHeight;
            PrinterFontName = printerFontName;
        }

        public static ONeilFontInfo GetPrinterFontInfo(float fontSize, string fontFamily, string fontWeight)
        {
            // The cache is used only when size, family and weight all equal the last request. Any
            // difference repeats the search and replaces the cached entry.
            if (_LastFontInfo == null || _LastFontInfo.Size != fontSize || _LastFontInfo.Family != fontFamily || _LastFontInfo.Weight != fontWeight)
            {
                //Round off the decimal.
                fontSize = (float)Math.Round(fontSize);

                // Family and weight must match exactly, so a null weight selects only the regular
                // entries and "bold" selects only the bold ones.
                IEnumerable<ONeilFontInfo> printerFonts = _PrinterFonts
                    .Where(x => x.FontFamily == fontFamily)
                    .Where(x => x.FontWeight == fontWeight);

                // The distance between sizes is their absolute difference. For example, a request
                // for 25 is 1 away from 24 and 2 away from 27.
                ONeilFontInfo fontInfo = printerFonts.ClosestMatch(x => x.FontSize, fontSize, (x, y) => Math.Abs(x - y));

                _LastFontInfo = new CachedFontInfo(fontSize, fontFamily, fontWeight, fontInfo);
            }

            return _LastFontInfo.FontInfo;
        }

        /// <summary>
        /// Holds only the most recent lookup. It stays null until the first call.
        /// </summary>
        private static CachedFontInfo _LastFontInfo = null;

        private class CachedFontInfo
        {
            public float Size { get; private set; }

            public string Family { get; private set; }

            public string Weight { get; private set; }

            public ONeilFontInfo FontInfo { get; private set; }

            public CachedFontInfo(float fontSize, string fontFamily, string fontWeight, ONeilFontInfo fontInfo)
            {
                Size = fontSize;
                Family = fontFamily;
                Weight = fontWeight;
                FontInfo = fontInfo;
            }
        }
    }
}
