/*
 * Maps visual tool items to top-level ToolStrip items: buttons and image-list items become
 * ToolStripButton, labels ToolStripLabel, separators ToolStripSeparator, and link labels nothing.
 * Before that type dispatch, a special-case step sends any item that has a parent to a drop-down
 * item provider. The same step turns a parentless button with children into a drop-down button.
 * The drop-down provider is created lazily and can be replaced through its property, and each
 * drop-down button carries its own fresh ToolStripItemProvider for its children.
 */
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers
{
    internal class ToolStripItemProvider : VisualToolItemProvider<ToolStripItem>
    {
        /// <summary>
        /// Stays null until it is first read through DropDownItemProvider or set explicitly.
        /// </summary>
        private IAssociatedItemProvider<VisualToolItems.Controllers.IVisualToolItem, ToolStripDropDownItem> _DropDownItemProvider;

        public IAssociatedItemProvider<VisualToolItems.Controllers.IVisualToolItem, ToolStripDropDownItem> DropDownItemProvider
        {
            get
            {
                EnsureDropDownItemProvider();
                return _DropDownItemProvider;
            }
            // Setting null is allowed, because the next read creates the default
            // ToolStripDropDownItemProvider again.
            set => _DropDownItemProvider = value;
        }

        private void EnsureDropDownItemProvider()
        {
            _DropDownItemProvider ??= new ToolStripDropDownItemProvider();
        }

        protected override bool TryGetButton(VisualToolItems.Controllers.ButtonVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((VisualToolItems.Controllers.IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(VisualToolItems.Controllers.ImageListItemVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((VisualToolItems.Controllers.IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(VisualToolItems.Controllers.LabelVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripLabel>() : null;
            return result != null;
        }

        protected override bool TryGetLinkLabel(VisualToolItems.Controllers.LinkLabelVisualToolItem value, out ToolStripItem result)
        {
            result = null;
            return result != null;
        }

        protected override bool TryGetSeparator(VisualToolItems.Controllers.SeparatorVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripSeparator>() : null;
            return result != null;
        }

        /// <summary>
        /// Runs ahead of the type switch in the base TryGetValue, which only calls it with a
        /// non-null value, so there is no null check here. Items with a parent go to
        /// DropDownItemProvider; if that provider declines, this returns false and the normal
        /// switch handles the item. A parentless ButtonVisualToolItem with three children becomes a
        /// drop-down button. With zero children it falls through and becomes a plain
        /// ToolStripButton.
        /// </summary>
        protected override bool TryGetSpecialCaseItem(VisualToolItems.Controllers.IVisualToolItem value, out ToolStripItem result)
        {
            bool returnValue = false;
            result = null;

            if (value.Parent != null)
            {
                if (DropDownItemProvider.TryGetItem(value, out ToolStripDropDownItem dropDownItem))
                {
                    result = dropDownItem;
                    returnValue = true;
                }
            }
            else if (value is VisualToolItems.Controllers.ButtonVisualToolItem buttonItem && value.Count > 0)
            {
                result = CreateToolStripDropDownButton(buttonItem);
                returnValue = true;
            }

            return returnValue;
        }

        private static ToolStripItem CreateToolStripDropDownButton(VisualToolItems.Controllers.IVisualToolItem value)
        {
            ToolStripDropDownButton returnValue = ComponentProvider.Default.CreateComponent<ToolStripDropDownButton>();
            returnValue.ShowDropDownArrow = false;
            Extensible.Adapters.ToolStripDropDownButtonItemProviderAdapter.AddItemProviderAdapter(returnValue, new ToolStripItemProvider());
            Extensible.Adapters.ToolStripDropDownButtonItemsSourceAdapter.AddItemsSourceAdapter(returnValue, value);
            return returnValue;
        }

        private static bool TryGetButton(VisualToolItems.Controllers.IVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripButton>() : null;
            return result != null;
        }
    }
}
