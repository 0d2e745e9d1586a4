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
    }
}
