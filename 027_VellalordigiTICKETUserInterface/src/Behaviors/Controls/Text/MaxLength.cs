/*
 * Applies a maximum text length to a TextBox or MaskedTextBox when it becomes the associated
 * control. The length is parsed from the behavior's string Value, and the control being detached
 * is reset to the default limit. Nothing changes when Value is null or empty. Any other control
 * type throws NotSupportedException.
 */
namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.Text
{
	using Vellalor.digiTICKET.Utilities.Behaviors;
	using Vellalor.digiTICKET.Utilities.Parsing;

	using System;
	using System.Diagnostics.Contracts;
	using System.Globalization;
	using System.ServiceModel;
	using System.Windows.Forms;

	public class MaxLength<TControl> : SingleValuedBehavior<TControl> where TControl : Control, IExtensibleObject<TControl>
	{
		#region Constants

		/// <summary>
		/// This is the limit restored on a detached control; it matches the Windows Forms TextBox
		/// default.
		/// </summary>
		private const int DEFAULT_MAX_LENGTH = 32767;

		#endregion

		#region Methods

		protected override void OnAssociatedObjectChanged(TControl oldValue, TControl newValue)
		{
			if (!string.IsNullOrEmpty(Value))
			{
				if (oldValue != null)
				{
					var oldAsTextBox = oldValue as TextBox;
					if (oldAsTextBox != null)
					{
						oldAsTextBox.MaxLength = DEFAULT_MAX_LENGTH;
					}
					else
					{
						var oldAsMaskedTextBox = oldValue as MaskedTextBox;
						if (oldAsMaskedTextBox != null)
							oldAsMaskedTextBox.MaxLength = DEFAULT_MAX_LENGTH;
						else
							throw new NotSupportedException();
					}
				}

				if (newValue != null)
				{
					int maxLength;
					// Parsing happens only when a new control attaches, so an unparsable Value
					// throws there and never while detaching. For example, Value "abc" throws
					// InvalidOperationException.
					if (!Parse.TryParse(Value, out maxLength))
						throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to parse max length '{0}'", Value));

					var newAsTextBox = newValue as TextBox;
					if (newAsTextBox != null)
					{
						newAsTextBox.MaxLength = maxLength;
					}
					else
					{
						var newAsMaskedTextBox = newValue as MaskedTextBox;
						if (newAsMaskedTextBox != null)
							newAsMaskedTextBox.MaxLength = maxLength;
						else
							throw new NotSupportedException();
					}
				}
			}

			// The base class is told of the change only after both limits are set.
			base.OnAssociatedObjectChanged(oldValue, newValue);
		}

		#endregion
	}
}
