namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	/// <summary>
	/// Indicates the UI type of input element.
	/// </summary>
	public enum ControlType
	{
		/// <summary>
		/// Indicates a single-line input field.
		/// </summary>
		TextBox,
		/// <summary>
		/// Indicates a multi-line input field.
		/// </summary>
		MultiLineTextBox,
		/// <summary>
		/// Indicates a single-line input field where the text is masked.
		/// </summary>
		PasswordBox,
		/// <summary>
		/// Indicates a single-line input field where values are incrementally changed by a button.
		/// </summary>
		NumericSpinner,
		/// <summary>
		/// Indicates a single-line input field of acceptable/possible values.
		/// </summary>
		ComboBox,
		/// <summary>
		/// Indicates a single-line input field of acceptable/possible values.
		/// </summary>
		DropDownList,
		/// <summary>
		/// Indicates a boolean input field.
		/// </summary>
		CheckBox,
		/// <summary>
		/// Indicates a <see cref="DateTime"/> input field.
		/// </summary>
		DatePicker,
		/// <summary>
		/// Indicates a button.
		/// </summary>
		Button,
		/// <summary>
		/// Indicates a label.
		/// </summary>
		Label,
		/// <summary>
		/// Indicates a container.
		/// </summary>
		Container,
		/// <summary>
		/// Indicates a container that may contain a complex control.
		/// </summary>
		Complex
	}
}
