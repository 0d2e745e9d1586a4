/*
 * Exposes a shared Default instance of ExtensibleStore for IHeaderedLayout keys and ILayoutView
 * values. The class itself adds no behavior.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.UserInterface.Components.Stores
{
    internal sealed class HeaderViewStore : ExtensibleStore<IHeaderedLayout,ILayoutView>
    {
        public static readonly ExtensibleStore<IHeaderedLayout, ILayoutView> Default = new HeaderViewStore();

        public HeaderViewStore()
        {
        }
    }
}
