using System;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
    /// <summary>Represents a delegate-based implementation of a <see cref="CommandBase">command</see>.</summary>
    /// <seealso cref="CommandBase"/>
    public class DelegateCommand : CommandBase
    {
        #region Fields

        private Func<object, bool> _CanExecute;
        private Action<object> _ExecuteActionWithParameter;
        private Action _ExecuteAction;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand"/> class.</summary>
        /// <param name="executeAction">The callback which will be executed when this command is invoked.</param>
        /// <param name="canExecute">The value which determines whether this command can be executed.</param>
        public DelegateCommand(Action<object> executeAction, Func<object, bool> canExecute)
        {
            // A null execute action is accepted here and only fails when Execute is called.
            _ExecuteActionWithParameter = executeAction;
            // A null canExecute falls back to DefaultCanExecute, so _CanExecute is never null.
            _CanExecute = canExecute ?? DefaultCanExecute;
        }

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand"/> class.</summary>
        /// <param name="executeAction">The callback which will be executed when this command is invoked.</param>
        public DelegateCommand(Action<object> executeAction)
        {
            _ExecuteActionWithParameter = executeAction;
            _CanExecute = DefaultCanExecute;
        }

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand"/> class.</summary>
        /// <param name="executeAction">The callback which will be executed when this command is invoked.</param>
        /// <param name="canExecute">The value which determines whether this command can be executed.</param>
        public DelegateCommand(Action executeAction, Func<object, bool> canExecute)
        {
            _ExecuteAction = executeAction;
            _CanExecute = canExecute ?? DefaultCanExecute;
        }

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand"/> class.</summary>
        /// <param name="executeAction">The callback which will be executed when this command is invoked.</param>
        public DelegateCommand(Action executeAction)
        {
            _ExecuteAction = executeAction;
            _CanExecute = DefaultCanExecute;
        }

        #endregion

        #region Methods

        /// <summary>When overridden in derived classes, invoked <see cref="DelegateCommand._CanExecute"/> with <paramref name="parameter"/>.</summary>
        /// <param name="parameter">The parameter which would have been passed to <see cref="Execute(object)"/> were it to run.</param>
        /// <returns>The result of <see cref="DelegateCommand._CanExecute"/>.</returns>
        protected override bool CanExecute(object parameter)
        {
            return _CanExecute(parameter);
        }

        /// <summary>When overridden in derived classes, invokes <see cref="DelegateCommand._ExecuteActionWithParameter"/> with <paramref name="parameter"/>.</summary>
        /// <param name="parameter">The parameter passed to <see cref="DelegateCommand._ExecuteActionWithParameter"/>.</param>
        protected override void Execute(object parameter)
        {
            // The parameterised action takes precedence. Each constructor sets only one of the two
            // actions.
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
                // Reached only when the command was built with a null action.
                throw new InvalidOperationException();
            }
        }

        #endregion
    }
}
