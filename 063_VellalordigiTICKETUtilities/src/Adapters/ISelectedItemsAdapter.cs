using System;
using System.Collections;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Adapters
{
	/// <summary>
	/// Exposes a settable list of selected items, and takes its change notification from
	/// INotifySelectedItemsChanged.
	/// </summary>
	public interface ISelectedItemsAdapter : INotifySelectedItemsChanged, IDisposable
	{
		IList SelectedItems { get; set; }
	}
}
