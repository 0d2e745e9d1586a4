/*
 * Binds a ToolStrip's items to a source collection, building each item with a
 * ToolStripItemProvider supplied at construction, so assigning ItemsSource is enough to fill the
 * strip. The overrides map the base class's append, insert, remove and clear steps onto the
 * strip's Items collection.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    public class ToolStripItemsSourceHelper : ItemsSourceHelper<ToolStrip, ToolStripItem>
    {
        public ToolStripItemsSourceHelper([NotNull] ToolStrip control)
            : base(control, new ToolStripItemProvider())
        {
        }

        protected override void Add(ToolStrip control, ToolStripItem value)
        {
            control.Items.Add(value);
        }

        protected override void Clear(ToolStrip control)
        {
            if (control.Items.Count > 0)
            {
                control.Items.Clear();
            }
        }

        protected override void Insert(ToolStrip control, int index, ToolStripItem value)
        {
            control.Items.Insert(index, value);
        }

        protected override void RemoveAt(ToolStrip control, int index)
        {
            control.Items.RemoveAt(index);
        }
    }
}
