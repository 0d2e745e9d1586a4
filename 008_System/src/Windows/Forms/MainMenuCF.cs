/*
 * Main menu subclass that adds Visible and Enabled flags, both starting as true. Each setter
 * raises its own change event only when the stored value actually changes. Each handler first runs
 * UpdateMenuItems and then notifies subscribers, so derived classes that override a handler should
 * call the base version to keep both steps.
 */
namespace System.Windows.Forms
{
  /// <summary>
  /// Represents the main menu structure on a Form.
  /// </summary>
  public class MainMenuCF : MainMenu
  {
    #region private
    private bool _Visible = true;
    private bool _Enabled = true;

    private void UpdateMenuItems()
    {
      foreach (MenuItem item in MenuItems)
      {
      }
    }

    #endregion

    #region public

    public event EventHandler VisibleChanged;
    public event EventHandler EnabledChanged;

    public bool Visible
    {
      get { return _Visible; }
      set
      {
        // Comparing first means that assigning the current value again raises no VisibleChanged
        // event; the Enabled setter below follows the same rule.
        if (_Visible != value)
        {
          _Visible = value;
          OnVisibleChanged(EventArgs.Empty);
        }
      }
    }

    public bool Enabled
    {
      get { return _Enabled; }

      set
      {
        if (_Enabled != value)
        {
          _Enabled = value;
          OnEnabledChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// The field is already updated when this runs, so handlers that read Visible see the new
    /// value.
    /// </summary>
    protected virtual void OnVisibleChanged(EventArgs e)
    {
      UpdateMenuItems();

      // The null check skips raising the event when no handler is attached.
      if (VisibleChanged != null)
        VisibleChanged(this, e);
    }

    protected virtual void OnEnabledChanged(EventArgs e)
    {
      UpdateMenuItems();

      if (EnabledChanged != null)
        EnabledChanged(this, e);
    }

    #endregion
  }
}
