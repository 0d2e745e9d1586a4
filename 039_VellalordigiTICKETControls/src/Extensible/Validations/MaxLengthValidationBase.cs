/*
 * Blocks printable keystrokes that would take a control's text past a fixed length. The behavior
 * hooks KeyPress on its owner and reads Text and the selection through InvokeSync. A subclass
 * supplies how the selected text is read. An over-limit key raises a ValidationException, which is
 * caught, passed to ExceptionHandler and the key is suppressed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
  internal abstract class MaxLengthValidationBase<TComponent> : SynchronizedBehavior<TComponent> where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent> {
    #region Constructors
    /// <summary>
    /// The value is not range-checked. With 0 or less, the test always holds, so every printable
    /// character is blocked.
    /// </summary>
    protected MaxLengthValidationBase(int maxDataLength) {
      _MaxDataLength = maxDataLength;
    }
    #endregion

    #region Protected Abstract Methods Members
    /// <summary>
    /// Subclasses return the control's current selection. Its length is subtracted because typing
    /// replaces the selection.
    /// </summary>
    protected abstract string GetSelectedText(TComponent component);
    #endregion
    #region Private Properties Members
    private string SelectedText {
      get { return (string)InvokeSync(new Func<TComponent, string>(GetSelectedText), AssociatedObject); }
    }

    private string Text {
      get { return (string)InvokeSync(new Func<TComponent, string>(x => x.Text), AssociatedObject); }
    }
    #endregion
    #region Protected Override Members
    protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue) {
      if (oldValue != null) oldValue.KeyPress -= OnKeyPress;
      if (newValue != null) newValue.KeyPress += OnKeyPress;
      base.OnAssociatedObjectChanged(oldValue, newValue);
    }
    #endregion
    #region Private Methods Members
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a global exception handler")]
    private void OnKeyPress(object sender, KeyPressEventArgs e) {
      if (e.Handled) return;

      try {
        // Control characters such as Backspace always pass. Example: limit 10, text 10 long with 3
        // selected gives 7, which is allowed; with nothing selected it gives 10, which is blocked.
        if (!Char.IsControl(e.KeyChar) && ((Text.Length - SelectedText.Length) >= _MaxDataLength))
        {
          throw new ValidationException(String.Format(CultureInfo.InvariantCulture, "A maximum length of {0} characters is allowed in this field", _MaxDataLength));
        }
      }
      catch (Exception ex)
      {
        // Should never throw back--> Event is allow to be handled
        ExceptionHandler.Handle(ex);
        // Any exception, including one from reading Text, reaches this point, so the key is
        // swallowed whenever the check fails.
        e.Handled = true;
      }
    }
    #endregion
    #region Private Fields Members
    private readonly int _MaxDataLength;
    #endregion
  }
}
