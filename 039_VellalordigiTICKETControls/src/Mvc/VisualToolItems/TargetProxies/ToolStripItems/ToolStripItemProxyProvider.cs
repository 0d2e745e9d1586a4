/*
 * Wraps a created WinForms tool strip item in a target proxy chosen by its runtime type. Buttons,
 * drop-down buttons, menu items, separators and split buttons get a generic ToolStripItemProxy
 * over their own type, and status labels get ToolStripStatusLabelProxy. Anything else, including
 * null, non-ToolStripItem objects and a plain ToolStripLabel, yields no proxy and a false result.
 */
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ToolStripItems
{
    internal class ToolStripItemProxyProvider : AssociatedItemProviderBase<ITargetProxy>
    {
        protected override bool TryGetValue(object value, out ITargetProxy result)
        {
            result = null;
            System.Windows.Forms.ToolStripItem visualToolItem = value as System.Windows.Forms.ToolStripItem;

            if (visualToolItem != null)
            {
                // None of these WinForms types derives from another, so the case order does not
                // affect which proxy is chosen.
                switch (value)
                {
                    case ToolStripButton item:
                        result = new ToolStripItemProxy<ToolStripButton>(item);
                        break;
                    case ToolStripDropDownButton item:
                        result = new ToolStripItemProxy<ToolStripDropDownButton>(item);
                        break;
                    case ToolStripMenuItem item:
                        result = new ToolStripItemProxy<ToolStripMenuItem>(item);
                        break;
                    case ToolStripSeparator item:
                        result = new ToolStripItemProxy<ToolStripSeparator>(item);
                        break;
                    case ToolStripSplitButton item:
                        result = new ToolStripItemProxy<ToolStripSplitButton>(item);
                        break;
                    case ToolStripStatusLabel item:
                        result = new ToolStripStatusLabelProxy(item);
                        break;
                }
            }

            return result != null;
        }
    }
}
