/*
 * Character filter that accepts only digits, '/' and '-' while a date is being typed.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public class DateCharacterFilterBehavior<TComponent> : CharacterFilterBehaviorBase<TComponent> where TComponent : Control, IExtensibleObject<TComponent>
  {
    #region Protected Override Members
    protected override bool IsCharacterAllowed(char value)
    {
      // Char.IsDigit also accepts decimal digits from other scripts.
      return Char.IsDigit(value) || (value == '/') || (value == '-');
    }
    #endregion
  }
}
