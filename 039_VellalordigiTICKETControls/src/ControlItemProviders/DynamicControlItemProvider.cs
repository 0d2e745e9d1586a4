/*
 * Adapts a delegate to IControlItemProvider. Create wraps the given function, and each CreateItem
 * call passes its value straight to that function and returns its result unchanged.
 */
using System;

namespace Vellalor.digiTICKET.Controls.ControlItemProviders
{
	using System;

	public class DynamicControlItemProvider<TControlItem> : IControlItemProvider<TControlItem>
	{
		private readonly Func<Object, TControlItem> _CreateItemDelegate;

		private DynamicControlItemProvider(Func<Object, TControlItem> createItemDelegate)
		{
			this._CreateItemDelegate = createItemDelegate;
		}

		public TControlItem CreateItem(Object value)
		{
			return this._CreateItemDelegate(value);
		}

		public static IControlItemProvider<TControlItem> Create(Func<Object, TControlItem> createItemDelegate)
		{
			return new DynamicControlItemProvider<TControlItem>(createItemDelegate);
		}
	}
}
