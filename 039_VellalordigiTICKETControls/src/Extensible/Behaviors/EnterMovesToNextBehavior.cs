/*
 * Makes Enter in the attached control move focus to the next selectable control and click it if
 * that control is a button. The handler is static, so the same delegate is added to the new owner
 * and removed from the old one.
 */
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  internal class EnterMovesToNextBehavior<TComponent> : Behavior<TComponent> where TComponent : Control, IExtensibleObject<TComponent>
  {
    #region Protected Override Members
    protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
    {
      if (oldValue != null) oldValue.KeyPress -= OnKeyPress;
      if (newValue != null) newValue.KeyPress += OnKeyPress;
      base.OnAssociatedObjectChanged(oldValue, newValue);
    }
    #endregion
    #region Private Static Fields Members
    private static void OnKeyPress(object sender, KeyPressEventArgs e)
    {
      // A key already handled by an earlier handler is left alone.
      if (e.Handled) return;

      if (e.KeyChar == (char)Keys.Return) {
        var component = (Control)sender;
        var target = FocusManager.GetNextSelectableControl(component, true);

        // The key is marked handled only if focus really moved. Otherwise Enter goes on to the
        // control as usual.
        if ((target != null) && target.Focus()) {
          e.Handled = true;

          var targetButton = target as Button;

          if (targetButton != null) targetButton.PerformClick();
        }
      }
    }
    #endregion
  }
}
