/*
 * Adds, detects and removes the auto-position drop-down behavior on an ExtensibleComboBox by
 * working directly on its Extensions collection. Each method rejects a null combo box.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;


namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{

  public static class ComboBoxAutoPositionDropDownBehavior
  {

    public static void AddAutoPositionDropDownBehavior(this ExtensibleComboBox source)
    {
      if (source == null) { throw new System.ArgumentNullException("source"); }

      // No Contains check is made before adding, so repeated calls each pass a new instance to the
      // collection.
      source.Extensions.Add(new AutoPositionDropdownBehavior<ExtensibleComboBox>());
    }

    public static bool ContainsAutoPositionDropDownBehavior(this ExtensibleComboBox source)
    {
      if (source == null) { throw new System.ArgumentNullException("source"); }

      return source.Extensions.Contains<ExtensibleComboBox, AutoPositionDropdownBehavior<ExtensibleComboBox>>();
    }

    public static bool RemoveAutoPositionDropDownBehavior(this ExtensibleComboBox source)
    {
      if (source == null) { throw new System.ArgumentNullException("source"); }

      // RemoveAll deletes every matching behavior instance, so this undoes repeated adds in one
      // call. It returns true if at least one instance was removed.
      return source.Extensions.RemoveAll(x => x is AutoPositionDropdownBehavior<ExtensibleComboBox>) > 0;
    }

  }
}
