/*
 * Supplies fonts to the base provider keyed by family, size, style and unit; every lookup here
 * builds a new Font from those four values and reports success.
 */
using System.Drawing;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public class SvgTextFontProvider : AssociatedItemProviderBase<string, float, FontStyle, GraphicsUnit, Font>
    {
        #region Overrides of AssociatedItemProviderBase<string,float,FontStyle,GraphicsUnit,Font>

        protected override bool TryGetValue(string family, float fontSize, FontStyle style, GraphicsUnit unit, out Font result)
        {
            result = new Font(family, fontSize, style, unit);
            return true;
        }

        #endregion
    }
}
