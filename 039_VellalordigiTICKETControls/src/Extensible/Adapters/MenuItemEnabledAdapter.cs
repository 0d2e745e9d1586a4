/*
 * Extension methods let callers add, check for, or remove the enabled adapter on an extensible
 * menu item. Each one delegates to ExtensionHelper with EnabledAdapter<ExtensibleMenuItem> as the
 * extension type, so all three act on that single adapter kind.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class MenuItemEnabledAdapter
    {
        // Methods
        public static IEnabledAdapter AddEnabledAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
        {
            return ExtensionHelper<ExtensibleMenuItem>.Add<EnabledAdapter<ExtensibleMenuItem>>(source);
        }

        public static bool ContainsEnabledAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
        {
            return ExtensionHelper<ExtensibleMenuItem>.Contains<EnabledAdapter<ExtensibleMenuItem>>(source);
        }

        public static bool RemoveEnabledAdapter(this IExtensibleObject<ExtensibleMenuItem> source)
        {
            return ExtensionHelper<ExtensibleMenuItem>.Remove<EnabledAdapter<ExtensibleMenuItem>>(source);
        }
    }
}
