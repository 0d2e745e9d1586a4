/*
 * Maps each kind of visual tool item to a ToolStripStatusLabel for use on a status strip, creating
 * it through ComponentProvider.Default. Buttons and image-list items share the private
 * TryGetButton, link labels also get IsLink set, and labels and separators become plain status
 * labels. Every method returns false with a null result when given null, and otherwise true unless
 * component creation yields null.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders
{
    internal class StatusStripItemViewProvider : ToolStripItemViewProvider
    {
        protected override bool TryGetButton(IButtonVisualToolItem value, out ToolStripItem result)
        {
            // The cast selects the private static overload taking IVisualToolItem instead of
            // calling this override again.
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(IImageListItemVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(ILabelVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
            return result != null;
        }

        protected override bool TryGetLinkLabel(ILinkLabelVisualToolItem value, out ToolStripItem result)
        {
            if (value == null)
            {
                result = null;
            }
            else
            {
                var toolStripStatusLabel = ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
                // The link case is the only one that differs from a plain label: IsLink makes the
                // status label show as a hyperlink.
                toolStripStatusLabel.IsLink = true;
                result = toolStripStatusLabel;
            }
            return result != null;
        }

        protected override bool TryGetSeparator(ISeparatorVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
            return result != null;
        }

        private static bool TryGetButton(IVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
            return result != null;
        }
    }
}
