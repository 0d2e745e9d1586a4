using System;
using System.Windows.Input;

using Vellalor.digiTICKET.Utilities.Binding;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
    /// <summary>
    /// CommandBase is a command class that implements the <see cref="ICommand">ICommand</see> interface.
    /// It also provides the ability to evaluate parameters.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        /// <summary>
        /// Holds the last result reported through ICommand.CanExecute and starts as false.
        /// </summary>
        private Boolean _CanExecuteCache;
        
        protected CommandBase ()
        {

        }


        public event EventHandler CanExecuteChanged;


        /// <summary>
        /// Raises CanExecuteChanged only when the result differs from the previous query. Because
        /// the cache starts false, the first true result always raises it. A handler that queries
        /// again gets the same result and raises nothing further.
        /// </summary>
        Boolean ICommand.CanExecute(Object parameter)
        {
            Boolean result = this.CanExecute(GetParameterValue (parameter));
            
            if (_CanExecuteCache != result)
            {
                _CanExecuteCache = result;
                OnCanExecuteChanged();
            }

            return _CanExecuteCache;
        }


        void ICommand.Execute(Object parameter)
        {
            this.Execute(GetParameterValue (parameter));
        }


        protected virtual void OnCanExecuteChanged()
        {
            // Copies the handler to a local so an unsubscribe between the null check and the call
            // can't leave it null.
            EventHandler handler = CanExecuteChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }


        protected abstract Boolean CanExecute(Object parameter);
        protected abstract void Execute(Object parameter);


        protected static Boolean DefaultCanExecute(Object parameter)
        {
            return true;
        }


        /// <summary>
        /// This function is used to get the parameter for an Execute() or CanExecute()
        /// call. The rules are as following:
        /// 1) If the input is a data binding, the data binding's value is returned
        /// 2) If the input is a delegate, that delegate is called with no parameters if the delegate has a non-void return value
        /// 3) otherwise the parameter just passes through
        /// </summary>
        internal static Object GetParameterValue(Object parameter)
        {
            if (parameter == null)
            {
                return null;
            }

            IDataBinding binding = parameter as IDataBinding;
            if (binding != null)
            {
                return binding.Value;
            }

            Delegate d = parameter as Delegate;

            // Only parameterless delegates that return a value are invoked; any other delegate
            // passes through unchanged. MethodInfo.Invoke wraps exceptions thrown by the delegate
            // in TargetInvocationException.
            if (d != null && d.Method.ReturnType != typeof (void) && d.Method.GetParameters().Length == 0)
            {
                return d.Method.Invoke(d.Target, new Object[0]);
            }

            return parameter;
        }


        /// <summary>
        /// error: true turns any remaining call into a compile error.
        /// </summary>
        [Obsolete("Use GetParameterValue(parameter)", true)]
        internal static Object GetParameterValue(Object parameter, Boolean isForExecute)
        {
            return GetParameterValue(parameter);
        }
    }
}
