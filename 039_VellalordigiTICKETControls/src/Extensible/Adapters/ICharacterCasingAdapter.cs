/*
 * Declares a disposable adapter over a Windows Forms CharacterCasing value that can be read, set
 * and watched through a change event.
 */
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public interface ICharacterCasingAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<CharacterCasing>>
			CharacterCasingChanged;

		CharacterCasing CharacterCasing
		{
			get;
			set;
		}
	}
}
