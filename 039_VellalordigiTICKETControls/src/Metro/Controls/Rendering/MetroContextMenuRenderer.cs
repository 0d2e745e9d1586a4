using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroContextMenuRenderer : MetroRendererBase<IMetroContextMenu>
    {
        /// <summary>
        /// Shared stateless instance; every caller gets the same renderer.
        /// </summary>
        private static IMetroRenderer _Default = new MetroContextMenuRenderer();

        public static IMetroRenderer Default { get { return _Default; } }

        /// <summary>
        /// A context menu is sized by its items when it pops up; the menu itself asks for no space.
        /// </summary>
        protected override Size GetPreferredSize(IMetroContextMenu owner, Size proposedSize)
        {
            return Size.Empty;
        }
    }
}
