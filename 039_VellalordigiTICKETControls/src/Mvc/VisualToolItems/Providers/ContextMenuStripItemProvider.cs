/*
 * Turns visual tool item models into new context menu entries. Buttons, image list items and
 * labels all become ToolStripMenuItem instances, and separators become ToolStripSeparator. Each
 * entry is created through ComponentProvider.Default.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers
{
    internal class ContextMenuStripItemProvider : ToolStripItemProvider
    {
        protected override bool TryGetButton(ButtonVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(
            ImageListItemVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(LabelVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripMenuItem>();
            return result != null;
        }

        protected override bool TryGetSeparator(SeparatorVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripSeparator>();
            return result != null;
        }

        /// <summary>
        /// The button and image list overrides both call this. A null model gives a null result and
        /// false; otherwise it gives the created item and true. Callers should test the return
        /// value before using result.
        /// </summary>
        private static bool TryGetButton(IVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripMenuItem>();
            return result != null;
        }
    }
}
