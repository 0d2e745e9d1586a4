/*
 * Supplies one shared renderer instance for data grid view owners, exposed through Default and
 * built on MetroRendererBase. Its preferred size ignores the proposed size and adds nothing of its
 * own.
 */
using System;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroDataGridViewRenderer : MetroRendererBase<IMetroDataGridView>
    {
        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }
        private static IMetroRenderer _Default = new MetroDataGridViewRenderer();

        protected override Size GetPreferredSize(IMetroDataGridView owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // Once owner is non-null, the result is always Size.Empty, whatever proposedSize
            // holds.
            return Size.Empty;
        }

        private static TextFormatFlags GetTextFormatFlags(ContentAlignment textAlign)
        {
            return TextFormatFlagsConverter.Convert(textAlign, true);
        }
    }
}
