/*
 * Measures text for the base provider. With a null font it fails and yields an empty size;
 * otherwise null or empty text measures as zero and other text is measured through the font's
 * GetTextSize helper.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public class SvgTextSizeProvider : AssociatedItemProviderBase<String, Font, SizeF>
    {
        #region Overrides of AssociatedItemProviderBase<string,Font,SizeF>

        protected override Boolean TryGetValue(string text, Font font, out SizeF result)
        {
            result = default(SizeF);
            var success = false;
            if(font != null)
            {
                result = String.IsNullOrEmpty(text) ? new SizeF(0, 0) : font.GetTextSize(text).ToSizeF();
                success = true;
            }
            return success;
        }

        #endregion
    }
}
