namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	/// <summary>
	/// Indicates the type of data contained by an input element.
	/// </summary>
	public enum DataType
	{
		/// <summary>
		/// Specifies that the data contains alphabetical letters, numbers, or symbols.
		/// </summary>
		Alphanumeric,
		/// <summary>
		/// Specifies that the data contains alphabetical letters or symbols.
		/// </summary>
		Alpha,
		/// <summary>
		/// Specifies that the data contains numbers.
		/// </summary>
		Numeric,
		/// <summary>
		/// Specifies that the data contains a date.
		/// </summary>
		Date,
		/// <summary>
		/// Specifies that the data contains a boolean.
		/// </summary>
		Bool,
		/// <summary>
		/// Specifies that the data contains an interface type which implements <see cref="IParameter"/>.
		/// </summary>
		Parameter
	}
}
