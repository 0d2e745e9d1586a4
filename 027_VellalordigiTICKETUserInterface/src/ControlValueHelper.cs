/*
 * Reads and writes the values of common Windows Forms controls as plain objects. A check box maps
 * its three check states to a nullable bool. Text boxes read Text directly and write it after
 * converting the value to string. A combo box matches values through ValueMember when set,
 * otherwise through item display text, and falls back to free text in editable styles. The private
 * TryGetIndexOf helpers use success with index -1 to mean "select nothing".
 */
namespace Vellalor.digiTICKET.UserInterface
{
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Converters;

	using Vellalor.digiTICKET.Utilities.Annotations;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics.Contracts;
	using System.Globalization;
	using System.Reflection;
	using System.Windows.Forms;

	public static class ControlValueHelper
	{
		#region Methods

		/// <summary>
		/// Checked gives true, Unchecked gives false and Indeterminate gives null; any undefined
		/// enum value throws.
		/// </summary>
		private static bool? Cast(CheckState value)
		{
			switch (value)
			{
				case CheckState.Checked:
					return true;
				case CheckState.Unchecked:
					return false;
				case CheckState.Indeterminate:
					return null;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Inverse of the cast above: null gives Indeterminate, true gives Checked and false gives
		/// Unchecked.
		/// </summary>
		private static CheckState Cast(bool? value)
		{
			return !value.HasValue ? CheckState.Indeterminate : (value == true ? CheckState.Checked : CheckState.Unchecked);
		}

		/// <summary>
		/// Strings are used as they are. Other values go through the combo box's own item
		/// formatting, so they compare like item display text.
		/// </summary>
		private static string GetItemText(ComboBox control, object value)
		{
			return (value as string) ?? control.GetItemText(value);
		}

		/// <summary>
		/// Returns the selected item, or the item's ValueMember property read by reflection. A
		/// selected null item gives null. With no selection, an editable combo returns its
		/// non-empty typed text, and a DropDownList combo returns null.
		/// </summary>
		public static object GetValue(ComboBox control)
		{
			if (control.SelectedIndex > -1)
			{
				var selectedItem = control.Items[control.SelectedIndex];
				if (selectedItem != null)
				{
					if (string.IsNullOrEmpty(control.ValueMember))
						return selectedItem;

					var itemType = selectedItem.GetType();
					// The property is looked up on the selected item's runtime type; if that type
					// lacks it, the method throws.
					var valueMemberProperty = itemType.GetProperty(control.ValueMember);
					if (valueMemberProperty == null)
						throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to locate property '{0}' on type '{1}'", control.ValueMember, itemType.FriendlyName()));

					return valueMemberProperty.GetValue(selectedItem, null);
				}
				return null;
			}

			if (control.DropDownStyle != ComboBoxStyle.DropDownList && !string.IsNullOrEmpty(control.Text))
				return control.Text;

			return null;
		}

		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification="Pure method; does not require deadnode contracts.")]
		public static object GetValue(CheckBox control)
		{
			// Indeterminate becomes a null object.
			return Cast(control.CheckState);
		}

		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification = "Pure method; does not require deadnode contracts.")]
		public static object GetValue(TextBox control)
		{
			return control.Text;
		}

		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification = "Pure method; does not require deadnode contracts.")]
		public static object GetValue(MaskedTextBox control)
		{
			return control.Text;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Prematurely optimized. Also, template method.")]
		public static void SetValue(ComboBox control, object value)
		{
			int index;
			// This holds for a match and also for every failed lookup, since each failure leaves
			// index at -1. A value that is not found therefore clears the selection. In an
			// editable combo, the value's text is then copied into Text.
			if (TryGetIndexOf(control, value, null, out index) || index == -1)
			{
				// Assigning only on a difference avoids re-setting an unchanged selection.
				if (control.SelectedIndex != index)
					control.SelectedIndex = index;

				// When no item is selected, an editable combo box takes the value's text, and a null
				// or empty value clears the typed text. Null and empty text are treated as equal so
				// no needless Text change is raised.
				if (index == -1 && control.DropDownStyle != ComboBoxStyle.DropDownList)
				{
					var itemText = GetItemText(control, value);
					if ((control.Text ?? string.Empty) != (itemText ?? string.Empty))
						control.Text = itemText;
				}
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Prematurely optimized. Also, template method.")]
		public static void SetValue(CheckBox control, object value)
		{
			// The value is first converted to bool?; a null result gives Indeterminate.
			var result = SystemTypeConverter<bool?>.Default.ConvertTo(value, typeof(bool?));
			control.CheckState = Cast((bool?)result);
		}

		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification="Method is used after suppression.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Prematurely optimized. Also, template method.")]
		public static void SetValue(TextBox control, object value)
		{
			// Any value is converted to string before it is put into Text.
			var result = SystemTypeConverter<string>.Default.ConvertTo(value, typeof(string));
			control.Text = (string)result;
		}

		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification = "Method is used after suppression.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Prematurely optimized. Also, template method.")]
		public static void SetValue(MaskedTextBox control, object value)
		{
			var result = SystemTypeConverter<string>.Default.ConvertTo(value, typeof(string));
			control.Text = (string)result;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "We are validating arguments.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Template method.")]
		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification = "Theoune does not have deadnode contracts.")]
		private static bool TryGetIndexOf(ComboBox comboBox, [CanBeNull] object value, [CanBeNull] IEqualityComparer comparer, out int result)
		{
			// On success the index is non-negative unless the list is empty; on failure it is
			// always -1.
			Contract.Ensures(!Contract.Result<bool>() || comboBox.Items.Count == 0 || Contract.ValueAtReturn<int>(out result) >= 0);
			Contract.Ensures(Contract.Result<bool>() || Contract.ValueAtReturn<int>(out result) == -1);

			result = -1;
			// A null value counts as success with -1, which clears the selection.
			if (value == null)
				return true;

			if (comboBox.Items.Count == 0)
				return false;
			// A ValueMember match is tried first. If none is found, the value's display text is
			// matched against each item's text. Example: ValueMember "Id" with value 5 is matched
			// by Id first, then by the text "5".
			if (!string.IsNullOrEmpty(comboBox.ValueMember) && TryGetIndexOfValueMember(comboBox.Items, comboBox.ValueMember, value, comparer, out result))
				return true;

			return TryGetIndexOfDisplayMember(comboBox, GetItemText(comboBox, value), comparer, out result);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validating argument.")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Validated arguments.")]
		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification="Does not have deadnode contracts.")]
		[SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", Justification="Because I test for -1, and loop<count, no overflow.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Template method.")]
		private static bool TryGetIndexOfDisplayMember([NotNull] ComboBox comboBox, string value, IEqualityComparer comparer, out int result)
		{
			Contract.Ensures(!Contract.Result<bool>() || comboBox.Items.Count == 0 || Contract.ValueAtReturn<int>(out result) >= 0);
			Contract.Ensures(Contract.Result<bool>() || Contract.ValueAtReturn<int>(out result) == -1);

			// Empty text is success with -1, like the null case in TryGetIndexOf.
			if (string.IsNullOrEmpty(value))
			{
				result = -1;
				return true;
			}

			if (comboBox.Items.Count == 0)
			{
				result = -1;
				return false;
			}

			result = -1;
			var retVal = false;
			// Without a comparer, default object equality compares the string with each item's
			// text. That is ordinal and case-sensitive, so "abc" does not match "ABC".
			var equalityComparer = comparer ?? EqualityComparer<object>.Default;
			// The loop stops at the first match because result is no longer negative. Example:
			// items "A","B","B" and value "B" give index 1.
			for (int i = 0; i < comboBox.Items.Count && (result < 0); i++)
			{
				if (equalityComparer.Equals(value, comboBox.GetItemText(comboBox.Items[i])))
				{
					result = i;
					retVal = true;
				}
			}
			return retVal;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "We are validating the argument by using Contract.Requires.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Template method.")]
		[SuppressMessage("Microsoft.Contracts", "CC1051:InvokeOnlyContractedMethods", Justification="Does not have deadnode contracts.")]
		private static bool TryGetIndexOfValueMember([NotNull] ComboBox.ObjectCollection items, string valueMemberName, object value, IEqualityComparer comparer, out int result)
		{
			Contract.Ensures(Contract.Result<bool>() || Contract.ValueAtReturn<int>(out result) == -1);
			Contract.Ensures(!Contract.Result<bool>() || items.Count == 0 || Contract.ValueAtReturn<int>(out result) >= 0);

			var retVal = false;
			result = -1;
			// A null collection or an empty member name yields false with -1.
			if (items != null && !string.IsNullOrEmpty(valueMemberName))
			{
				// The property is cached per runtime type and looked up again only when the item
				// type changes. Null items are skipped without resetting the cache.
				Type lastItemType = null;
				PropertyInfo valueMemberProperty = null;

				for (int i = 0; i < items.Count && !retVal; i++)
				{
					var item = items[i];
					if (item == null)
						continue;

					var itemType = item.GetType();
					if (itemType != lastItemType)
					{
						valueMemberProperty = itemType.GetProperty(valueMemberName);
						lastItemType = itemType;
					}
					// Throws for any non-null item reached before a match whose type lacks the
					// property.
					if (valueMemberProperty == null)
						throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to locate property '{0}' on type '{1}'", valueMemberName, itemType.FriendlyName()));

					var itemValue = valueMemberProperty.GetValue(item, null);
					// Without a comparer, static object.Equals is used, so boxed numbers of
					// different types do not match: int 1 against long 1 gives false.
					if (comparer == null ? Equals(value, itemValue) : comparer.Equals(value, itemValue))
					{
						result = i;
						retVal = true;
					}
				}
			}
			return retVal;
		}

		#endregion
	}
}
