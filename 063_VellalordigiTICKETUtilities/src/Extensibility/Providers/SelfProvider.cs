/*
 * Provider whose item is the provider object itself. The constructor checks that the concrete type
 * is a TItem, so the cast in TryCreateItem cannot fail and always reports success.
 */
using System;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    public abstract class SelfProvider<TItem> : ExtendedItemProvider<TItem>
    {
        protected SelfProvider()
        {
            // The check runs against the runtime type, so an abstract base that isn't a TItem is
            // accepted as long as the concrete subclass is.
            if (!(this is TItem))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not assignable to '{1}'", new object[]
				{
					base.GetType().FriendlyName(),
					typeof(TItem).FriendlyName()
				}));
            }
        }

        protected override bool TryCreateItem(out TItem result)
        {
            result = (TItem)((object)this);
            return true;
        }
    }
}
