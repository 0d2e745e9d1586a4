/*
 * Supplies the components for a layout. A layout that also implements IHeaderedLayout gets a
 * HeaderedLayoutComponent, and any other non-null layout gets a plain LayoutComponent, each
 * wrapped in a one-item array.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.UserInterface.Components.ComponentProviders
{
    public class LayoutComponentProvider : ExtendedItemsProvider<ILayout, ILayoutComponent>
    {
        protected virtual string Name
        {
            get
            {
                return typeof(LayoutComponentProvider).Name;
            }
        }

        protected override bool TryCreateItems(ILayout value, out IEnumerable<ILayoutComponent> result)
        {
            result = null;
            // A null layout leaves result null, so the method returns false and creates no items.
            if (value != null)
            {
                var header = value as IHeaderedLayout;
                result = header != null ?
                    new HeaderedLayoutComponent[] { new HeaderedLayoutComponent(header) } :
                    new LayoutComponent[] { new LayoutComponent(value) };
            }
            return result != null;
        }
    }
}
