/*
 * Describes a font for rendering SVG text: bold, italic and underline flags, a size, and a current
 * rotation that may only take values from a supported set fixed at construction. Subclasses can
 * override where text is placed and how the size is reported.
 */
using System;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Fonts
{
    internal abstract class RenderFontInfo
    {
        private Rotation _Rotation;

        /// <summary>
        /// By default text is placed at the top-left corner of its bounds; subclasses override this
        /// to shift the anchor.
        /// </summary>
        public virtual PointF GetPrintPosition(SvgText value)
        {
            return value.Bounds.Location;
        }

        public bool IsBold { get; private set; }

        public bool IsItalic { get; private set; }

        public bool IsUnderline { get; private set; }

        public Rotation[] SupportedRotations { get; private set; }

        public virtual float FontSize { get; private set; }

        public Rotation Rotation
        {
            get { return _Rotation; }
            set
            {
                // Assigning the current value returns at once, so it is accepted even if it is not
                // in SupportedRotations.
                if (_Rotation == value) return;
                if (!SupportedRotations.Contains(value))
                    throw new ArgumentOutOfRangeException("value", string.Format("Rotation of \"{0}\" is not supported by this font", value));
                _Rotation = value;
            }
        }

        /// <summary>
        /// Allows all four rotations.
        /// </summary>
        protected RenderFontInfo(float fontSize, bool isBold, bool isItalic, bool isUnderline)
            : this(fontSize, isBold, isItalic, isUnderline, new[] { Rotation.None, Rotation.Right, Rotation.Inverted, Rotation.Left })
        {
        }

        protected RenderFontInfo(float fontSize, bool isBold, bool isItalic, bool isUnderline, Rotation[] supportedRotations)
        {
            FontSize = fontSize;
            IsBold = isBold;
            IsItalic = isItalic;
            IsUnderline = isUnderline;
            SupportedRotations = supportedRotations;
        }

        /// <summary>
        /// XORs the hashes of the three flags, the size and the rotation, each scaled by 397 except
        /// IsBold; unchecked lets the multiplications wrap instead of throwing on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return IsBold.GetHashCode() ^ (IsItalic.GetHashCode() * 397) ^ (IsUnderline.GetHashCode() * 397) ^ (FontSize.GetHashCode() * 397) ^ (Rotation.GetHashCode() * 397);
            }
        }
    }
}
