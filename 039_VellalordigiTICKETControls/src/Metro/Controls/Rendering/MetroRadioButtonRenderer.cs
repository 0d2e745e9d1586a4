/*
 * Renders radio buttons through MetroCheckableTextRendererBase with one shared instance exposed by
 * Default. Here it only chooses the text format flags, taken from the owner's TextAlign. Measuring
 * and drawing are left to the base class.
 */
using System;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroRadioButtonRenderer : MetroCheckableTextRendererBase<IMetroRadioButton>
    {
        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }
        private static IMetroRenderer _Default = new MetroRadioButtonRenderer();

        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "MeasureText";
            }
        }

        protected override System.Windows.Forms.TextFormatFlags GetTextFormatFlags([NotNull] IMetroRadioButton owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // A null owner throws before the alignment is read.
            return TextFormatFlagsConverter.Convert(owner.TextAlign, true);
        }
    }
}
