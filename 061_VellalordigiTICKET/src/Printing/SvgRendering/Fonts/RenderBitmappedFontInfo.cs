/*
 * Abstract RenderFontInfo base that passes font size and bold, italic and underline flags to the
 * base class, together with the rotations the font supports.
 */
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Fonts {
    internal abstract class RenderBitmappedFontInfo : RenderFontInfo {
        /// <summary>
        /// Defaults to all four rotations: none, right, inverted and left.
        /// </summary>
        protected RenderBitmappedFontInfo(float fontSize, bool isBold, bool isItalic, bool isUnderline)
            : base(fontSize, isBold, isItalic, isUnderline, new[] { Printing.Rotation.None, Printing.Rotation.Right, Printing.Rotation.Inverted, Printing.Rotation.Left }) {
        }

        /// <summary>
        /// Lets a subclass supply its own list of supported rotations.
        /// </summary>
        protected RenderBitmappedFontInfo(float fontSize, bool isBold, bool isItalic, bool isUnderline, Rotation[] supportedRotations)
            : base(fontSize, isBold, isItalic, isUnderline, supportedRotations) {
        }
    }
}
