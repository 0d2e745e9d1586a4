using System;
using System.Collections;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Adapters
{
	/// <summary>
	/// Holds a non-generic items source and raises ItemsSourceChanged with the previous and new
	/// sequence when it is reassigned.
	/// </summary>
	public interface IItemsSourceAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<IEnumerable>> ItemsSourceChanged;

		IEnumerable ItemsSource { get; set; }
	}
}
