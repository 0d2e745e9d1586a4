using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class NumericUpDownSelectAllOnFocusBehavior
  {
    public static void AddSelectAllOnFocusBehavior(this ExtensibleNumericUpDown source)
    {
      // Null is rejected before Extensions is touched.
      if (source == null) throw new ArgumentNullException("source");

      // No duplicate check is made, so calling this twice attaches two behaviours.
      source.Extensions.Add(new NumericUpDownSelectAllOnFocusBehavior<ExtensibleNumericUpDown>());
    }

    public static bool ContainsSelectAllOnFocusBehavior(this ExtensibleNumericUpDown source)
    {
      if (source == null) throw new ArgumentNullException("source");

      return source.Extensions.Contains<ExtensibleNumericUpDown, NumericUpDownSelectAllOnFocusBehavior<ExtensibleNumericUpDown>>();
    }

    public static bool RemoveSelectAllOnFocusBehavior(this ExtensibleNumericUpDown source)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Removes every instance and reports true if at least one existed.
      return source.Extensions.RemoveAll(x => x is NumericUpDownSelectAllOnFocusBehavior<ExtensibleNumericUpDown>) > 0;
    }
  }

  internal abstract class SelectAllOnFocusBehaviorBase<TComponent> : Utilities.Behaviors.Behavior<TComponent>
    where TComponent : Control, IExtensibleObject<TComponent>
  {
    /// <summary>
    /// Set when focus arrives with a mouse button down: the click then places the caret after the
    /// focus handler, so everything is selected again on mouse up. A click inside focused text
    /// keeps the caret.
    /// </summary>
    bool _SelectAllOnMouseUp;

    protected abstract void SelectAll(TComponent control);

    protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
    {
      // Handlers move from the old control to the new one, so a detached control stops selecting
      // on focus.
      base.OnAssociatedObjectChanged(oldValue, newValue);

      if (oldValue != null)
      {
        oldValue.GotFocus -= OnGotFocus;
        oldValue.MouseUp -= OnMouseUp;
      }
      if (newValue != null)
      {
        newValue.GotFocus += OnGotFocus;
        newValue.MouseUp += OnMouseUp;
      }
    }

    protected void OnGotFocus(object sender, EventArgs e)
    {
      // MouseDown comes after focus is given, so focus by a click is told by the pressed button.
      _SelectAllOnMouseUp = Control.MouseButtons != MouseButtons.None;
      SelectAll((TComponent)sender);
    }

    protected void OnMouseUp(object sender, MouseEventArgs e)
    {
      if (_SelectAllOnMouseUp)
        SelectAll((TComponent)sender);
      _SelectAllOnMouseUp = false;
    }
  }

  internal class NumericUpDownSelectAllOnFocusBehavior<TComponent> : SelectAllOnFocusBehaviorBase<TComponent>
      where TComponent : NumericUpDown, IExtensibleObject<TComponent>
  {
    /// <summary>
    /// Selects from index 0 through the full text length, for example 0 to 4 for the text "1234".
    /// </summary>
    protected override void SelectAll(TComponent control) => control.Select(0, control.Text.Length);

  }
}
