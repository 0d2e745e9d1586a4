using System.Drawing;


namespace Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues
{

/// <summary>
///     Defines a value in a specific <see cref="GraphicsUnit"/>.
/// </summary>
/// <typeparam name="TValue">The value type to store or convert.</typeparam>
/// <typeparam name="TDpi">The DPI type to measure in.</typeparam>
public abstract class GraphicsValue<TValue, TDpi>
{
	/// <summary>
	///     Gets or sets the current <see cref="Drawing.GraphicsUnit"/>.
	/// </summary>
	/// <value>
	///     The <see cref="GraphicsUnit"/> that defines the <see cref="GraphicsUnit"/> used to measure the <see cref="Value"/>.
	/// </value>
	public GraphicsUnit GraphicsUnit { get; set; }

	/// <summary>
	///     Gets the value in another <see cref="GraphicsUnit"/> and/or DPI resolution.
	/// </summary>
	/// <param name="unit">
	///     Specifies the <see cref="GraphicsUnit"/> to convert the value to.
	/// </param>
	/// <returns>
	///     The <see cref="Value"/> <c>converted</c> to the specified or default <see cref="Drawing.GraphicsUnit"/> and <see cref="Drawing.Graphics"/> and system DPI resolution.
	/// </returns>
	public TValue this[GraphicsUnit unit]
	{
		// The stored Value and GraphicsUnit stay unchanged. Only the returned copy is converted,
		// from the stored unit to the requested one at the stored Dpi.
		get { return Convert(Value, GraphicsUnit, unit, Dpi); }
		// The incoming value is converted back into the stored unit, so assigning through the
		// indexer never switches GraphicsUnit.
		set { Value = Convert(value, unit, GraphicsUnit, Dpi); }
	}

	/// <summary>
	///     The DPI resolution of the measurement value.
	/// </summary>
	/// <value>The DPI the graphics object uses.</value>
	public TDpi Dpi { get; private set; }

	/// <summary>
	///     Gets or sets the value.
	/// </summary>
	/// <value>The value.</value>
	public TValue Value { get; set; }

	/// <summary>
	///     <see cref="Convert"/> a value from one to another specified <see cref="GraphicsUnit"/>.
	/// </summary>
	/// <param name="value">The specified value.</param>
	/// <param name="fromUnit">The <see cref="Drawing.GraphicsUnit"/> to convert from.</param>
	/// <param name="toUnit">The <see cref="Drawing.GraphicsUnit"/> to convert to.</param>
	/// <param name="dpi">The DPI for to read the graphics value in.</param>
	/// <returns>
	///     The <paramref name="value"/> converted to <paramref name="toUnit"/>.
	/// </returns>
	protected abstract TValue Convert(TValue value, GraphicsUnit fromUnit, GraphicsUnit toUnit, TDpi dpi);

	/// <summary>
	/// Initializes a new instance of the <see cref="GraphicsValue{TValue, TDpi}"/> class.
	/// </summary>
	/// <param name="value">The value to store.</param>
	/// <param name="dpi">The DPI to read the graphics value in.</param>
	/// <param name="unit">The <see cref="GraphicsUnit"/> to store the value in.</param>
	protected GraphicsValue(TValue value, TDpi dpi, GraphicsUnit unit)
	{
		// GraphicsUnit has a public setter and no conversion step. Changing it later relabels
		// Value without rescaling it.
		Value = value;
		// Dpi can only be set here, so every indexer read and write for this instance uses this
		// one resolution.
		Dpi = dpi;
		GraphicsUnit = unit;
	}
}

/// <summary>
///     Defines a value in a specific <see cref="GraphicsUnit"/>.
/// </summary>
/// <typeparam name="TValue">The value and DPI type.</typeparam>
public abstract class GraphicsValue<TValue> : GraphicsValue<TValue, TValue>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GraphicsValue{TValue}"/> class.
	/// </summary>
	/// <param name="value">The value to store.</param>
	/// <param name="dpi">The DPI to read the graphics value in.</param>
	/// <param name="unit">The <see cref="GraphicsUnit"/> to store the value in.</param>
	protected GraphicsValue(TValue value, TValue dpi, GraphicsUnit unit)
		: base(value, dpi, unit)
	{

	}
}

/// <summary>
///     Defines a value in a specific <see cref="GraphicsUnit"/>.
/// </summary>
public class GraphicsValue : GraphicsValue<float>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GraphicsValue"/> class.
	/// </summary>
	/// <param name="value">The value to store.</param>
	/// <param name="dpi">The DPI to read the graphics value in.</param>
	/// <param name="unit">The <see cref="GraphicsUnit"/> to store the value in.</param>
	public GraphicsValue(float value, float dpi, GraphicsUnit unit)
		: base(value, dpi, unit)
	{
		
	}

	/// <summary>
	/// <see cref="Convert"/> a value from one to another specified <see cref="GraphicsUnit"/>.
	/// </summary>
	/// <param name="value">The specified value.</param>
	/// <param name="fromUnit">The <see cref="GraphicsUnit"/> to convert from.</param>
	/// <param name="toUnit">The <see cref="GraphicsUnit"/> to convert to.</param>
	/// <param name="dpi">The DPI for to read the graphics value in.</param>
	/// <returns>
	///     The <paramref name="value"/> converted to <paramref name="toUnit"/>.
	/// </returns>
	protected override float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit, float dpi)
	{
		// In this float form the resolution has the same type as the value, because
		// GraphicsValue<TValue> uses TValue for both.
		return GraphicsUnitConverter.Convert(value, fromUnit, toUnit, dpi);
	}
}
}
