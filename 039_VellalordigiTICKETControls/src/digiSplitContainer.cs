/*
 * A SplitContainer that keeps keyboard focus where it was while the splitter is dragged. On mouse
 * down it finds the focused control in the active form, and on mouse up it focuses that control
 * again. It uses the regular display font and is left out of the tab order.
 */
using System;
using System.Windows.Forms;


namespace Vellalor.digiTICKET.Controls
{
  public class digiSplitContainer : SplitContainer
  {
    #region Fields

    private Control _FocusedControl;

    #endregion

    #region Constructors
    public digiSplitContainer()
    {
      this.Font = Vellalor.digiTICKET.Utilities.Display.Font.Normal.Regular;
      this.TabStop = false;
    }
    #endregion

    #region Overrides
    protected override void OnParentCursorChanged(EventArgs e)
    {
      base.OnParentCursorChanged(e);
    }
    protected override void OnMouseDown(MouseEventArgs e)
    {
      _FocusedControl = GetFocusedControl();
      base.OnMouseDown(e);
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      // Null when there was no active form or nothing in it had focus.
      if (_FocusedControl != null)
      {
        _FocusedControl.Focus();
      }
    }
    #endregion

    #region Methods

    private static Control GetFocusedControl()
    {
      var form = System.Native.Win32.GetActiveForm();
      return (form != null) ? GetFocusedControl(form.Controls) : null;
    }
    /// <summary>
    /// Returns the first control that has focus itself. When it finds a control that only contains
    /// the focus, it searches that control's children and stops there. It returns null if no
    /// control matches.
    /// </summary>
    private static Control GetFocusedControl(Control.ControlCollection controls)
    {
      Control focusedControl = null;

      foreach (Control control in controls)
      {
        if (control.Focused)
        {
          focusedControl = control;
          break;
        }
        else if (control.ContainsFocus)
        {
          focusedControl = GetFocusedControl(control.Controls);
          break;
        }
      }

      return focusedControl;
    }

    #endregion
  }
}
