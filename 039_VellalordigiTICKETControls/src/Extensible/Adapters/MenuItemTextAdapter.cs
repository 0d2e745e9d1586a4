/*
 * Extension methods that add, test for and remove a TextAdapter on an extensible menu item, each
 * delegating to ExtensionHelper with the adapter type.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  public static class MenuItemTextAdapter
  {
    /// <summary>
    /// The added adapter is returned as ITextAdapter so callers can use it directly.
    /// </summary>
    public static ITextAdapter AddTextAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
    {
      return ExtensionHelper<ExtensibleMenuItem>.Add<TextAdapter<ExtensibleMenuItem>>(source);
    }

    public static bool ContainsTextAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
    {
      return ExtensionHelper<ExtensibleMenuItem>.Contains<TextAdapter<ExtensibleMenuItem>>(source);
    }
    
    public static bool RemoveTextAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
    {
      return ExtensionHelper<ExtensibleMenuItem>.Remove<TextAdapter<ExtensibleMenuItem>>(source);
    }
  }
}
