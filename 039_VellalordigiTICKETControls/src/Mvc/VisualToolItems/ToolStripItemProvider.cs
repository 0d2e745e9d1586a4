/*
 * Maps a visual tool item to its ToolStripItem through three provider interfaces. The two
 * object-typed entry points cast their argument to IVisualToolItem and forward to the typed
 * TryGetItem, which asks the item itself.
 */
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems
{
    internal class ToolStripItemProvider : IAssociatedItemProvider<IVisualToolItem, ToolStripItem>, IAssociatedItemProvider<ToolStripItem>, IAssociatedItemProvider
    {
        // Methods
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            ToolStripItem single;
            // A value that is not an IVisualToolItem throws InvalidCastException here. A null
            // passes the cast and yields false.
            if (this.TryGetItem((IVisualToolItem)value, out single))
            {
                result = single;
                return true;
            }
            result = null;
            return false;
        }

        public bool TryGetItem(IVisualToolItem value, out ToolStripItem result)
        {
            result = null;
            // The item must implement IItemProvider<ToolStripItem>, or the cast throws.
            return value != null && ((IItemProvider<ToolStripItem>)value).TryGetItem(out result);
        }

        bool IAssociatedItemProvider<ToolStripItem>.TryGetItem(object value, out ToolStripItem result)
        {
            return this.TryGetItem((IVisualToolItem)value, out result);
        }
    }
}
