using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Positioning of forms relative to other forms.
    /// </summary>
    internal static class FormExtends
    {
        /// <summary>
        /// Places <paramref name="child"/> in the middle of <paramref name="owner"/>.
        /// </summary>
        public static void Center(this Form owner, Form child)
        {
            Rectangle bounds = owner.Bounds;
            child.StartPosition = FormStartPosition.Manual;
            child.Location = new Point(bounds.X + (bounds.Width - child.Width) / 2, bounds.Y + (bounds.Height - child.Height) / 2);
        }
    }
}
