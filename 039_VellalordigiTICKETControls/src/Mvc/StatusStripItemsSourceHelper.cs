/*
 * Adapts a WinForms StatusStrip to the generic items-source helper. The base is handed the control
 * and a StatusStripItemProvider, and these overrides apply add, insert, remove-at and clear
 * directly to the strip's Items collection.
 */
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    public class StatusStripItemsSourceHelper : ItemsSourceHelper<StatusStrip, ToolStripItem>
    {
        public StatusStripItemsSourceHelper([NotNull] StatusStrip control)
            : base(control, new VisualToolItems.Providers.StatusStripItemProvider())
        {
        }

        protected override void Add(StatusStrip control, ToolStripItem value)
        {
            control.Items.Add(value);
        }

        protected override void Clear(StatusStrip control)
        {
            // Clearing is skipped when the strip is already empty, so an empty strip's Items
            // collection is left untouched.
            if (control.Items.Count > 0)
            {
                control.Items.Clear();
            }
        }

        protected override void Insert(StatusStrip control, int index, ToolStripItem value)
        {
            control.Items.Insert(index, value);
        }

        protected override void RemoveAt(StatusStrip control, int index)
        {
            control.Items.RemoveAt(index);
        }
    }
}
