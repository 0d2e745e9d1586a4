using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    /// <summary>
    /// Base of every controller: records the disposal stages in <see cref="ControllerState"/> and
    /// reports each change through <see cref="OnControllerStateChanged"/>.
    /// </summary>
    public abstract class ControllerBase : Vellalor.digiTICKET.Utilities.Disposable, IController
    {
        private int _ControllerState;

        public ControllerStates ControllerState
        {
            get { return (ControllerStates)_ControllerState; }
        }

        /// <summary>
        /// True when every flag of <paramref name="value"/> has been reached.
        /// </summary>
        protected bool IsControllerState(ControllerStates value)
        {
            return (ControllerState & value) == value;
        }

        private void AddControllerState(ControllerStates value)
        {
            int oldValue = _ControllerState;
            int newValue = Interlocked.CompareExchange(ref _ControllerState, oldValue | (int)value, oldValue);
            while (newValue != oldValue)
            {
                oldValue = newValue;
                newValue = Interlocked.CompareExchange(ref _ControllerState, oldValue | (int)value, oldValue);
            }
            if ((oldValue | (int)value) != oldValue)
            {
                OnControllerStateChanged(oldValue, oldValue | (int)value);
            }
        }

        protected virtual void OnControllerStateChanged(int oldValue, int newValue)
        {
        }

        /// <summary>
        /// Called first when the controller is disposed, before <see cref="Disposable.Dispose(bool)"/>.
        /// </summary>
        protected virtual void OnDisposeBegin()
        {
        }

        protected sealed override void OnDisposeBegin(bool disposing)
        {
            AddControllerState(ControllerStates.ControllerDisposeBegin);
            if (disposing)
            {
                OnDisposeBegin();
            }
        }

        protected sealed override void OnDisposeEnd(bool disposing)
        {
            AddControllerState(ControllerStates.ControllerDisposeEnd);
        }

        /// <summary>
        /// Throws while the controller is being disposed.
        /// </summary>
        protected void EnsureNotDisposing()
        {
            if (IsControllerState(ControllerStates.ControllerDisposeBegin))
            {
                throw new InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", GetType().Name));
            }
        }
    }
}
