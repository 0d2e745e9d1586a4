/*
 * Select-all-on-focus behavior for NumericUpDown that selects the text from index 0 through its
 * full current length.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SelectAllOnFocusBehaviors
{
  using System.Windows.Forms;

  internal class NumericUpDownSelectAllOnFocusBehavior<TComponent> : SelectAllOnFocusBehaviorBase<TComponent>
    where TComponent : NumericUpDown
  {
    protected override void SelectAll(TComponent control)
    {
      control.Select(0, control.Text.Length);
    }
  }
}
