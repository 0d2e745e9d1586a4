using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Net;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Messaging;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// A <see cref="UserControlBase">digiTICKET control</see> that represents the current connectivity status of a device, 
    /// and provides a button for refreshing the status.
    /// </summary>
    public partial class ConnectionStatusView : UserControlBase
    {
        #region Constants

        /// <summary>
        /// "Network Status:"
        /// </summary>
        private const string NETWORK_STATUS_TEXT = "Network Status:";
        /// <summary>
        /// "Connected"
        /// </summary>
        private const string CONNECTED_TEXT = "Connected";
        /// <summary>
        /// "Not Connected"
        /// </summary>
        private const string DISCONNECTED_TEXT = "Not Connected";
        /// <summary>
        /// "Server Error"
        /// </summary>
        private const string ERROR_TEXT = "Server Error";
        /// <summary>
        /// "Limited Connection"
        /// </summary>
        private const string LIMITED_TEXT = "Limited Connection";
        /// <summary>
        /// "Refreshing"
        /// </summary>
        private const string REFRESHING_TEXT = "Refreshing";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStatusView"/> class.
        /// </summary>
        public ConnectionStatusView()
        {
            InitializeComponent();
        }
        #endregion

        #region Static Data

        /// <summary>
        /// Static connection status messages. Each dictionary key is a connection state, and the dictionary 
        /// value is the status text and the color it is shown in. The first entry whose state flags are all set is used.
        /// </summary>
        private static Dictionary<NetworkConnectionStates, KeyValuePair<string, Color>>
            _ConnectionStateMessages = new Dictionary<NetworkConnectionStates, KeyValuePair<string, Color>>()
            {
                {NetworkConnectionStates.Refreshing , new KeyValuePair<string, Color>(REFRESHING_TEXT, Color.DarkGoldenrod) },
                {NetworkConnectionStates.Good , new KeyValuePair<string, Color>(CONNECTED_TEXT, Color.DarkGreen)},
                {NetworkConnectionStates.ServerError , new KeyValuePair<string, Color>(ERROR_TEXT, Color.DarkRed) },
                {NetworkConnectionStates.Limited , new KeyValuePair<string, Color>(LIMITED_TEXT, Color.DarkGoldenrod) },
                {NetworkConnectionStates.None , new KeyValuePair<string, Color>(DISCONNECTED_TEXT, Color.DarkRed) }
            };
        #endregion

        #region Public Members

        #region Props

        #region RefreshCommand
        /// <summary>
        /// Gets or sets the refresh command.
        /// </summary>
        /// <value>
        /// The refresh command.
        /// </value>
        public System.Windows.Input.ICommand RefreshCommand
        {
            // Passes straight through to the commanding adapter, which must be assigned before
            // this property is used.
            get { return _RefreshCommandingAdapter.Command; }
            set { _RefreshCommandingAdapter.Command = value; }
        }
        private Extensible.Adapters.ICommandingAdapter _RefreshCommandingAdapter;
        private EnableableCommand _RefreshCommand;
        private IColorAdapter _ConnectionStatusForeColorAdapter;

        #endregion

        #region RefreshCommandParameter

        /// <summary>
        /// Gets or sets the refresh command parameter.
        /// </summary>
        /// <value>
        /// The refresh command parameter.
        /// </value>
        public object RefreshCommandParameter
        {
            get { return _RefreshCommandingAdapter.CommandParameter; }
            set { _RefreshCommandingAdapter.CommandParameter = value; }
        }
        #endregion

        #region ConnectionStatusText

        /// <summary>
        /// Gets or sets the connection status text.
        /// </summary>
        /// <value>
        /// The connection status text.
        /// </value>
        public string ConnectionStatusText
        {
            get { return _ConnectionStatusTextAdapter.Text; }
            set { _ConnectionStatusTextAdapter.Text = value; }
        }
        private ITextAdapter _ConnectionStatusTextAdapter;

        #endregion

        #region RefreshCommandEnabled
        /// <summary>
        /// Gets or sets a value indicating whether [refresh command enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [refresh command enabled]; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.InvalidOperationException"></exception>
        private bool RefreshCommandEnabled
        {
            // Reads as false when no command exists, whereas setting it without a command throws.
            get { return _RefreshCommand != null && _RefreshCommand.IsEnabled; }
            set
            {
                if (_RefreshCommand == null)
                    throw new InvalidOperationException();
                _RefreshCommand.IsEnabled = value;
            }
        }
        #endregion
        #endregion

        #region EVENTS
        /// <summary>
        /// Handles the Resize event of the ConnectionStatusView control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            // The button is as wide as the control is high, so very small or unparented sizes
            // would give a negative label width. For a 200x30 client area the button sits at x=170
            // and is 30x30, and the label gets 200 - 30 - inner margin - its Left.
            if (this.Parent != null && ClientSize.Width > 10 && ClientSize.Height > 10) //Sanity check
                LayoutControls(ClientSize);
            base.OnResize(e);
        }

        /// <summary>
        /// Handles the ConnectionStateChange event of the Controller control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Vellalor.digiTICKET.Utilities.Events.ValueChangedEventArgs`1" /> instance containing the event data.</param>
        private void OnConnectionStateChanged(object sender, Vellalor.digiTICKET.Utilities.Events.ValueChangedEventArgs<NetworkConnectionStates> e)
        {
            UpdateConnectionStatusControls();
        }

        /// <summary>
        /// Called when [controller changed].
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnControllerChanged(Utilities.Net.INetworkMonitor oldValue, Utilities.Net.INetworkMonitor newValue)
        {
            // Detaching the old monitor first means the view only ever reacts to the monitor it
            // currently holds.
            if (oldValue != null)
                oldValue.ConnectionStateChanged -= OnConnectionStateChanged;
            if (newValue != null)
            {
                newValue.ConnectionStateChanged += OnConnectionStateChanged;
                // The view is refreshed at once so it does not wait for the new monitor's next
                // state change.
                UpdateConnectionStatusControls();
            }
        }
        #endregion

        #region Refresh

        /// <summary>
        /// Refreshes the network monitor, then forces the control to invalidate its client area and immediately redraw itself and any child controls.
        /// </summary>
        public override void Refresh()
        {
            // This requires NetworkMonitor to be set; with no monitor the call throws before the
            // control redraws.
            NetworkMonitor.Refresh();
            base.Refresh();
        }
        #endregion

        #endregion

        #region Protected Members

        #region LayoutControls

        /// <summary>
        /// Lays out the controls.
        /// </summary>
        /// <param name="clientSize">Size of the client.</param>
        private void LayoutControls(Size clientSize)
        {
            this.SuspendLayout();
            // These indexes rely on the order in which InitializeComponent adds the child
            // controls; reordering them there swaps the label and the button.
            var statusLabel = Controls[1];
            var refreshButton = Controls[2];

            // Size of refresh button.
            refreshButton.Bounds = new Rectangle(
                 clientSize.Width - clientSize.Height
                , 0
                , clientSize.Height
                , clientSize.Height);

            // Width of status textbox
            statusLabel.Width = clientSize.Width
                - clientSize.Height
                - LayoutConstants.Margins.Inner.Width
                - statusLabel.Left;

            // false skips an immediate layout pass; the bounds set above are final.
            this.ResumeLayout(false);
        }
        #endregion

        #region EVENTS to override

        /// <summary>
        /// Allows subclasses of this control to override the cleanup process.
        /// </summary>
        /// <param name="disposing">Indicates whether the subclass is actually disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing keeps the monitor from calling into a disposed control. Nulling the
            // fields makes a second Dispose call a no-op for these members.
            if (_NetworkMonitor != null)
            {
                _NetworkMonitor.ConnectionStateChanged -= OnConnectionStateChanged;
                _NetworkMonitor = null;
            }
            base.Dispose(disposing);
            if (_ConnectionStatusTextAdapter != null)
            {
                _ConnectionStatusTextAdapter.Dispose();
                _ConnectionStatusTextAdapter = null;
            }
            if (_ConnectionStatusForeColorAdapter != null)
            {
                _ConnectionStatusForeColorAdapter.Dispose();
                _ConnectionStatusForeColorAdapter = null;
            }
        }
        #endregion

        #region UpdateConnectionStatusControls

        /// <summary>
        /// Updates the connection status labels and color. Called when
        /// <see cref="INetworkMonitor.ConnectionStateChanged"/> is raised.
        /// </summary>
        private void UpdateConnectionStatusControls()
        {
            try
            {
                // With no monitor the state is 0, so only an entry whose key is 0 can match. First
                // returns the first entry whose flags are all contained in the state; if none
                // match it throws, and the catch below handles it.
                var state = NetworkMonitor != null ? NetworkMonitor.ConnectionState : 0;
                // Set the connection status message
                var connectionStatus = _ConnectionStateMessages.First(x => (state & x.Key) == x.Key).Value;
                _ConnectionStatusTextAdapter.Text = connectionStatus.Key;
                // Text and colour always come from the same entry, so a state never shows one
                // message in another state's colour.
                _ConnectionStatusForeColorAdapter.Color = connectionStatus.Value;
                // If we have no monitor or are still refreshing, then disable our Refresh button
                RefreshCommandEnabled = _NetworkMonitor != null && (state & NetworkConnectionStates.Refreshing) == 0;
            }
            catch (Exception e)
            {
                // Also reached when an adapter is null or the refresh command is unset, because
                // the RefreshCommandEnabled setter throws then. Handling it here keeps the
                // exception from reaching whoever raised ConnectionStateChanged.
                ExceptionHandler.Handle(e);
            }
        }
        #endregion
        #endregion

        #region NetworkMonitor
        /// <summary>
        /// Gets or sets the network monitor.
        /// </summary>
        /// <value>
        /// The network monitor.
        /// </value>
        public INetworkMonitor NetworkMonitor
        {
            get { return _NetworkMonitor; }
            set
            {
                // Reassigning the same monitor is ignored, so its handler is never subscribed
                // twice.
                if (_NetworkMonitor != value)
                {
                    var old = _NetworkMonitor;
                    _NetworkMonitor = value;
                    OnControllerChanged(old, value);
                }
            }
        }
        private INetworkMonitor _NetworkMonitor;
        #endregion
      // The child controls come from the designer's InitializeComponent, so the create, layout and
      // destroy hooks of UserControlBase have nothing to add.
      protected override bool LayoutControlOnResize { get { return false; } }
      protected override void OnCreateControls() { }
      protected override void OnDestroyControls() { }
      protected override void OnLayoutControls() { }
    }

}
