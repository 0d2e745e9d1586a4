/*
 * Maps every visual tool item kind to a ToolStripStatusLabel for use in a status strip, marking
 * link labels with IsLink. Each method returns false with a null result when the item is null.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers
{
    using System;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

    internal class StatusStripItemProvider : ToolStripItemProvider
    {
        protected override Boolean TryGetButton(ButtonVisualToolItem value, out ToolStripItem result)
        {
            // This is not recursion: C# overload resolution leaves override methods out of the
            // candidates and prefers an applicable method declared in this class, so the call
            // binds to the private static TryGetButton taking IVisualToolItem.
            return TryGetButton(value, out result);
        }

        protected override Boolean TryGetImageListItem(ImageListItemVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton(value, out result);
        }

        protected override Boolean TryGetLabel(LabelVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
            return result != null;
        }

        protected override Boolean TryGetLinkLabel(LinkLabelVisualToolItem value, out ToolStripItem result)
        {
            if (value == null)
            {
                result = null;
            }
            else
            {
                ToolStripStatusLabel item = ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
                item.IsLink = true;
                result = item;
            }

            return result != null;
        }

        protected override Boolean TryGetSeparator(SeparatorVisualToolItem value, out ToolStripItem result)
        {
            // Separators become plain status labels rather than separator items.
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
            return result != null;
        }

        private static Boolean TryGetButton(IVisualToolItem value, out ToolStripItem result)
        {
            result = value == null ? null : ComponentProvider.Default.CreateComponent<ToolStripStatusLabel>();
            return result != null;
        }
    }
}
