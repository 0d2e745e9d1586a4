/*
 * A typed length with a text form. ToString writes each of the four known types in its own syntax
 * and any other type as "Type:n", TryParse reads these forms back, and equality compares type and
 * value.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	/// <summary>
	/// A length that is sized to content ("Auto"), fills the space ("*", or "n*" for a weighted share),
	/// is a share of it ("n%") or is fixed ("n"). Other types are written "Type:n".
	/// </summary>
	[TypeConverter(typeof(VariableLengthTypeConverter))]
	public class VariableLength
	{
		public const float MaxValue = float.MaxValue;

		public static readonly VariableLength Auto = new VariableLength(VariableLengthType.Auto, 0f);
		public static readonly VariableLength Stretch = new VariableLength(VariableLengthType.Stretch, 1f);

		public VariableLength(VariableLengthType type, float value)
		{
			// Only positive infinity exceeds float.MaxValue, so NaN and negative values pass.
			if (value > MaxValue)
				throw new ArgumentOutOfRangeException("value");
			Type = type;
			Value = value;
		}

		public VariableLengthType Type { get; private set; }

		public float Value { get; private set; }

		public override string ToString()
		{
			var value = Value.ToString(CultureInfo.InvariantCulture);
			switch (Type)
			{
				case VariableLengthType.Auto: return "Auto";
				// The default weight 1 is written as a bare "*"; weight 2.5 gives "2.5*".
				case VariableLengthType.Stretch: return Value == 1f ? "*" : value + "*";
				case VariableLengthType.Percent: return value + "%";
				case VariableLengthType.Absolute: return value;
				default: return Type + ":" + value;
			}
		}

		public static bool TryParse(string text, out VariableLength result)
		{
			result = null;
			if (string.IsNullOrEmpty(text))
				return false;
			text = text.Trim();
			float value;
			VariableLengthType type;
			// Checks run in this order: Auto (any case), a trailing "*", a trailing "%", a plain
			// number, then "Type:n" with the type name in any case. For example, "*" gives the
			// shared Stretch, "50%" gives Percent 50 and "12" gives Absolute 12.
			if (string.Equals(text, "Auto", StringComparison.OrdinalIgnoreCase))
				result = Auto;
			else if (text.EndsWith("*"))
				result = text.Length == 1 ? Stretch : TryParse(text.Substring(0, text.Length - 1), out value) ? new VariableLength(VariableLengthType.Stretch, value) : null;
			else if (text.EndsWith("%"))
				result = TryParse(text.Substring(0, text.Length - 1), out value) ? new VariableLength(VariableLengthType.Percent, value) : null;
			else if (TryParse(text, out value))
				result = new VariableLength(VariableLengthType.Absolute, value);
			else
			{
				var parts = text.Split(':');
				if (parts.Length == 2 && Enum.TryParse(parts[0], true, out type) && TryParse(parts[1], out value))
					result = new VariableLength(type, value);
			}
			// Text that fits no form, such as whitespace only, leaves result null and returns
			// false.
			return result != null;
		}

		private static bool TryParse(string text, out float value)
		{
			return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		public override bool Equals(object obj)
		{
			var other = obj as VariableLength;
			// float.Equals treats NaN as equal to NaN, so equality holds there too; a Stretch of 1
			// equals the parsed "*".
			return other != null && other.Type == Type && other.Value.Equals(Value);
		}

		public override int GetHashCode()
		{
			return ((int)Type * 397) ^ Value.GetHashCode();
		}
	}
}
