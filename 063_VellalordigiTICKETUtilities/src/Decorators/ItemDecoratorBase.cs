namespace Vellalor.digiTICKET.Utilities.Decorators
{

/// <summary>
///     Provides the abstract base class for item decorators.
/// </summary>
/// <typeparam name="TItem">The type of the item to decorate.</typeparam>
public abstract class ItemDecoratorBase<TItem> : IItemDecorator<TItem>
{
	/// <summary>
	///     When overridden in a derived class, decorates an item with the specified value.
	/// </summary>
	/// <param name="value">The value to decorate the item with.</param>
	/// <param name="item">The item to decorate.</param>
	public abstract void DecorateItem(object value, TItem item);

	void IItemDecorator.DecorateItem(object value, object item)
	{
		// An item of the wrong type throws InvalidCastException. A null item passes for a
		// reference TItem but throws NullReferenceException when TItem is a value type.
		DecorateItem(value, (TItem)item);
	}
}



/// <summary>
///     Provides the abstract base class for item decorators.
/// </summary>
/// <typeparam name="TItem">The type of the item to decorate.</typeparam>
/// <typeparam name="TData">The type of the data to decorate items with.</typeparam>
public abstract class ItemDecoratorBase<TData, TItem> : IItemDecorator<TData, TItem>
{
	/// <summary>
	///     When overridden in a derived class, decorates an item with the specified value.
	/// </summary>
	/// <param name="value">The value to decorate the item with.</param>
	/// <param name="item">The item to decorate.</param>
	public abstract void DecorateItem(TData value, TItem item);

	void IItemDecorator.DecorateItem(object value, object item)
	{
		// Value and item are both cast, and the same rules apply to each: a wrong type throws, and
		// null throws when the target is a value type.
		DecorateItem((TData)value, (TItem)item);
	}

	void IItemDecorator<TItem>.DecorateItem(object value, TItem item)
	{
		// Only the value needs a cast, since the generic interface already supplies a typed item.
		DecorateItem((TData)value, item);
	}
}
}
