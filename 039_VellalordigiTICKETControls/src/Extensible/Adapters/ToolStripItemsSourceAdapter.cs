/*
 * Extension methods that attach, check for and detach an items-source adapter on a ToolStrip, all
 * through ExtensibleProxyManager keyed by the closed type ToolStripItemsSourceAdapter<ToolStrip>.
 * The internal adapter class gives its base class the ToolStrip-specific pieces: an items adapter,
 * plus layout suspend and resume forwarded to the control's own methods.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using System.Collections;
using System.Windows.Forms;
using System.Linq;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ToolStripItemsSourceAdapter
    {
        public static IItemsSourceAdapter AddItemsSourceAdapter(this ToolStrip source)
        {
            return ExtensibleProxyManager.Add<ToolStripItemsSourceAdapter<ToolStrip>>(source);
        }
        /// <summary>
        /// Delegates attaching to the one-argument overload and only then assigns ItemsSource, so
        /// the source is set on an adapter already registered for this ToolStrip.
        /// </summary>
        public static IItemsSourceAdapter AddItemsSourceAdapter(this ToolStrip source, IEnumerable itemsSource)
        {
            var result = source.AddItemsSourceAdapter();
            result.ItemsSource = itemsSource;
            return result;
        }
        public static Boolean ContainsItemsSourceAdapter(this ToolStrip source)
        {
            return ExtensibleProxyManager.Contains<ToolStripItemsSourceAdapter<ToolStrip>>(source);
        }
        public static Boolean RemoveItemsSourceAdapter(this ToolStrip source)
        {
            return ExtensibleProxyManager.Remove<ToolStripItemsSourceAdapter<ToolStrip>>(source);
        }
    }

    /// <summary>
    /// The base class asks for these hooks; the layout overrides just call the control's own
    /// SuspendLayout and ResumeLayout.
    /// </summary>
    internal class ToolStripItemsSourceAdapter<TComponent> : ItemsSourceAdapterBase<TComponent>
        where TComponent : ToolStrip
    {
        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            return new ToolStripItemsAdapter<TComponent>();
        }

        protected override void ResumeLayout(TComponent component, Boolean performLayout)
        {
            component.ResumeLayout(performLayout);
        }

        protected override void SuspendLayout(TComponent component)
        {
            component.SuspendLayout();
        }
    }
}
