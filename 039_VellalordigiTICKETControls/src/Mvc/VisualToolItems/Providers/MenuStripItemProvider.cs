/*
 * Turns buttons, image-list items, labels and separators into a ToolStripStatusLabel whenever the
 * input is not null, and into no item otherwise. Link labels keep the inherited
 * ToolStripItemProvider behavior and produce nothing. Because the inherited special-case step runs
 * before these overrides, items with a parent, and parentless buttons with children, are first
 * offered to the drop-down mapping.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers
{
    internal class MenuStripItemProvider : ToolStripItemProvider
    {
        protected override bool TryGetButton(VisualToolItems.Controllers.ButtonVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((VisualToolItems.Controllers.IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(VisualToolItems.Controllers.ImageListItemVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((VisualToolItems.Controllers.IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(VisualToolItems.Controllers.LabelVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>() : null;
            return result != null;
        }

        protected override bool TryGetSeparator(VisualToolItems.Controllers.SeparatorVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>() : null;
            return result != null;
        }

        private static bool TryGetButton(VisualToolItems.Controllers.IVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>() : null;
            return result != null;
        }
    }
}
