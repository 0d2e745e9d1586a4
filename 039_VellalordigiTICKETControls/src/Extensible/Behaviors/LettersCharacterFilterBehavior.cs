using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  /// <summary>
  /// Filters the input allowed for a user editable control restricting
  /// to only letters.
  /// </summary>
  /// <typeparam name="TComponent">The type of the target component.</typeparam>
  public class LettersCharacterFilterBehavior<TComponent> : CharacterFilterBehaviorBase<TComponent>
    where TComponent : Control, IExtensibleObject<TComponent>
  {
    /// <summary>
    /// Checks wheather the value is allowed.
    /// </summary>
    /// <param name="value">The character value to chech.</param>
    /// <returns>True, if the character is allowed; false, otherwise.</returns>
    protected override Boolean IsCharacterAllowed( Char value )
    {
      // Char.IsLetter accepts letters from every script, not only ASCII, and rejects digits and
      // whitespace.
      return Char.IsLetter( value );
    }
  }
}
