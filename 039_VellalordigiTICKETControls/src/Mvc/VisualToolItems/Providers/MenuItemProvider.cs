/*
 * Maps visual tool items to classic WinForms MenuItem objects for the base provider's type
 * dispatch. Buttons and image-list items become menu items whose children are converted
 * recursively through this same provider. Labels become empty menu items, and link labels and
 * separators yield no item.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers
{
    internal class MenuItemProvider : VisualToolItemProvider<MenuItem>
    {
        protected override bool TryGetButton(VisualToolItems.Controllers.ButtonVisualToolItem value, out MenuItem result)
        {
            return TryGetButton(value, this, out result);
        }

        protected override bool TryGetImageListItem(VisualToolItems.Controllers.ImageListItemVisualToolItem value, out MenuItem result)
        {
            return TryGetButton(value, this, out result);
        }

        protected override bool TryGetLabel(VisualToolItems.Controllers.LabelVisualToolItem value, out MenuItem result)
        {
            result = ComponentProvider.Default.CreateComponent<MenuItem>();
            return true;
        }

        protected override bool TryGetLinkLabel(VisualToolItems.Controllers.LinkLabelVisualToolItem value, out MenuItem result)
        {
            result = null;
            return result != null;
        }

        protected override bool TryGetSeparator(VisualToolItems.Controllers.SeparatorVisualToolItem value, out MenuItem result)
        {
            result = null;
            return false;
        }

        /// <summary>
        /// Static helper that takes the provider explicitly so children are resolved through its
        /// TryGetItem. Children for which TryGetItem returns false are left out of MenuItems. The
        /// call always reports success, even when the item has no children.
        /// </summary>
        private static bool TryGetButton(VisualToolItems.Controllers.IVisualToolItem value, VisualToolItemProvider<MenuItem> provider, out MenuItem result)
        {
            result = ComponentProvider.Default.CreateComponent<MenuItem>();

            foreach (VisualToolItems.Controllers.IVisualToolItem child in value)
            {
                if (provider.TryGetItem(child, out MenuItem childMenuItem))
                {
                    result.MenuItems.Add(childMenuItem);
                }
            }

            return true;
        }
    }
}
