/*
 * Font info whose size is set after construction through SetFontSize rather than passed to the
 * constructor.
 */
namespace Vellalor.digiTICKET.Printing.SvgRendering.Fonts
{
    internal abstract class RenderScalableFontInfo : RenderFontInfo
    {
        private float _FontSize;

        /// <summary>
        /// Overrides only the getter, so the -1 the constructors pass goes through the base setter
        /// and is never returned here; FontSize reads 0 until SetFontSize is called.
        /// </summary>
        public override float FontSize
        {
            get { return _FontSize; }
        }

        protected RenderScalableFontInfo(bool isBold, bool isItalic, bool isUnderline)
            : base(-1, isBold, isItalic, isUnderline, new[] { Rotation.None, Rotation.Right, Rotation.Inverted, Rotation.Left })
        {
        }

        protected RenderScalableFontInfo(bool isBold, bool isItalic, bool isUnderline, Rotation[] supportedRotations)
            : base(-1, isBold, isItalic, isUnderline, supportedRotations)
        {
        }

        public void SetFontSize(float value)
        {
            _FontSize = value;
        }
    }
}
