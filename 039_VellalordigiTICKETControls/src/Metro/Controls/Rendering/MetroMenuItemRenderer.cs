/*
 * Renders menu items through the checkable-text base. Text alignment is turned into format flags,
 * and empty text is measured as an empty string. A shared Default instance is exposed.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Validation;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroMenuItemRenderer : MetroCheckableTextRendererBase<IMetroMenuItem>
    {
        private static IMetroRenderer _Default = new MetroMenuItemRenderer();

        protected override string MeasureEmptyTextValue
        {
            get { return string.Empty; }
        }

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        /// <exception cref="ArgumentNullException"><paramref name="owner"/> is <see langword="null"/>.</exception>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroMenuItem owner)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            // The same flags feed measuring and drawing, so the layout matches what is painted.
            return TextFormatFlagsConverter.Convert(owner.TextAlign, false);
        }
    }
}
