/*
 * Declares a disposable adapter over a Color value that can be read, set and watched through a
 * change event.
 */
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public interface IColorAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<Color>>
			ColorChanged;

		Color Color
		{
			get;
			set;
		}
	}
}
