/*
 * Finds the ExtensibleMenuItem linked to an IVisualToolItem by asking the tool item itself,
 * through IItemProvider of that menu item type. The object-keyed interface methods cast their
 * argument and delegate to the typed TryGetItem.
 */
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems
{
  internal class MenuItemProvider : IAssociatedItemProvider<IVisualToolItem, Extensible.ExtensibleMenuItem>, IAssociatedItemProvider<Extensible.ExtensibleMenuItem>, IAssociatedItemProvider
  {

    bool IAssociatedItemProvider.TryGetItem(object value, out object result)
    {
      Extensible.ExtensibleMenuItem existingItem;

      // A value that is not an IVisualToolItem throws InvalidCastException here; null passes the
      // cast and yields false.
      if (TryGetItem((IVisualToolItem)value, out existingItem))
      {
        result = existingItem;
        return true;
      }
      else
      {

        result = null;
        return false;
      }
    }

    public bool TryGetItem(IVisualToolItem value, out Extensible.ExtensibleMenuItem result)
    {
      // result is assigned first so it is set even when the check short-circuits.
      result = null;
      // A tool item that does not implement IItemProvider of ExtensibleMenuItem makes this cast
      // throw.
      return (value != null)
        && ((IItemProvider<Extensible.ExtensibleMenuItem>)value).TryGetItem(out result)
        ;
    }


    bool IAssociatedItemProvider<Extensible.ExtensibleMenuItem>.TryGetItem(object value, out Extensible.ExtensibleMenuItem result)
    {
      return TryGetItem((IVisualToolItem)value, out result);
    }
  }
}
