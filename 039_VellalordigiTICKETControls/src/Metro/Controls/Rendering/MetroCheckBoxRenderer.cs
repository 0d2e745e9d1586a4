/*
 * Renders a checkbox through the checkable-text base renderer. It supplies the text format flags
 * from the owner's TextAlign and a fixed measuring string, and it exposes one shared instance
 * through Default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering {
    internal class MetroCheckBoxRenderer : MetroCheckableTextRendererBase<IMetroCheckBox> {
        /// <summary>
        /// Created once when the class is initialised, so every caller of Default gets the same
        /// renderer instance.
        /// </summary>
        private static IMetroRenderer _Default = new MetroCheckBoxRenderer();

        protected override string MeasureEmptyTextValue { get { return "MeasureText"; } }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroCheckBox owner) {
            // The null check runs before owner.TextAlign is read, so a null owner raises
            // ArgumentNullException instead of NullReferenceException.
            if (owner == null) { throw new ArgumentNullException("owner"); }
            return TextFormatFlagsConverter.Convert(owner.TextAlign, true);
        }

        protected override void RenderBackground(Graphics graphics, IMetroCheckBox owner, Rectangle bounds) {
            base.RenderBackground(graphics, owner, bounds);
        }

        protected override void RenderBackgroundContainer(Graphics graphics, IMetroCheckBox owner, Rectangle bounds) {
            base.RenderBackgroundContainer(graphics, owner, bounds);
        }

        public static IMetroRenderer Default {
            get { return _Default; }
        }
    }
}
