/*
 * Tool item bound to an ICommand and its parameter, with a change event for each; TryExecute
 * returns whether the command ran.
 */
using System;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	internal interface ICommandingVisualToolItem : IVisualToolItem
	{
		event EventHandler CommandChanged;
		event EventHandler CommandParameterChanged;

		ICommand Command { get; set; }
		object CommandParameter { get; set; }

		bool TryExecute();
	}
}
