using System;
using System.Media;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  /// <summary>
  /// Provides a base class for character filters.
  /// </summary>
  /// <typeparam name="TComponent">The type of <see cref="Control"/>.</typeparam>
  public abstract class CharacterFilterBehaviorBase<TComponent> : ProxyBehavior<TComponent>
      where TComponent : Control
  {
    /// <summary>
    /// The ASCII code for the BACKSPACE key
    /// </summary>
    private const char BACKSPACE = '\u0008';

    #region Methods

    /// <summary>
    /// Returns a value indicating whether the specified character is allowed by the filter.
    /// </summary>
    /// <param name="value">The character value.</param>
    protected abstract bool IsCharacterAllowed(char value);

    /// <summary>
    /// Returns a value indicating whether the specified character is allowed for this filter.
    /// </summary>
    /// <param name="value">The character value whose validity should be determined.</param>
    /// <returns><c>true</c> if <paramref name="value"/> is a valid character, otherwise <c>false</c>.</returns>
    private bool IsAllowed(Char value)
    {
      // Backspace always passes, whatever the filter says, so the user can still delete text.
      return (value == BACKSPACE || IsCharacterAllowed(value));
    }

    /// <summary>
    /// Called when the <see cref="ProxyBehavior{TComponent}.Component"/> value changes.
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
    {
      // The old component is detached before the new one is attached, so a component that moves
      // keeps a single handler.
      if (oldValue != null)
      {
        oldValue.KeyPress -= OnKeyPress;
      }
      if (newValue != null)
      {
        newValue.KeyPress += OnKeyPress;
      }
      base.OnComponentChanged(oldValue, newValue);
    }

    /// <summary>
    /// Hanldes the <see cref="Control.KeyPress"/> event.
    /// </summary>
    /// <param name="sender">The object raising the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnKeyPress(Object sender, KeyPressEventArgs e)
    {
      // Keys already handled elsewhere are left alone. Marking a rejected key as handled stops the
      // control from inserting it.
      if (e.Handled== false && IsAllowed(e.KeyChar) == false)
      {
        //Cancel the character that is not valid
        e.Handled = true;
        // A new player is created and disposed for each rejected key.
        using (var player = new SoundPlayer())
        {
          player.Play();
        }
      }
    }
    #endregion Methods
  }
}
