/*
 * Lets typed item providers also serve the untyped interface: the explicit implementation forwards
 * to the typed TryGetItems and returns that sequence, or null on failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Providers
{
	public abstract class ItemsProviderBase<TItem> :
		IItemsProvider<TItem>
	{
		#region Implementation of IItemsProvider
		bool IItemsProvider.TryGetItems(out IEnumerable result)
		{
			IEnumerable<TItem> items;
			if (this.TryGetItems(out items))
			{
				result = items;
				return true;
			}
			result = null;
			return false;
		}

		public abstract bool TryGetItems(out IEnumerable<TItem> result);
		#endregion
	}
}
