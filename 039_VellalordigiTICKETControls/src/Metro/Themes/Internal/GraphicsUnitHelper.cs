/*
 * Converts between short, case-insensitive unit names and GraphicsUnit values in both directions,
 * using one shared lookup table. Name-to-unit lookups can fail and return false. Unit-to-name
 * lookups scan the same table for the first entry with a matching value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    internal static class GraphicsUnitHelper
    {
        // --------------------------------------------------------- [Static] ---

        public static bool TryGetValue(string value, out GraphicsUnit result)
        {
            // Matching ignores case, so "PX" and "px" both give GraphicsUnit.Pixel; an unknown
            // name returns false, and a null name makes the dictionary throw
            // ArgumentNullException.
            return _GraphicsUnitNames.TryGetValue(value, out result);
        }

        public static bool TryGetValue(GraphicsUnit value, out string result)
        {
            // Every named GraphicsUnit member has an entry, so this returns true for them, e.g.
            // Millimeter gives "mm"; a value with no entry makes First throw
            // InvalidOperationException rather than returning false.
            result = _GraphicsUnitNames.First(x => x.Value == value).Key;
            return true;
        }

        /// <summary>
        /// There is one name per unit, so the reverse lookup is unambiguous.
        /// </summary>
        private static Dictionary<string, GraphicsUnit> _GraphicsUnitNames = new Dictionary<string, GraphicsUnit>(StringComparer.OrdinalIgnoreCase)
        { 
            { "world",   GraphicsUnit.World },
            { "display", GraphicsUnit.Display },
            { "px",      GraphicsUnit.Pixel },
            { "pt",      GraphicsUnit.Point },
            { "in",      GraphicsUnit.Inch },
            { "doc",     GraphicsUnit.Document },
            { "mm",      GraphicsUnit.Millimeter }
        };
    }
}
