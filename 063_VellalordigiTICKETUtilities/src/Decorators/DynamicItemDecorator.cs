using System;


namespace Vellalor.digiTICKET.Utilities.Decorators
{

/// <summary>
///     Provides the members for creating an anonymous item decorator.
/// </summary>
public static class DynamicItemDecorator
{
	/// <summary>
	/// Represents the dynamic item decorator.
	/// </summary>
	public class InternalDynamicItemDecorator : IItemDecorator
	{
		private readonly Action<object, object> _DecorateItemDelegate;
		/// <summary>
		/// Initializes a new instance of the <see cref="InternalDynamicItemDecorator"/> class.
		/// </summary>
		/// <param name="decorateItemDelegate">The delegate that decorates the item.</param>
		public InternalDynamicItemDecorator(Action<object, object> decorateItemDelegate)
		{
			// There is no null check here; only Create checks. A null delegate passed straight to
			// this public constructor fails only when DecorateItem is first called.
			_DecorateItemDelegate = decorateItemDelegate;
		}

		/// <summary>
		/// Decorates the item.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="item">The item.</param>
		void IItemDecorator.DecorateItem(object value, object item)
		{
			// This is an explicit interface implementation, so it can only be reached through an
			// IItemDecorator reference.
			_DecorateItemDelegate(value, item);
		}
	}


	/// <summary>
	/// Represents the dynamic item decorator with generic item and value types.
	/// </summary>
	public class InternalDynamicItemDecorator<TItem> : ItemDecoratorBase<TItem>
	{
		private readonly Action<object, TItem> _DecorateItemDelegate;
		/// <summary>
		/// Initializes a new instance of the <see cref="InternalDynamicItemDecorator"/> class.
		/// </summary>
		/// <param name="decorateItemDelegate">The delegate that decorates the item.</param>
		public InternalDynamicItemDecorator(Action<object, TItem> decorateItemDelegate)
		{
			_DecorateItemDelegate = decorateItemDelegate;
		}

		/// <summary>
		/// Decorates the item.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="item">The item.</param>
		public override void DecorateItem(object value, TItem item)
		{
			// The item is already a TItem here. Calls made through the non-generic interface are
			// cast from object by ItemDecoratorBase before they arrive.
			_DecorateItemDelegate(value, item);
		}
	}



	/// <summary>
	/// Represents the dynamic item decorator with generic data and item types.
	/// </summary>
	public class InternalDynamicItemDecorator<TData, TItem> : ItemDecoratorBase<TData, TItem>
	{
		private readonly Action<TData, TItem> _DecorateItemDelegate;
		/// <summary>
		/// Initializes a new instance of the <see cref="InternalDynamicItemDecorator"/> class.
		/// </summary>
		/// <param name="decorateItemDelegate">The delegate that decorates the item.</param>
		public InternalDynamicItemDecorator(Action<TData, TItem> decorateItemDelegate)
		{
			_DecorateItemDelegate = decorateItemDelegate;
		}


		/// <summary>
		/// Decorates the item.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="item">The item.</param>
		public override void DecorateItem(TData value, TItem item)
		{
			// Both arguments are already typed. Calls made through either base interface are cast
			// in ItemDecoratorBase, so a wrong runtime type fails there, before this delegate
			// runs.
			_DecorateItemDelegate(value, item);
		}
	}


	/// <summary>
	///     Creates an item decorator with the specified item decorating delegate.
	/// </summary>
	/// <param name="decorateItemDelegate">The delegate that decorates the item.</param>
	/// <returns>
	///     An <see cref="IItemDecorator"/> decorator with the specified item decorating delegate.
	/// </returns>
	public static IItemDecorator Create(Action<object, object> decorateItemDelegate)
	{
		// Checking here makes a null delegate fail when the decorator is created, not later when
		// it decorates.
		if (decorateItemDelegate == null) { throw new ArgumentNullException("decorateItemDelegate"); }
		return new InternalDynamicItemDecorator(decorateItemDelegate);
	}

	/// <summary>
	/// Creates the specified decorate item delegate.
	/// </summary>
	/// <typeparam name="TItem">The type of the item.</typeparam>
	/// <param name="decorateItemDelegate">The decorate item delegate.</param>
	/// <returns>A decorator with the specified item decorating delegate.</returns>
	public static IItemDecorator<TItem> Create<TItem>(Action<object, TItem> decorateItemDelegate)
	{
		if (decorateItemDelegate == null) { throw new ArgumentNullException("decorateItemDelegate"); }
		// ItemDecoratorBase<TItem> implements IItemDecorator<TItem>, so this instance also serves
		// callers that only know the non-generic interface.
		return new InternalDynamicItemDecorator<TItem>(decorateItemDelegate);
	}

	/// <summary>
	/// Creates the specified decorate item delegate.
	/// </summary>
	/// <typeparam name="TData">The type of the data.</typeparam>
	/// <typeparam name="TItem">The type of the item.</typeparam>
	/// <param name="decorateItemDelegate">The decorate item delegate.</param>
	/// <returns>A decorator with the specified item decorating delegate.</returns>
	public static IItemDecorator<TData, TItem> Create<TData, TItem>(Action<TData, TItem> decorateItemDelegate)
	{
		if (decorateItemDelegate == null) { throw new ArgumentNullException("decorateItemDelegate"); }
		// The result can also be used as IItemDecorator<TItem> and IItemDecorator, through the
		// explicit bridges in ItemDecoratorBase<TData, TItem>.
		return new InternalDynamicItemDecorator<TData, TItem>(decorateItemDelegate);
	}
}
}
