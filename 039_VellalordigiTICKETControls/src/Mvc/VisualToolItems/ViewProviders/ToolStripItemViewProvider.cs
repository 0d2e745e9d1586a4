/*
 * Maps visual tool item models to concrete WinForms ToolStripItem instances. The base provider
 * picks a TryGet method by item kind; this class also handles two special cases first. Items that
 * have a parent go to a drop-down item provider. Top-level buttons with children become drop-down
 * buttons whose children are built by a new provider of this class. The nested class swaps buttons
 * and labels for menu items for context menus.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders
{
    internal class ToolStripItemViewProvider : VisualToolItemViewProvider<ToolStripItem>
    {
        /// <summary>
        /// Created on first read of DropDownItemProvider unless a provider was assigned before
        /// then.
        /// </summary>
        private IAssociatedItemProvider<IVisualToolItem, ToolStripDropDownItem> _DropDownItemProvider;

        public IAssociatedItemProvider<IVisualToolItem, ToolStripDropDownItem> DropDownItemProvider
        {
            get
            {
                EnsureDropDownItemProvider();
                return this._DropDownItemProvider;
            }
            set { _DropDownItemProvider = value; }
        }

        private void EnsureDropDownItemProvider()
        {
            if (_DropDownItemProvider == null)
            {
                // Assigning null through the setter makes the next read create a fresh default
                // provider.
                _DropDownItemProvider = new ToolStripDropDownItemViewProvider();
            }
        }

        protected override bool TryGetButton(IButtonVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(IImageListItemVisualToolItem value, out ToolStripItem result)
        {
            // Image list entries are shown as ordinary buttons.
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(ILabelVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripLabel>() : null;
            return result != null;
        }

        protected override bool TryGetLinkLabel(ILinkLabelVisualToolItem value, out ToolStripItem result)
        {
            // Link labels never produce a tool strip item here; the method always returns false.
            result = null;
            return result != null;
        }

        protected override bool TryGetSeparator(ISeparatorVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripSeparator>() : null;
            return result != null;
        }

        protected override bool TryGetSpecialCaseItem(IVisualToolItem value, out ToolStripItem result)
        {
            bool wasSpecialCase = false;
            result = null;
            if (value != null)
            {
                if (value.Parent != null)
                {
                    ToolStripDropDownItem item;
                    // Any item that has a parent is handled only by the drop-down provider; if
                    // that provider declines, this returns false.
                    if (DropDownItemProvider.TryGetItem(value, out item))
                    {
                        result = item;
                        wasSpecialCase = true;
                    }
                }
                else
                {
                    ButtonVisualToolItem button;
                    // Only a top-level ButtonVisualToolItem with at least one child item
                    // qualifies, e.g. a button with Count 3 becomes a drop-down button and one
                    // with Count 0 does not.
                    bool hasItems = (button = value as ButtonVisualToolItem) != null && button.Count > 0;
                    if (hasItems)
                    {
                        result = CreateToolStripDropDownButton(button);
                        wasSpecialCase = true;
                    }
                }
            }

            return wasSpecialCase;
        }

        private static ToolStripItem CreateToolStripDropDownButton(IVisualToolItem value)
        {
            ToolStripDropDownButton result = ComponentProvider.Default.CreateComponent<ToolStripDropDownButton>();
            // The arrow is hidden, so the drop-down button looks like a plain button.
            result.ShowDropDownArrow = false;
            // Child items use a new base provider, so even inside ContextMenuStripItemViewProvider
            // the drop-down children are plain tool strip items.
            ToolStripDropDownButtonItemProviderAdapter.AddItemProviderAdapter(result, new ToolStripItemViewProvider());
            // Binds the button model as the items source, so its children fill the drop-down.
            ToolStripDropDownButtonItemsSourceAdapter.AddItemsSourceAdapter(result, value);
            return result;
        }

        /// <summary>
        /// This is private static, so a subclass cannot change it; this is why the subclass
        /// re-overrides the button and image-list methods.
        /// </summary>
        private static bool TryGetButton(IVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripButton>() : null;
            return result != null;
        }
    }

    /// <summary>
    /// Context menu variant: buttons, image-list entries and labels all become ToolStripMenuItem.
    /// Link labels and the special cases keep the base behavior.
    /// </summary>
    internal class ContextMenuStripItemViewProvider : ToolStripItemViewProvider
    {
        /// <summary>
        /// Overridden again only so the call binds to this class's own static TryGetButton, which
        /// makes menu items.
        /// </summary>
        protected override bool TryGetButton(IButtonVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetImageListItem(IImageListItemVisualToolItem value, out ToolStripItem result)
        {
            return TryGetButton((IVisualToolItem)value, out result);
        }

        protected override bool TryGetLabel(ILabelVisualToolItem value, out ToolStripItem result)
        {
            // Labels become menu items, not ToolStripLabel, so that they fit in a context menu.
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : null;
            return result != null;
        }

        protected override bool TryGetSeparator(ISeparatorVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripSeparator>() : null;
            // Separators are created the same way as in the base class.
            return result != null;
        }

        private static bool TryGetButton(IVisualToolItem value, out ToolStripItem result)
        {
            result = value != null ? ComponentProvider.Default.CreateComponent<ToolStripMenuItem>() : null;
            return result != null;
        }
    }
}
