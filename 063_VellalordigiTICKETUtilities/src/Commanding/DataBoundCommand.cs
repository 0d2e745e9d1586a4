/*
 * Runs whatever ICommand a DataBinding built from a path currently yields, reading the binding's
 * Value anew on each call; a value that is not an ICommand makes CanExecute false.
 */
using System;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Binding;

namespace Vellalor.digiTICKET.Utilities.Commanding {
	public class DataBoundCommand : CommandBase {
		IDataBinding _DataBinding;

		private DataBoundCommand(IDataBinding binding) {
			_DataBinding = binding;
		}

		public DataBoundCommand(string path)
			: this(new DataBinding(path)) {
		}

		protected override bool CanExecute(object parameter) {
			ICommand command = _DataBinding.Value as ICommand;
			return command != null && command.CanExecute(GetParameterValue(parameter));
		}

		protected override void Execute(object parameter) {
			ICommand command = _DataBinding.Value as ICommand;
			// Goes through CanExecute again, so a missing command or one refusing the parameter
			// throws InvalidOperationException instead of running.
			if(command == null || !CanExecute(parameter))
				throw new InvalidOperationException();

			command.Execute(GetParameterValue(parameter));
		}

		public DataBoundCommand ToDataBoundCommand(IDataBinding binding) {
			return new DataBoundCommand(binding);
		}

		public static implicit operator DataBoundCommand(DataBinding binding) {
			return new DataBoundCommand(binding);
		}
	}
}
