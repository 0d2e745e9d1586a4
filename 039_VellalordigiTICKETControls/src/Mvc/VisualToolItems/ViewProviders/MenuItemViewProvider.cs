/*
 * Maps visual tool items to WinForms MenuItem views. Buttons and image list items become menu
 * items whose submenus are built from their child items. Labels become empty menu items, and link
 * labels and separators get no view.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders
{
  internal class MenuItemViewProvider : VisualToolItemViewProvider<MenuItem>
  {
    protected override bool TryGetButton(IButtonVisualToolItem value, out MenuItem result)
    {
      return TryGetButton(value, this, out result);
    }

    protected override bool TryGetImageListItem(IImageListItemVisualToolItem value, out MenuItem result)
    {
      // Image list items take the same path as buttons. Their image data is not carried over to
      // the MenuItem.
      return TryGetButton(value, this, out result);
    }

    protected override bool TryGetLabel(ILabelVisualToolItem value, out MenuItem result)
    {
      // The label's content is not applied. Only a fresh MenuItem is created.
      result = ComponentProvider.Default.CreateComponent<MenuItem>();
      return true;
    }

    protected override bool TryGetLinkLabel(ILinkLabelVisualToolItem value, out MenuItem result)
    {
      // Since result is always null, this returns false and a link label never gets a view.
      result = null;
      return result != null;
    }

    protected override bool TryGetSeparator(ISeparatorVisualToolItem value, out MenuItem result)
    {
      result = null;
      return false;
    }

    private static bool TryGetButton(IVisualToolItem value, VisualToolItemViewProvider<MenuItem> viewProvider, out MenuItem result)
    {
      result = ComponentProvider.Default.CreateComponent<MenuItem>();
      // Each child item is mapped through the provider's TryGetItem, which can recurse back into
      // these methods for nested buttons. Children that give no view, such as separators, are
      // skipped, and the method still reports success.
      foreach (var item in value)
      {
        MenuItem menuItem;
        if (viewProvider.TryGetItem(item, out menuItem))
          result.MenuItems.Add(menuItem);
      }
      return true;
    }
  }
}
