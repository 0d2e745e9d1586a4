/*
 * Extension methods that add, detect and remove the behavior that makes Enter move focus onward on
 * an ExtensibleComboBox, working through its Extensions collection.
 */
using System;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class ComboBoxEnterMovesToNextBehavior
  {
    #region Static Public Methods Members
    public static void AddEnterMovesToNextBehavior(this ExtensibleComboBox source)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Each call adds a new behavior instance.
      source.Extensions.Add(new EnterMovesToNextBehavior<ExtensibleComboBox>());
    }

    public static bool ContainsEnterMovesToNextBehavior(this ExtensibleComboBox source)
    {
      if (source == null) throw new ArgumentNullException("source");

      return source.Extensions.Contains<ExtensibleComboBox, EnterMovesToNextBehavior<ExtensibleComboBox>>();
    }

    public static bool RemoveEnterMovesToNextBehavior(this ExtensibleComboBox source)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Every matching instance is removed, and the result is true when at least one was.
      return source.Extensions.RemoveAll(x => x is EnterMovesToNextBehavior<ExtensibleComboBox>) > 0;
    }
    #endregion
  }
}
