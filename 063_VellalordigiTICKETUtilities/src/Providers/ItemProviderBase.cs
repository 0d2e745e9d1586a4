namespace Vellalor.digiTICKET.Utilities.Providers
{
    public abstract class ItemProviderBase<TItem> : IItemProvider<TItem>, IItemProvider
    {
        /// <summary>
        /// The non-generic interface forwards to the typed TryGetItem and boxes the item, giving
        /// null whenever no item is available.
        /// </summary>
        bool IItemProvider.TryGetItem(out object result)
        {
            TItem item;
            bool result2;
            if (TryGetItem(out item))
            {
                result = item;
                result2 = true;
            }
            else
            {
                result = null;
                result2 = false;
            }
            return result2;
        }

        public abstract bool TryGetItem(out TItem result);
    }
}
