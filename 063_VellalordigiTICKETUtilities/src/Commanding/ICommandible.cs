using System;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
	/// <summary>
	/// Wraps an ICommand and its parameter so the holder can check CanExecute, run Execute without
	/// arguments, and be notified through CanExecuteChanged.
	/// </summary>
	public interface ICommandible
	{
		event EventHandler CanExecuteChanged;

		bool CanExecute { get; }

		ICommand Command { get; set; }

		object CommandParameter { get; set; }

		void Execute();
	}
}
