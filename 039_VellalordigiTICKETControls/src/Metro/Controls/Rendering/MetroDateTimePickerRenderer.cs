/*
 * Supplies one shared renderer for date-time picker controls. It inherits the drop-down sizing and
 * drawing, and sets only the text measurement sample and the text format flags.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroDateTimePickerRenderer : MetroDropDownRendererBase<IMetroDateTimePicker>
    {
        /// <summary>
        /// One instance, exposed through Default, serves every picker.
        /// </summary>
        private static MetroDateTimePickerRenderer _Default = new MetroDateTimePickerRenderer();

        [NotNull]
        public static MetroDateTimePickerRenderer Default => _Default;

        protected override string MeasureEmptyTextValue => "MeasureText";

        [NotNull]
        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroDateTimePicker owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // Text placement follows the owner's TextAlign setting, converted into GDI text format
            // flags.
            return TextFormatFlagsConverter.Convert(owner.TextAlign, false);
        }
    }
}
