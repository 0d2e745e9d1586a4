/*
 * Extension methods that add, detect or remove a max-length validation on an ExtensibleTextBox
 * through its Extensions collection.
 */
using System;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
  public static class TextBoxMaxLengthValidation
  {
    public static void AddMaxLengthValidation(this IExtensibleObject<ExtensibleTextBox> source, int maxDataLength)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }
      // The limit is passed to the validation unchecked, and each call adds another validation.
      source.Extensions.Add(new TextBoxMaxLengthValidation<ExtensibleTextBox>(maxDataLength));
    }

    public static bool ContainsMaxLengthValidation(this IExtensibleObject<ExtensibleTextBox> source)
    {
      if (source == null) throw new ArgumentNullException("source");

      return source.Extensions.Contains<ExtensibleTextBox, TextBoxMaxLengthValidation<ExtensibleTextBox>>();
    }

    public static bool RemoveMaxLengthValidation(this IExtensibleObject<ExtensibleTextBox> source)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Removes every attached max-length validation, whatever its limit, and returns true if any
      // were removed.
      return source.Extensions.RemoveAll(x => x is TextBoxMaxLengthValidation<ExtensibleTextBox>) > 0;
    }
  }
}
