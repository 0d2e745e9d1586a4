using System;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	/// <summary>
	/// An item that runs a command when it is clicked.
	/// </summary>
	public abstract class CommandingVisualToolItem : VisualToolItem, ICommandingVisualToolItem
	{
		private ICommand _Command;
		private object _CommandParameter;

		public event EventHandler CommandChanged;
		public event EventHandler CommandParameterChanged;

		public ICommand Command
		{
			get { return _Command; }
			set
			{
				if (_Command != value)
				{
					_Command = value;
					CommandChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public object CommandParameter
		{
			get { return _CommandParameter; }
			set
			{
				if (!Equals(_CommandParameter, value))
				{
					_CommandParameter = value;
					CommandParameterChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Runs the command when there is one and it can execute now.
		/// </summary>
		public bool TryExecute()
		{
			var command = Command;
			var parameter = CommandParameter;
			if (command == null || !command.CanExecute(parameter))
				return false;
			command.Execute(parameter);
			return true;
		}
	}
}
