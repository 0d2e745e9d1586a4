/*
 * Wraps a delegate as a command whose availability is a plain flag, not a computed rule. The flag
 * starts from the constructor argument, or true when that argument is omitted. Changing IsEnabled
 * raises CanExecuteChanged through the base class. Execute runs the delegate the chosen
 * constructor stored, and it receives the parameter already resolved by
 * CommandBase.GetParameterValue.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
    public class EnableableCommand : CommandBase
    {
        private Boolean _IsEnabled;
        private Action<Object> _ExecuteActionWithParameter;
        private Action _ExecuteAction;


        public Boolean IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                // Only a real change raises the event, so assigning the same value twice notifies
                // listeners once.
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    OnCanExecuteChanged();
                }
            }
        }


        private EnableableCommand(Boolean canExecute)
            : base()
        {
            _IsEnabled = canExecute;
        }


        public EnableableCommand(Action<Object> executeActionWithParameter, Boolean canExecute)
            : this (canExecute)
        {
            _ExecuteActionWithParameter = executeActionWithParameter;
        }


        public EnableableCommand(Action<Object> executeActionWithParameter)
            : this(executeActionWithParameter, true)
        {
        }


        public EnableableCommand(Action executeAction, Boolean canExecute)
            : this(canExecute)
        {
            _ExecuteAction = executeAction;
        }


        public EnableableCommand(Action executeAction)
            : this(executeAction, true)
        {
        }


        protected override Boolean CanExecute(Object parameter)
        {
            return _IsEnabled;
        }


        protected override void Execute(Object parameter)
        {
            // Each public constructor sets just one of the two delegates; if that delegate was
            // passed as null, neither branch runs and the call throws.
            if (_ExecuteActionWithParameter != null)
            {
                _ExecuteActionWithParameter(parameter);
            }
            else if (_ExecuteAction != null)
            {
                _ExecuteAction();
            }
            else
            {
                throw new InvalidOperationException();
            }            
        }
    }
}
