using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls
{
  public partial class ConnectionStatus : UserControlBase
  {
    #region Constants

    const string CONNECTED_TEXT = "Connected";
    const string DISCONNECTED_TEXT = "Not Connected";
    const string ERROR_TEXT = "Server Error";
    const string LIMITED_TEXT = "Limited Connection";

    const string PROPERTY_FORE_COLOR = "ForeColor";
    const string PROPERTY_TEXT = "Text";

    #endregion

    #region Events
    public event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged;
    #endregion

    #region Fields
    private ThreadSafeControlPropertyAccessor<string> _MessageText;
    private ThreadSafeControlPropertyAccessor<Color> _MessageColor;
    #endregion

    #region Properties
    
    /// <summary>
    /// Order matters: UpdateUI takes the first entry whose flag bits are all set in the state, so
    /// Connected is tried before ServerError, Limited and Disconnected.
    /// </summary>
    private Dictionary<NetworkConnectionStates, KeyValuePair<string, Color>> _ConnectionStateMessages = new Dictionary<NetworkConnectionStates,KeyValuePair<string,Color>>() {
			{NetworkConnectionStates.Connected, new KeyValuePair<string,Color>(CONNECTED_TEXT, Color.DarkGreen)},
			{NetworkConnectionStates.ServerError, new KeyValuePair<string,Color>(ERROR_TEXT, Color.DarkRed)},
			{NetworkConnectionStates.Limited, new KeyValuePair<string,Color>(LIMITED_TEXT, Color.DarkGoldenrod)},
			{NetworkConnectionStates.Disconnected, new KeyValuePair<string,Color>(DISCONNECTED_TEXT, Color.DarkRed)},	
  };

    #endregion

    #region Constructors
    public ConnectionStatus()
    {
      InitializeComponent();

      // The accessors and the Loaded hook are skipped in the designer, so no network subscription
      // exists at design time.
      if (!ControlHelper.IsDesignMode)
      {
        // Text and colour are written through thread-safe accessors because network state changes
        // may be raised off the UI thread.
        _MessageText = new ThreadSafeControlPropertyAccessor<string>(ConnectionText, PROPERTY_TEXT, PropertyAccess.ReadWrite);
        _MessageColor = new ThreadSafeControlPropertyAccessor<Color>(ConnectionText, PROPERTY_FORE_COLOR, PropertyAccess.ReadWrite);

        this.Loaded += new EventHandler(OnLoaded);
        this.Disposed += (s, args) => Network.ConnectionStateChanged -= OnConnectionStateChanged;
			}
    }
    #endregion

    #region Methods
    /// <summary>
    /// The current state is applied first and the subscription added afterwards, so the label is
    /// correct even when no change event ever arrives.
    /// </summary>
    private void OnLoaded(object sender, EventArgs e)
    {
      //Update the state of the control to reflect the current network connection state
      OnConnectionStateChanged(new ValueChangedEventArgs<NetworkConnectionStates>(Network.ConnectionState));

      //Subscribe to the network state to receive updates the state changes
      Network.ConnectionStateChanged += OnConnectionStateChanged;
    }
  
    private void OnConnectionStateChanged(object sender, ValueChangedEventArgs<NetworkConnectionStates> e)
    {
      OnConnectionStateChanged(e);
    }
    private void OnConnectionStateChanged(ValueChangedEventArgs<NetworkConnectionStates> e)
    {
      UpdateUI(e.Value);

      if (ConnectionStateChanged != null)
        ConnectionStateChanged(this, e);
    }
    private void UpdateUI(NetworkConnectionStates connectionStates)
    {
      // First throws if no entry's flags are all contained in the state; a value of zero matches
      // only a key of zero, and none of the keys here are known to be zero.
      var message = _ConnectionStateMessages.First(x => (connectionStates & x.Key) == x.Key).Value;

      _MessageText.Value = message.Key;
      _MessageColor.Value = message.Value;
    }
    #endregion

    #region Destructors
    /// <summary>
    /// The handler is removed when the control is disposed; while subscribed, the static event keeps
    /// this control reachable, so this runs only once the handler has been removed.
    /// </summary>
    ~ConnectionStatus()
    {
      if (!ControlHelper.IsDesignMode)
      {
        Network.ConnectionStateChanged -= OnConnectionStateChanged;
      }
    }
    #endregion
    // The child controls come from the designer's InitializeComponent, so the create, layout and
    // destroy hooks of UserControlBase have nothing to add.
    protected override bool LayoutControlOnResize { get { return false; } }
    protected override void OnCreateControls() { }
    protected override void OnDestroyControls() { }
    protected override void OnLayoutControls() { }
  }
}
