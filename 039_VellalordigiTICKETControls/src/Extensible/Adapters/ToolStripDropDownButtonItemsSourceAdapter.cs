/*
 * Attaches an items-source adapter to a ToolStripDropDownButton through ExtensibleProxyManager,
 * with Add, Contains and Remove keyed on the closed generic adapter type. The adapter derives from
 * ItemsSourceAdapterBase instead of the control-based base class the MenuStrip variant uses. It
 * supplies a ToolStripDropDownButtonItemsAdapter for the items and its own layout hooks.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    #region Attached

    public static class ToolStripDropDownButtonItemsSourceAdapter
    {
        public static IItemsSourceAdapter AddItemsSourceAdapter(this ToolStripDropDownButton source)
        {
            return ExtensibleProxyManager.Add<ToolStripDropDownButtonItemsSourceAdapter<ToolStripDropDownButton>>(source);
        }

        /// <summary>
        /// ItemsSource is assigned on the adapter returned by the parameterless overload, so the
        /// source lands on the attached instance.
        /// </summary>
        public static IItemsSourceAdapter AddItemsSourceAdapter(this ToolStripDropDownButton source, IEnumerable itemsSource)
        {
            var result = source.AddItemsSourceAdapter();
            result.ItemsSource = itemsSource;
            return result;
        }

        public static Boolean ContainsItemsSourceAdapter(this ToolStripDropDownButton source)
        {
            return ExtensibleProxyManager.Contains<ToolStripDropDownButtonItemsSourceAdapter<ToolStripDropDownButton>>(source);
        }

        public static Boolean RemoveItemsSourceAdapter(this ToolStripDropDownButton source)
        {
            return ExtensibleProxyManager.Remove<ToolStripDropDownButtonItemsSourceAdapter<ToolStripDropDownButton>>(source);
        }
    }

    #endregion Attached

    internal class ToolStripDropDownButtonItemsSourceAdapter<TComponent> : ItemsSourceAdapterBase<TComponent> where TComponent : ToolStripDropDownButton
    {
        #region Methods

        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            return new ToolStripDropDownButtonItemsAdapter();
        }

        /// <summary>
        /// ToolStripDropDownButton is a ToolStripItem, not a Control, and has no SuspendLayout or
        /// ResumeLayout of its own. This override and SuspendLayout turn the base class's layout
        /// bracketing into no-ops.
        /// </summary>
        protected override void ResumeLayout(TComponent component, Boolean performLayout)
        {
        }

        protected override void SuspendLayout(TComponent component)
        {
        }

        #endregion Methods
    }
}
