/*
 * Makes a new ToolStripStatusLabel from ComponentProvider.Default for buttons, image-list items,
 * labels and separators alike, and returns false with a null result when the tool item is null.
 * The button and image-list overrides share the private TryGetButton.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders
{
    internal class MenuStripItemViewProvider : ToolStripItemViewProvider
    {
        protected override bool TryGetButton(IButtonVisualToolItem value, out ToolStripItem result)
        {
            // The cast to IVisualToolItem selects the private static overload instead of calling
            // this override again.
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(IImageListItemVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(ILabelVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>() : null;
            return result != null;
        }

        protected override bool TryGetSeparator(ISeparatorVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>() : null;
            return result != null;
        }

        private static bool TryGetButton(IVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>() : null;
            return result != null;
        }
    }
}
