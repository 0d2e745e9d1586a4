using System;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Adapters
{
	/// <summary>
	/// Holds an item provider and raises ItemProviderChanged when it is replaced. Each generic
	/// level uses new to narrow the event and property to a provider of more type arguments, so an
	/// implementer must supply every hidden member of the chain, usually through explicit
	/// implementation.
	/// </summary>
	public interface IItemProviderAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<IAssociatedItemProvider>> ItemProviderChanged;

		IAssociatedItemProvider ItemProvider { get; set; }
	}

	public interface IItemProviderAdapter<TOut> : IItemProviderAdapter
	{
		new event EventHandler<ValueChangedEventArgs<IAssociatedItemProvider<TOut>>> ItemProviderChanged;

		new IAssociatedItemProvider<TOut> ItemProvider { get; set; }
	}

	public interface IItemProviderAdapter<TInput, TOut> : IItemProviderAdapter<TOut>
	{
		new event EventHandler<ValueChangedEventArgs<IAssociatedItemProvider<TInput, TOut>>> ItemProviderChanged;

		new IAssociatedItemProvider<TInput, TOut> ItemProvider { get; set; }
	}

	/// <summary>
	/// Unlike the other three forms, this three-type form does not derive from IItemProviderAdapter
	/// or IDisposable, so it cannot be passed where those are expected.
	/// </summary>
	public interface IItemProviderAdapter<TInput1, TInput2, TOut>
	{
		event EventHandler<ValueChangedEventArgs<IAssociatedItemProvider<TInput1, TInput2, TOut>>> ItemProviderChanged;

		IAssociatedItemProvider<TInput1, TInput2, TOut> ItemProvider { get; set; }
	}
}
