/*
 * Attaches, detects and removes a maximum-length validation on an ExtensibleComboBox through its
 * Extensions collection. The generic validation hands the limit to MaxLengthValidationBase and
 * adds only one thing, how to read the selected text, which here is the combo box's SelectedText.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
	public static class ComboBoxMaxLengthValidation
	{
		public static void AddMaxLengthValidation(this ExtensibleComboBox source, int maxDataLength)
		{
			if (null == source) throw new ArgumentNullException("source");
			// The limit is fixed when the extension is created; to change it, remove the
			// validation and add a new one.
			source.Extensions.Add(new ComboBoxMaxLengthValidation<ExtensibleComboBox>(maxDataLength));
		}

		public static bool ContainsMaxLengthValidation(this ExtensibleComboBox source)
		{
			if (null == source) throw new ArgumentNullException("source");
			return source.Extensions.Contains<ExtensibleComboBox, ComboBoxMaxLengthValidation<ExtensibleComboBox>>();
		}

		public static bool RemoveMaxLengthValidation(this ExtensibleComboBox source)
		{
			if (null == source) throw new ArgumentNullException("source");
			// Removes every attached instance of the validation, then returns true only if at
			// least one was removed.
			return source.Extensions.RemoveAll(x => x is ComboBoxMaxLengthValidation<ExtensibleComboBox>) > 0;
		}
	}

	internal class ComboBoxMaxLengthValidation<TComboBox> : MaxLengthValidationBase<TComboBox> where TComboBox : ComboBox, ISynchronizable, IExtensibleObject<TComboBox>
	{
		public ComboBoxMaxLengthValidation(int maxDataLength) : base(maxDataLength)
		{
		}

		protected override string GetSelectedText(TComboBox component)
		{
			return component.SelectedText;
		}
	}
}
