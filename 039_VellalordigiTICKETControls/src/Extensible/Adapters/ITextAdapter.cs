/*
 * Declares a disposable adapter over a String Text that can be read, set and watched through a
 * change event.
 */
using Vellalor.digiTICKET.Utilities.Events;
using System;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public interface ITextAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<String>>
			TextChanged;

		String Text
		{
			get;
			set;
		}
	}
}
