/*
 * Supplies layout components for a layout: a non-null layout gets a single new
 * EmptyLayoutComponent, and a null layout gets none and reports failure.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.UserInterface.Components.ComponentProviders
{
    public class EmptyLayoutComponentProvider : ExtendedItemsProvider<ILayout, ILayoutComponent>
    {
        protected virtual string Name
        {
            // Uses the declared class rather than GetType, so subclasses report this name unless
            // they override it.
            get { return typeof(EmptyLayoutComponentProvider).Name; }
        }

        protected override bool TryCreateItems(ILayout value, out IEnumerable<ILayoutComponent> result)
        {
            result = (value != null ? new EmptyLayoutComponent[] { new EmptyLayoutComponent() } : null);
            return result != null;
        }
    }
}
