/*
 * Builds the caption label that goes with an input element's control, placed either to its left or
 * above it. One shared instance is exposed through Default. TryGetValue returns no label when the
 * element's Utilization lacks the Header flag. Otherwise it sizes the label from its text and
 * derives the label's bounds from the element's own bounds.
 */
using System;
using System.Drawing;
using static System.Math;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Providers {
    internal class HeaderProvider : AssociatedItemProviderBase<IInputElement, Control> {
        private HeaderProvider() {
        }

        protected override Boolean TryGetValue(IInputElement value, out Control result) {

            if (value == null) throw new ArgumentNullException("value");

            // Header is tested as a bit flag, so other Utilization bits set alongside it still
            // produce a label.
            if ((value.Utilization & InputElementUtilization.Header) == 0) {
                result = null;
            }
            else {
                var control = LabelProvider.Default.CreateLabel();
                // The preferred size is measured with a trailing asterisk, so the label reserves
                // room for one more character than the text it finally shows.
                control.Text = value.HeaderText + "*";
                control.Visible = value.IsVisible;

                var preferredControlSize = control.GetPreferredSize(Size.Empty);

                var controlBounds = Rectangle.Empty;
                var controlWidth = 0;

                control.Text = value.HeaderText;

                switch (value.ControlTextLocation) {
                    case ControlTextLocation.Left:
                        // Left labels end one pixel before the element and are at least 75 wide.
                        // For element X 200 and preferred width 60, the width is 75 and X is 200 -
                        // 75 - 1 = 124; right alignment keeps the text next to the element.
                        controlWidth = Max(75, preferredControlSize.Width);
                        controlBounds = new Rectangle(value.Bounds.X - controlWidth - 1, value.Bounds.Y + 2, controlWidth, preferredControlSize.Height);
                        control.TextAlign = ContentAlignment.TopRight;
                        break;
                    case ControlTextLocation.Above:
                        // Above labels sit directly over the element, start at its X and are at
                        // least as wide as it. For element Y 100 and preferred height 13, Y is 87.
                        controlBounds = new Rectangle(value.Bounds.X, value.Bounds.Y - preferredControlSize.Height, Max(value.Bounds.Width, preferredControlSize.Width), preferredControlSize.Height);
                        control.TextAlign = ContentAlignment.TopLeft;
                        break;
                    default:
                        throw new NotSupportedException();
                }

                control.Bounds = controlBounds;

                result = control;
            }
            return result != null;
        }


        public static IAssociatedItemProvider<IInputElement, Control> Default {
            get {
                return _Default;
            }
        }

        private static IAssociatedItemProvider<IInputElement, Control> _Default = new HeaderProvider();
    }
}
