using System.Collections.Generic;
using System.ServiceModel;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Stores
{
	/// <summary>
	/// A store whose items come from the extensions (item providers) that attach to it.
	/// </summary>
	public interface IExtensibleStore<TItem> : IExtensibleObject<IExtensibleStore<TItem>>
	{
		bool TryGetItems(out IEnumerable<TItem> result);
	}

	/// <summary>
	/// A store whose items are asked for with an input value.
	/// </summary>
	public interface IExtensibleStore<TInput, TItem> : IExtensibleObject<IExtensibleStore<TInput, TItem>>
	{
		bool TryGetItems(TInput value, out IEnumerable<TItem> result);
	}
}
