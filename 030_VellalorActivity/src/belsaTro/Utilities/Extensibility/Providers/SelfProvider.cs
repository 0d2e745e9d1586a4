/*
 * Lets a provider supply itself as its item. The constructor checks that the runtime instance is a
 * TItem and throws InvalidOperationException otherwise, so the cast of this in TryCreateItem
 * cannot fail.
 */
using System;

namespace Vellalor.Activity.belsaTro.Utilities.Extensibility.Providers
{
	public abstract class SelfProvider<TItem> : ExtendedItemProvider<TItem>
	{
		protected SelfProvider()
		{
			if (!(this is TItem))
			{
				throw new InvalidOperationException($"'{GetType().FriendlyName()}' is not assignable to '{typeof(TItem).FriendlyName()}'");
			}
		}

		protected override bool TryCreateItem(out TItem result)
		{
			// The cast goes through object because this is not statically typed as TItem.
			result = (TItem)(object)this;

			return true;
		}
	}

	public abstract class SelfProvider<TInput, TItem> : ExtendedItemProvider<TInput, TItem>
		where TItem : class
	{
		protected SelfProvider()
		{
			if (!(this is TItem))
			{
				throw new InvalidOperationException($"'{GetType().FriendlyName()}' is not assignable to '{typeof(TItem).FriendlyName()}'");
			}
		}
	}
}
