/*
 * Adapts the generic TryGetItem to the non-generic IItemProvider, so subclasses implement only the
 * typed method.
 */
namespace Vellalor.digiTICKET.Utilities.Providers
{
    public abstract class ItemProviderBase<TItem> : IItemProvider<TItem>, IItemProvider
    {
        bool IItemProvider.TryGetItem(out object result)
        {
            TItem item;
            bool found;
            if (TryGetItem(out item))
            {
                result = item;
                found = true;
            }
            else
            {
                // On failure the out value is set to null rather than boxing default(TItem).
                result = null;
                found = false;
            }
            return found;
        }

        public abstract bool TryGetItem(out TItem result);
    }
}
