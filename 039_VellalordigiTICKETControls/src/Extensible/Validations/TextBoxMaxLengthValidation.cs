/*
 * Binds the max-length validation to TextBox-based controls by reading their SelectedText.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
  internal partial class TextBoxMaxLengthValidation<TTextBox> : MaxLengthValidationBase<TTextBox> where TTextBox : TextBox, ISynchronizable, IExtensibleObject<TTextBox>
  {
    #region Constructors
    /// <summary>
    /// The limit goes straight to the base class.
    /// </summary>
    public TextBoxMaxLengthValidation(int maxDataLength) : base(maxDataLength)
    { }
    #endregion

    protected override string GetSelectedText(TTextBox component)
    {
      return component.SelectedText;
    }
  }
}
