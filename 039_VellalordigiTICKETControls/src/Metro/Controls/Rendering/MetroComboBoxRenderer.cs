/*
 * Sizes and draws combo boxes on top of the shared drop-down renderer base. The preferred width is
 * the measured text width plus the drop-down button's preferred width and margins, the height is
 * the box's ItemHeight, and the whole is grown by padding and border. Text alignment flags are
 * derived from TextAlign. Content is passed to the base renderer only in DropDownList style. One
 * shared instance is exposed through Default.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Annotations = Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroComboBoxRenderer : MetroDropDownRendererBase<IMetroComboBox>
    {
        #region Поля

        /// <summary>
        /// Created once when the type is initialised; every caller of Default gets this same
        /// object.
        /// </summary>
        private static IMetroRenderer _Default = new MetroComboBoxRenderer();

        #endregion

        #region Свойства

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        #endregion

        #region Константы

        protected override string MeasureEmptyTextValue
        {
            get { return "Measure"; }
        }

        #endregion

        #region Переопределённые методы

        protected override Size GetPreferredSize(IMetroComboBox owner, Size proposedSize)
        {
            #region Предусловия

            if (owner is null)
                throw new System.ArgumentNullException("owner");

            #endregion

            // Worked example: text measuring 80 wide and a button preferring 17 with a 2-pixel
            // horizontal margin give a width of 99 before padding and border are added.
            var textSize = MeasureText(owner, proposedSize).Width;

            var btn = GetDropDownButton(owner);

            // Size.Empty asks the button for its unconstrained size, and Margin.Horizontal adds
            // its left and right margins.
            var btnSize = btn.GetPreferredSize(Size.Empty).Width + btn.Margin.Horizontal;

            // Height is taken from ItemHeight, not from the measured text height.
            var result = new Size(textSize + btnSize, owner.ItemHeight);

            return result.Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override TextFormatFlags GetTextFormatFlags([Annotations.NotNull] IMetroComboBox owner)
        {
            #region Предусловия

            if (owner is null)
                throw new System.ArgumentNullException("owner");

            #endregion

            // ExternalLeading is always set, and each alignment adds exactly one vertical and one
            // horizontal flag.
            TextFormatFlags result = TextFormatFlags.ExternalLeading;

            switch (owner.TextAlign)
            {
                case ContentAlignment.TopLeft:
                    result |= TextFormatFlags.Top | TextFormatFlags.Left;
                    break;
                case ContentAlignment.TopCenter:
                    result |= TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                    result |= TextFormatFlags.Top | TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleLeft:
                    result |= TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                    break;
                case ContentAlignment.MiddleCenter:
                    result |= TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    result |= TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                    break;
                case ContentAlignment.BottomLeft:
                    result |= TextFormatFlags.Bottom | TextFormatFlags.Left;
                    break;
                case ContentAlignment.BottomCenter:
                    result |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomRight:
                    result |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
                // Any value outside the nine ContentAlignment members throws.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            return result;
        }

        protected override void RenderContent(Graphics graphics, [Annotations.NotNull] IMetroComboBox owner, Rectangle bounds)
        {
            #region Предусловия

            if (owner is null)
                throw new System.ArgumentNullException(nameof(owner));

            #endregion

            // In DropDown style nothing is drawn here, and Simple style matches no case, so it
            // draws nothing either; only DropDownList passes to the base renderer.
            switch (owner.DropDownStyle)
            {
                case ComboBoxStyle.DropDown:
                    break;
                case ComboBoxStyle.DropDownList:
                    base.RenderContent(graphics, owner, bounds);
                    break;
            }
        }

        #endregion
    }
}
