/*
 * A character filter behavior that allows only the characters char.IsDigit accepts, which includes
 * Unicode decimal digits beyond 0 to 9.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public class DigitsCharacterFilterBehavior<TComponent> : CharacterFilterBehaviorBase<TComponent>
    where TComponent : Control, IExtensibleObject<TComponent>
  {
    protected override bool IsCharacterAllowed(char value) => char.IsDigit(value);
  }
}
