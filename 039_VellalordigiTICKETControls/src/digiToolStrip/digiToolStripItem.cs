/*
 * Wraps a WinForms ToolStripItem with Visible and Enabled properties that raise PropertyChanged.
 * The stored values are sent to the wrapped item once it belongs to a digiToolStrip. Owner follows
 * the item's OwnerChanged event. A new owner gets its EnabledChanged hooked and receives the
 * stored state through OnUpdateToolStripItem. The Enabled getter combines the item's own flag with
 * the owner's Enabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.digiToolStrip
{
  public abstract class digiToolStripItem : Disposable, INotifyPropertyChanged
  {
    #region Constants

    const string ENABLED = "Enabled";
    const string VISIBLE = "Visible";

    #endregion

    #region Events
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region Fields
    private digiToolStrip _Owner;
    private bool _Visible;
    private bool _Enabled;
    private ToolStripItem _ToolStripItem;
    #endregion

    #region Properties
    internal ToolStripItem ToolStripItem
    {
      get { return this._ToolStripItem; }
      private set { this._ToolStripItem = value; }
    }

    public digiToolStrip Owner
    {
      get
      {
        return _Owner;
      }
      private set
      {
        if (_Owner != value)
        {
          var oldValue = _Owner;
          _Owner = value;

          OnOwnerChanged(oldValue, value);
        }
      }
    }
    public bool Visible
    {
      get
      {
        return _Visible;
      }
      set
      {
        if (_Visible != value)
        {
          _Visible = value;

          if (_Owner != null)
            ToolStripItem.Visible = value;

          OnPropertyChanged(VISIBLE);
        }
      }
    }
    public bool Enabled
    {
      get
      {
        // Example: with the own flag true and the owner disabled, this returns false; with no
        // owner, it returns the own flag alone.
        return this._Enabled && (_Owner != null ? _Owner.Enabled : true);
      }
      set
      {
        if (_Enabled != value)
        {
          _Enabled = value;

          if (_Owner != null)
          {
            // The Enabled write goes through UiThread.Invoke; the wrapped item is touched only
            // when an owner is set.
            UiThread.Invoke(() => ToolStripItem.Enabled = value);
          }

          OnPropertyChanged(ENABLED);
        }
      }
    }
    #endregion

    #region Constructors
    protected digiToolStripItem(ToolStripItem toolStripItem)
    {
      ToolStripItem = toolStripItem;
      ToolStripItem.OwnerChanged += OnOwnerChanged;

      // _Owner is still null here, so these only set the fields and raise PropertyChanged; the
      // wrapped item receives the values when an owner arrives.
      Visible = true;
      Enabled = true;
    }
    #endregion

    #region Methods
    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    private void OnOwnerChanged(digiToolStrip oldValue, digiToolStrip newValue)
    {
      if (oldValue != null)
      {
        oldValue.EnabledChanged -= OnOwnerEnabledChanged;
      }

      if (newValue != null)
      {
        newValue.EnabledChanged += OnOwnerEnabledChanged;

        OnUpdateToolStripItem(ToolStripItem);
      }
    }
    private void OnOwnerChanged(object sender, EventArgs e)
    {
      // The cast throws InvalidCastException if the item is placed on a ToolStrip that is not a
      // digiToolStrip; removal from an owner gives null.
      Owner = (digiToolStrip)ToolStripItem.Owner;
    }
    private void OnOwnerEnabledChanged(object sender, EventArgs e)
    {
      // Acts only when the item's own flag is true, so a change on the owner cannot enable an item
      // that was disabled directly. It then pushes the combined value.
      if (_Enabled)
      {
        UiThread.Invoke(() => ToolStripItem.Enabled = Enabled);
      }
    }
    /// <summary>
    /// Runs on each change to a non-null owner. The base writes the raw _Enabled flag, not the
    /// combined value, and subclasses can override it to push more state.
    /// </summary>
    protected virtual void OnUpdateToolStripItem(ToolStripItem item)
    {
      ToolStripItem.Visible = _Visible;
      ToolStripItem.Enabled = _Enabled;
    }
    protected override void Dispose(bool disposing)
    {
      // Disposing the wrapper disposes the wrapped ToolStripItem.
      ToolStripItem.Dispose();
    }
    #endregion
  }
}
