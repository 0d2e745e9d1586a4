using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  /// <summary>
  /// A delegate-based character filter.
  /// </summary>
  /// <typeparam name="TComponent">The type of <see cref="Control"/>.</typeparam>
  internal class DelegateCharacterFilterBehavior<TComponent> : CharacterFilterBehaviorBase<TComponent>
    where TComponent : Control
  {
    /// <summary>
    /// The allowed characters delegate.
    /// </summary>
    private Func<Char, Boolean> _AllowedCharactersDelegate;
    /// <summary>
    /// Initializes a new instance of the <see cref="DelegateCharacterFilterBehavior{TComponent}"/> class.
    /// </summary>
    /// <param name="allowedCharactersDelegate">The allowed characters delegate.</param>
    /// <exception cref="System.ArgumentNullException"><paramref name="allowedCharactersDelegate"/> is <c>null</c>.</exception>
    public DelegateCharacterFilterBehavior([NotNull] Func<Char, Boolean> allowedCharactersDelegate)
    {
      _AllowedCharactersDelegate = allowedCharactersDelegate;
      // A null delegate is rejected here, so IsCharacterAllowed never has to check for it.
      if (allowedCharactersDelegate == null) throw new ArgumentNullException("allowedCharactersDelegate");
    }

    /// <summary>
    /// Returns a value indicating whether the specified character is allowed by the delegate.
    /// </summary>
    /// <param name="value">The character value.</param>
    protected override Boolean IsCharacterAllowed(char value)
    {
      // Decides every character except backspace, which the base class lets through without
      // calling this method.
      return _AllowedCharactersDelegate.Invoke(value);
    }
  }
}
