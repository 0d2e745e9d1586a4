/*
 * Declares a disposable adapter over a Visible flag that can be read, set and watched through a
 * change event.
 */
using Vellalor.digiTICKET.Utilities.Events;
using System;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public interface IVisibleAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<Boolean>>
			VisibleChanged;

		Boolean Visible
		{
			get;
			set;
		}
	}
}
