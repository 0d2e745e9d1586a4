/*
 * Turns tool items into ToolStripDropDownItem instances created through ComponentProvider.Default.
 * Buttons and image-list items become a plain ToolStripMenuItem when they have no sub-items and a
 * ToolStripDropDownButton otherwise. Labels and separators become a ToolStripMenuItem, link labels
 * yield nothing, and a null tool item gives false with a null result.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders
{
    internal class ToolStripDropDownItemViewProvider : VisualToolItemViewProvider<ToolStripDropDownItem>
    {
        protected override bool TryGetButton(IButtonVisualToolItem value, out ToolStripDropDownItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(IImageListItemVisualToolItem value, out ToolStripDropDownItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(ILabelVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : null;
            return result != null;
        }

        protected override bool TryGetLinkLabel(ILinkLabelVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = null;
            return result != null;
        }

        protected override bool TryGetSeparator(ISeparatorVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : null;
            return result != null;
        }

        private static ToolStripDropDownItem CreateToolStripDropDownButton(IVisualToolItem value)
        {
            ToolStripDropDownButton result = ComponentProvider.Default.CreateComponent<ToolStripDropDownButton>();
            result.ShowDropDownArrow = false;

            // A new ToolStripItemViewProvider is attached as the button's item provider, and the
            // tool item itself as its items source.
            ToolStripDropDownButtonItemProviderAdapter.AddItemProviderAdapter(result, new ToolStripItemViewProvider());
            ToolStripDropDownButtonItemsSourceAdapter.AddItemsSourceAdapter(result, value);

            return result;
        }

        private static bool TryGetButton(IVisualToolItem value, out ToolStripDropDownItem result)
        {
            result = null;

            if (value != null)
                result = value.Count == 0 ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : CreateToolStripDropDownButton(value);

            return result != null;
        }
    }
}
