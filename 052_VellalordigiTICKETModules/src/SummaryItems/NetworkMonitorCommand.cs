/*
 * Wraps an action in a command whose executability follows a network monitor's connection state.
 * By default it can run only while connected; with canExecuteIfConnected false, it can run only
 * while disconnected. The private constructor computes the starting state and subscribes weakly to
 * ConnectionStateChanged. Each change recomputes the flag and raises CanExecuteChanged only if the
 * flag flipped.
 */
using System;
using System.Windows;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Net;

namespace Vellalor.digiTICKET.Modules.SummaryItems
{
    public class NetworkMonitorCommand : CommandBase
    {
        private readonly bool _CanExecuteIfConnected;
        private bool _CanExecuteValue;
        private Action _ExecuteAction;
        private Action<object> _ExecuteActionWithParameter;

        /// <summary>
        /// Raises CanExecuteChanged only on an actual change, so repeated events with the same
        /// connectivity cause no refresh.
        /// </summary>
        private bool CanExecuteValue
        {
            get { return _CanExecuteValue; }
            set
            {
                if (_CanExecuteValue != value)
                {
                    _CanExecuteValue = value;
                    OnCanExecuteChanged();
                }
            }
        }

        #region Constructors

        private NetworkMonitorCommand([NotNull] INetworkMonitor monitor, bool canExecuteIfConnected)
        {
            if (monitor == null) throw new ArgumentNullException("monitor");
            // The flag is set before the first update, because UpdateCanExecuteValue reads it.
            _CanExecuteIfConnected = canExecuteIfConnected;
            UpdateCanExecuteValue(monitor);
            // The weak subscription lets the command be collected while the monitor lives on. No
            // monitor reference is kept; the handler takes the monitor from the event sender.
            WeakEventManager<INetworkMonitor, ValueChangedEventArgs<NetworkConnectionStates>>
                .AddHandler(monitor, "ConnectionStateChanged", OnConnectionStateChanged);
        }

        /// <summary>
        /// The public constructors without the flag default it to true, so these commands run only
        /// while connected.
        /// </summary>
        public NetworkMonitorCommand(INetworkMonitor monitor, Action<object> executeActionWithParameter)
            : this(monitor, true, executeActionWithParameter)
        {
        }

        public NetworkMonitorCommand(INetworkMonitor monitor, bool canExecuteIfConnected, Action<object> executeActionWithParameter)
            : this(monitor, canExecuteIfConnected)
        {
            _ExecuteActionWithParameter = executeActionWithParameter;
        }

        public NetworkMonitorCommand(INetworkMonitor monitor, Action executeAction)
            : this(monitor, true, executeAction)
        {
        }

        public NetworkMonitorCommand(INetworkMonitor monitor, bool canExecuteIfConnected, Action executeAction)
            : this(monitor, canExecuteIfConnected)
        {
            _ExecuteAction = executeAction;
        }

        #endregion

        protected override bool CanExecute(object parameter)
        {
            return _CanExecuteValue;
        }

        /// <summary>
        /// The parameter action is tried first. When neither action is set, for example because a
        /// constructor got null, execution throws InvalidOperationException.
        /// </summary>
        protected override void Execute(object parameter)
        {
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

        #region Event handlers

        private void OnConnectionStateChanged
            (object sender, ValueChangedEventArgs<NetworkConnectionStates> e)
        {
            UpdateCanExecuteValue((INetworkMonitor)sender);
        }

        #endregion

        #region Utility

        private void UpdateCanExecuteValue(INetworkMonitor monitor)
        {
            // Example: with canExecuteIfConnected false and the monitor connected, the value is
            // false, so the command stays disabled until the connection drops.
            CanExecuteValue =
                _CanExecuteIfConnected
                ? monitor.IsConnected()
                : !monitor.IsConnected();
        }

        #endregion
    }
}
