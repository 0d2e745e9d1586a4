/*
 * Wraps an execute delegate and an optional can-execute delegate as an ICommand, holding both only
 * through weak references so the command does not keep the delegates alive. Each public
 * constructor turns its delegates into references through the ToWeakReference overloads, and a
 * parameterless Action is adapted to Action<object> through Cast. CanExecute and Execute resolve
 * those references on every call. Once a delegate has been collected, Execute does nothing, and
 * CanExecute returns false if the collected one was the predicate. IsAlive lets an owner detect
 * that state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Utilities.Binding
{
    public class WeakDelegateCommand : IWeakCommand
    {
        /// <summary>
        /// Never null after construction, because the private constructor rejects null.
        /// </summary>
        WeakReference _WeakExecuteAction = null;
        /// <summary>
        /// Null means no predicate was supplied, and CanExecute treats that as always executable.
        /// </summary>
        WeakReference _WeakCanExecutePredicate = null;

        /// <summary>
        /// Every public constructor ends here; the execute reference is required, while canExecute
        /// may be null.
        /// </summary>
        private WeakDelegateCommand(WeakReference executeAction, WeakReference canExecute)
        {
            if (executeAction == null)
                throw new ArgumentNullException("executeAction");
                                     
            _WeakExecuteAction = executeAction;
            _WeakCanExecutePredicate = canExecute;
        }

        public WeakDelegateCommand(Action<object> executeAction, Func<object, bool> canExecute) : this(ToWeakReference(executeAction), ToWeakReference(canExecute)) { }
        public WeakDelegateCommand(Action<object> executeAction) : this(executeAction, null) { }
        /// <summary>
        /// A parameterless action is routed to the Action overload of ToWeakReference, which adapts
        /// it so Execute can still pass a parameter.
        /// </summary>
        public WeakDelegateCommand(Action executeAction, Func<object, bool> canExecute) : this(ToWeakReference(executeAction), ToWeakReference(canExecute)) { }
        public WeakDelegateCommand(Action executeAction) : this(executeAction, null) { }

        public bool IsAlive
        {
            get
            {
                // True only while the execute delegate is still reachable and the predicate, if
                // one was given, is too; with no predicate only the execute reference counts.
                return _WeakExecuteAction.IsAlive && (_WeakCanExecutePredicate == null || _WeakCanExecutePredicate.IsAlive);
            }
        }
          
        private static Action<object> Cast(Action action)
        {
            // The wrapper ignores the command parameter and just runs the action.
            return x => action();
        }

        #region ToWeakReference

        private static WeakReference ToWeakReference(Action<object> value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return new WeakReference(value);
        }

        private static WeakReference ToWeakReference(Action value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Hands Cast over together with the action, so the stored reference can be read back
            // where Execute expects an Action<object>.
            return new WeakReferenceAs<Action<object>, Action>(Cast, value);
        }

        private static WeakReference ToWeakReference(Func<object, bool> value)
        {
            // Unlike the action overloads, a null predicate is allowed and stays null instead of
            // becoming a reference.
            return value == null ? null : new WeakReference(value);
        }

        #endregion

        #region ICommand

        /// <summary>
        /// Event handler for the CanExecuteChanged event
        /// </summary>
        public event EventHandler CanExecuteChanged;

        bool ICommand.CanExecute(object parameter)
        {
            // The explicit implementations forward to the protected methods, so callers outside
            // subclasses reach CanExecute and Execute only through ICommand.
            return CanExecute(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }

        /// <summary>
        /// Method to raise the CanExecuteChanged event
        /// </summary>
        protected void OnCanExecuteChanged()
        {
            // Protected, so only this class or subclasses can raise CanExecuteChanged; nothing
            // happens when no handler is attached.
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);           
        }

        /// <summary>
        /// Indicates if the command can be executed in its current state.
        /// </summary>
        /// <returns>true if command can be executed, false otherwise.</returns>
        protected bool CanExecute(object parameter)
        {
            Func<object, bool> target;
            // Because && binds tighter than ||, a missing predicate gives true; otherwise the
            // predicate must still be alive and return true for this parameter, so a collected
            // predicate yields false.
            bool result = _WeakCanExecutePredicate == null || _WeakCanExecutePredicate.TryGetTarget(out target) && target(parameter);

            return result;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected void Execute(object parameter)
        {
            // Execution is gated by the same check, so invoking Execute through ICommand cannot
            // bypass the predicate.
            if (CanExecute(parameter))
            {
                Action<object> target;
                // If the execute delegate has been collected, the call is silently skipped.
                if (_WeakExecuteAction.TryGetTarget(out target))
                    target(parameter);

            }
        }

        #endregion   
    }
}
