/*
 * Holds one shared store, reached through Default, that pairs ILayout keys with ILayoutComponent
 * entries.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.UserInterface.Components.Stores
{
    public sealed class LayoutComponentStore : ExtensibleStore<ILayout, ILayoutComponent>
    {
        public static readonly LayoutComponentStore Default = new LayoutComponentStore();
    }
}
