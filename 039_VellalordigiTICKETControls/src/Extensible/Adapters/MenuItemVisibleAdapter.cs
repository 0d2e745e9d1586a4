/*
 * Extension methods that add, test for and remove a VisibleAdapter on an extensible menu item, all
 * three delegating to ExtensionHelper with the adapter type.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  public static class MenuItemVisibleAdapter
  {
    /// <summary>
    /// Returns the added adapter through its IVisibleAdapter interface.
    /// </summary>
    public static IVisibleAdapter AddVisibleAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
    {
      return ExtensionHelper<ExtensibleMenuItem>.Add<VisibleAdapter<ExtensibleMenuItem>>(source);
    }

    /// <summary>
    /// Passes on the bool that ExtensionHelper gives for this adapter type.
    /// </summary>
    public static bool ContainsVisibleAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
    {
      return ExtensionHelper<ExtensibleMenuItem>.Contains<VisibleAdapter<ExtensibleMenuItem>>(source);
    }
    
    public static bool RemoveVisibleAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
    {
      return ExtensionHelper<ExtensibleMenuItem>.Remove<VisibleAdapter<ExtensibleMenuItem>>(source);
    }
  }
}
