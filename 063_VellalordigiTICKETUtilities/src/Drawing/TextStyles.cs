/*
 * Supplies the regular, bold, italic and bold italic fonts of one family and size. Each Font is
 * created the first time its property is read, and the same instance is returned afterwards.
 * Disposal releases whichever fonts were created and clears their fields. The family passed in is
 * not disposed here.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing
{
    using System;
    using System.Drawing;

    internal class TextStyles : Disposable, ITextStyles
    {
        private readonly float _EmSize;
        private Font _Regular;
        private Font _Bold;
        private Font _Italic;
        private Font _BoldItalic;
        private readonly FontFamily _Family;

        public TextStyles(FontFamily family, float emSize)
        {
            _Family = family;
            _EmSize = emSize;
        }

        public Font Regular
        {
            get
            {
                // Created on first access only, so a style that is never read never allocates a
                // font.
                if (_Regular == null)
                {
                    _Regular = new Font(_Family, _EmSize, FontStyle.Regular);
                }
                return _Regular;
            }
        }

        public Font Bold
        {
            get
            {
                if (_Bold == null)
                {
                    _Bold = new Font(_Family, _EmSize, FontStyle.Bold);
                }
                return _Bold;
            }
        }

        public Font Italic
        {
            get
            {
                if (_Italic == null)
                {
                    _Italic = new Font(_Family, _EmSize, FontStyle.Italic);
                }
                return _Italic;
            }
        }

        public Font BoldItalic
        {
            get
            {
                if (_BoldItalic == null)
                {
                    // The Bold and Italic values are combined because FontStyle is a flags
                    // enumeration.
                    _BoldItalic = new Font(_Family, _EmSize, FontStyle.Bold | FontStyle.Italic);
                }
                return _BoldItalic;
            }
        }

        /// <summary>
        /// The fonts are released whatever the value of disposing.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (_Regular != null)
            {
                _Regular.Dispose();
                // Clearing the field keeps a second Dispose call from disposing the same font
                // again.
                _Regular = null;
            }
            if (_Bold != null)
            {
                _Bold.Dispose();
                _Bold = null;
            }
            if (_Italic != null)
            {
                _Italic.Dispose();
                _Italic = null;
            }
            if (_BoldItalic != null)
            {
                _BoldItalic.Dispose();
                _BoldItalic = null;
            }
            base.Dispose(disposing);
        }
    }
}
