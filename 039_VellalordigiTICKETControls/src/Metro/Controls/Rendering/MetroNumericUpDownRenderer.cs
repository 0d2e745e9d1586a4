/*
 * Measures and draws a numeric up-down control as its text plus two arrow buttons found on the
 * owner. Preferred size starts from the measured text, is widened by the preferred widths and
 * horizontal margins of the down and up glyph buttons, and is then grown by the owner's padding
 * plus border thickness. Drawing renders the foreground text into the given bounds before the base
 * content rendering runs. One shared instance is exposed through Default.
 */
#region

using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Xml.Serialization;
using System.Windows.Forms;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroNumericUpDownRenderer : MetroTextRendererBase<IMetroNumericUpDown>
    {
        #region Constructors

        public MetroNumericUpDownRenderer()
        {
        }

        #endregion

        #region Properties

        protected override string MeasureEmptyTextValue
        {
            get { return "Measure"; }
        }

        #endregion

        #region Methods

        protected override Size GetPreferredSize(IMetroNumericUpDown owner, Size proposedSize)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }

            // Both lookups throw InvalidOperationException when the owner has no matching glyph
            // button, so measuring fails outright instead of sizing without the buttons.
            var downButton = GetDownButton(owner);
            var upButton = GetUpButton(owner);
            var downButtonWidth = downButton.GetPreferredSize(Size.Empty).Width + downButton.Margin.Horizontal;
            var upButtonWidth = upButton.GetPreferredSize(Size.Empty).Width + upButton.Margin.Horizontal;
            // For example, two buttons with a preferred width of 16 and 1-pixel left and right
            // margins add 18 each, 36 in total, to the text width; padding and border are applied
            // after the button width.
            return MeasureText(owner, proposedSize).Inflate(downButtonWidth + upButtonWidth, 0).Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroNumericUpDown owner)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }

            // Until the window handle exists, TextAlign is not read and MiddleLeft is used in its
            // place.
            ContentAlignment textAlign = owner.IsHandleCreated ? owner.TextAlign : ContentAlignment.MiddleLeft;
            return TextFormatFlagsConverter.Convert(textAlign, false);
        }

        protected override void RenderContent(Graphics graphics, IMetroNumericUpDown owner, Rectangle bounds)
        {
            // The text is drawn first, so anything the base rendering draws ends up on top of it.
            RenderForegroundText(graphics, owner, bounds);
            base.RenderContent(graphics, owner, bounds);
        }

        /// <summary>
        /// Returns the MetroNumericUpDownRenderer
        /// </summary>
        public static IMetroRenderer Default { get { return _Default; } }

        /// <summary>
        /// Created once by the static initializer and returned by every read of Default.
        /// </summary>
        private static IMetroRenderer _Default = new MetroNumericUpDownRenderer();

        /// <summary>
        /// Finds the button by its DownArrow glyph and never returns null; a missing button becomes
        /// an InvalidOperationException.
        /// </summary>
        private static IMetroComponent GetDownButton(IMetroNumericUpDown owner)
        {
            IMetroComponent downButton;
            if (!RenderingHelper.TryGetGlyphButton(owner, GlyphType.DownArrow, out downButton))
            { throw new InvalidOperationException("Unable to locate down button"); }
            return downButton;
        }

        private static IMetroComponent GetUpButton(IMetroNumericUpDown owner)
        {
            IMetroComponent upButton;
            if (!RenderingHelper.TryGetGlyphButton(owner, GlyphType.UpArrow, out upButton))
            { throw new InvalidOperationException("Unable to locate up button"); }
            return upButton;
        }

        #endregion
    }
}
