using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Adapters
{
	/// <summary>
	/// Exposes a settable integer selection index and raises SelectedIndexChanged with the old and
	/// new index when it moves.
	/// </summary>
	public interface ISelectedIndexAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<int>> SelectedIndexChanged;

		int SelectedIndex { get; set; }
	}
}
