/*
 * Maps visual tool items to ToolStripDropDownItem instances, the kind a drop-down can host. Leaf
 * buttons and image-list items, labels and separators become ToolStripMenuItem. Buttons or
 * image-list items with children become a ToolStripDropDownButton fed from the visual item, and
 * link labels produce nothing. ToolStripItemProvider creates this provider by default for items
 * that have a parent.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers
{
    internal class ToolStripDropDownItemProvider : VisualToolItemProvider<ToolStripDropDownItem>
    {
        protected override bool TryGetButton(VisualToolItems.Controllers.ButtonVisualToolItem value, out ToolStripDropDownItem result)
        {
            return TryGetButton((VisualToolItems.Controllers.IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(VisualToolItems.Controllers.ImageListItemVisualToolItem value, out ToolStripDropDownItem result)
        {
            return TryGetButton((VisualToolItems.Controllers.IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(VisualToolItems.Controllers.LabelVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : null;
            return result != null;
        }

        protected override bool TryGetLinkLabel(VisualToolItems.Controllers.LinkLabelVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = null;
            return result != null;
        }

        protected override bool TryGetSeparator(VisualToolItems.Controllers.SeparatorVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : null;
            return result != null;
        }

        /// <summary>
        /// Builds a drop-down button with its arrow hidden. It attaches a fresh
        /// ToolStripItemProvider for mapping the children, then attaches the visual item itself as
        /// the items source.
        /// </summary>
        private static ToolStripDropDownItem CreateToolStripDropDownButton(VisualToolItems.Controllers.IVisualToolItem value)
        {
            ToolStripDropDownButton returnValue = ComponentProvider.Default.CreateComponent<ToolStripDropDownButton>();
            returnValue.ShowDropDownArrow = false;
            Extensible.Adapters.ToolStripDropDownButtonItemProviderAdapter.AddItemProviderAdapter(returnValue, new ToolStripItemProvider());
            Extensible.Adapters.ToolStripDropDownButtonItemsSourceAdapter.AddItemsSourceAdapter(returnValue, value);
            return returnValue;
        }

        private static bool TryGetButton(VisualToolItems.Controllers.IVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = null;

            if (value != null)
            {
                // Count is taken as the child count. A button with zero children becomes a plain
                // ToolStripMenuItem, while one with two children becomes a drop-down button whose
                // children are left to the items-source adapter.
                result = value.Count == 0 ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : CreateToolStripDropDownButton(value);
            }

            return result != null;
        }
    }
}
