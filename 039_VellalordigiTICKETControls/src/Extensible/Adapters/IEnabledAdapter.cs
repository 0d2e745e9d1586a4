/*
 * Declares a disposable adapter over an Enabled flag that can be read, set and watched through a
 * change event.
 */
using Vellalor.digiTICKET.Utilities.Events;
using System;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public interface IEnabledAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<Boolean>>
			EnabledChanged;

		Boolean Enabled
		{
			get;
			set;
		}
	}
}
