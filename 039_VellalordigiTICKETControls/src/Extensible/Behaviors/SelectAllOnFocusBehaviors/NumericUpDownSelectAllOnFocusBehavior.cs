/*
 * Extension methods on NumericUpDown that attach, query and detach a
 * NumericUpDownSelectAllOnFocusBehavior<NumericUpDown> through the proxy helpers. Each method
 * first rejects a null control with ArgumentNullException, and Contains and Remove look the
 * behavior up by its type.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SelectAllOnFocusBehaviors
{
  using System;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

  public static class NumericUpDownSelectAllOnFocusBehavior
  {
    public static void AddSelectAllOnFocusBehavior(this NumericUpDown source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      source.Add(new NumericUpDownSelectAllOnFocusBehavior<NumericUpDown>());
    }
    public static Boolean ContainsSelectAllOnFocusBehavior(this NumericUpDown source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      return source.Contains<NumericUpDownSelectAllOnFocusBehavior<NumericUpDown>>();
    }
    public static Boolean RemoveSelectAllOnFocusBehavior(this NumericUpDown source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      return source.Remove<NumericUpDownSelectAllOnFocusBehavior<NumericUpDown>>();
    }
  }
}
