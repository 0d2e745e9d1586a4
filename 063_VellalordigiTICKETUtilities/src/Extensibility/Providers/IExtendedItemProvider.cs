using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
	/// <summary>
	/// An item provider that attaches, as an extension, to an IExtensibleStore&lt;TItem&gt;.
	/// </summary>
	public interface IExtendedItemProvider<TItem> : IItemProvider<TItem>, IExtension<IExtensibleStore<TItem>>
	{
	}

	/// <summary>
	/// An item provider keyed by an input value, attaching to an IExtensibleStore&lt;TIn, TOut&gt;.
	/// </summary>
	public interface IExtendedItemProvider<TIn, TOut> : IAssociatedItemProvider<TIn, TOut>, IExtension<IExtensibleStore<TIn, TOut>>
	{
	}

	/// <summary>
	/// An items provider that attaches, as an extension, to an IExtensibleStore&lt;TItem&gt;.
	/// </summary>
	public interface IExtendedItemsProvider<TItem> : IItemsProvider<TItem>, IExtension<IExtensibleStore<TItem>>
	{
	}

	/// <summary>
	/// An items provider keyed by an input value, attaching to an IExtensibleStore&lt;TInput, TItem&gt;.
	/// </summary>
	public interface IExtendedItemsProvider<TInput, TItem> : IAssociatedItemsProvider<TInput, TItem>, IExtension<IExtensibleStore<TInput, TItem>>
	{
	}
}
