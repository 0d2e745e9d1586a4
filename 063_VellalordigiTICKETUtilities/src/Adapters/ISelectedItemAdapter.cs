using System;
using System.Collections;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Adapters
{
	/// <summary>
	/// Holds the selected item as an object and raises SelectedItemChanged with untyped old and new
	/// values. ItemComparer is exposed so implementations can decide when two items count as the
	/// same selection.
	/// </summary>
	public interface ISelectedItemAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs> SelectedItemChanged;

		IEqualityComparer ItemComparer { get; set; }

		object SelectedItem { get; set; }
	}
}
