using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Renders a list item as its check indicator (when shown) and one line of text.
    /// Singleton, see <see cref="Default"/>.
    /// </summary>
    internal class MetroListItemRenderer : MetroCheckableTextRendererBase<IMetroListItem>
    {
        private static IMetroRenderer _Default = new MetroListItemRenderer();

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        protected override string MeasureEmptyTextValue { get { return "MeasureText"; } }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroListItem owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            return TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
        }
    }
}
