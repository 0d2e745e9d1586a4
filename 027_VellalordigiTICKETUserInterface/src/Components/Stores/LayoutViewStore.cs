/*
 * Supplies one shared ExtensibleStore over ILayout and ILayoutView through Default. The sealed
 * class adds no members of its own.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Extensibility;


namespace Vellalor.digiTICKET.UserInterface.Components.Stores
{
    internal sealed class LayoutViewStore : ExtensibleStore<ILayout, ILayoutView>
    {
        public static readonly ExtensibleStore<ILayout, ILayoutView> Default = new LayoutViewStore();
    }
}
