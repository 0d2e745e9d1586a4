/*
 * Splits one incident number across several input elements and joins it back, with each converter
 * instance handling one placeholder (PartIndex) of a format string. GetCombineValue fills the
 * format from all part values after zero-padding this part. GetCurrentPartValue splits a full
 * number and returns this part. The pad length comes from the context's MaxDataLength, and only
 * when padding is enabled and the context is visible.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Text;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters
{
	public class TwoPartIncidentNumberConverter : ManyStringsToOneConverter
	{
		/// <summary>
		/// Placeholder count of the format, computed once in the constructor; GetCombineValue
		/// resizes the part values to this length.
		/// </summary>
		private int _FormatArgumentCount;

		protected bool Pad { get; private set; }

		/// <summary>
		/// Null unless Pad is set, the context exists, is visible and has a MaxDataLength. A null
		/// length disables both padding and length-based splitting.
		/// </summary>
		protected int? PadLength
		{
			get
			{
				int? padLength = null;
				if (this.Pad == true)
				{
					var context = base.Context;
					if (context != null)
					{
						if (context.IsVisible == true && context.MaxDataLength.HasValue)
						{
							padLength = context.MaxDataLength.Value;
						}
					}
				}
				return padLength;
			}
		}

		/// <summary>
		/// Casts the integer index to IndexPart.
		/// </summary>
		public TwoPartIncidentNumberConverter([NotNull] IInputElement context, int partIndex, [NotNull] string format, bool pad)
			: this(
				context,
				(IndexPart)partIndex,
				format,
				pad
			) { }

		public TwoPartIncidentNumberConverter([NotNull] IInputElement context, IndexPart part, [NotNull] string format, bool pad)
			: base(context, format, part)
		{
			// These checks run after the base constructor has already received the format.
			if (format == null)
			{
				throw new ArgumentNullException(nameof(format));
			}
			if (format == string.Empty)
			{
				throw new ArgumentEmptyException("incidentNumberFormat");
			}

			this.Pad = pad;
			_FormatArgumentCount = StringFormatHelper.GetArgumentCount(format);
		}

		/// <summary>
		/// Left-pads with zeros, e.g. "42" with PadLength 6 becomes "000042"; null or empty values
		/// are returned unchanged.
		/// </summary>
		protected virtual string FormatIncidentNumberPart(string value)
		{
			return this.PadLength.HasValue && !string.IsNullOrEmpty(value)
				? (value ?? string.Empty).PadLeft(this.PadLength.Value, '0')
				: value;
		}

		protected sealed override string GetCombineValue(string[] values)
		{
			string[] argValues;
			// Extra values are dropped and missing ones become null; for example, two placeholders
			// and one value give [v0, null].
			if (_FormatArgumentCount == values.Length)
			{
				// If the values array is the same size as the _FormatArgumentCount, then use it.
				argValues = values;
			}
			else
			{
				// If the values array is not the same size as the _FormatArgumentCount, then normalize it.
				argValues = new string[this._FormatArgumentCount];
				for (int i = 0; i < argValues.Length; i++)
				{
					argValues[i] = i < values.Length ? values[i] : null;
				}
			}

			int currentPartIndex = this.PartIndex;
			string currentPartValue = currentPartIndex < argValues.Length ? argValues[currentPartIndex] : null;
			argValues[currentPartIndex] = FormatIncidentNumberPart(currentPartValue);

			// Any part made only of zeros, e.g. "0" or "000000", makes the whole combined number
			// null.
			if (argValues.Any(x => !string.IsNullOrEmpty(x) && x.Distinct().Count() == 1 && x.Contains("0")))
			{
				return null;
			}
			else
			{
				return string.Format(
					this.Format,
					argValues.GetCast<object>().ToArray()
				);
			}
		}

		/// <summary>
		/// Returns an all-zero part as empty, mirroring the null result of GetCombineValue. When
		/// the number has too few parts, it resets the element to its default and returns that
		/// value, or null if no default exists.
		/// </summary>
		protected sealed override string GetCurrentPartValue(string value)
		{
			int currentPartIndex = this.PartIndex;

			string[] parts = UnformatIncidentNumberParts(currentPartIndex, this.PadLength, value, this.Format);
			if (parts.Length > currentPartIndex)
			{
				if (parts[currentPartIndex].Distinct().Count() == 1 && parts[currentPartIndex].Contains("0"))
				{
					return string.Empty;
				}
				else
				{
					return parts[currentPartIndex];
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(base.Context.DefaultValue))
				{
					this.Context.ResetValue();
					return base.Context.Value;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Splits an incident number into parts. The split from TryUnformat is kept only when it
		/// succeeds and both the number and the format contain "-". Otherwise the split is by pad
		/// length. Null or empty input gives an empty array.
		/// </summary>
		protected virtual string[] UnformatIncidentNumberParts(int partIndex, int? padLength, string incidentNumber, string format)
		{
			string[] parts;
			if (!string.IsNullOrEmpty(incidentNumber))
			{
				bool input = incidentNumber.Contains("-");
				bool formatting = format.Contains("-");
				bool missing = StringFormatHelper.TryUnformat(incidentNumber, format, out parts) == false;

				if ((missing == false && input == true && formatting == true) == false)
				{
					// Without a pad length, or when the number is shorter than it, the whole
					// number becomes one part.
					if (padLength.HasValue == false || incidentNumber.Length < padLength.Value)
					{
						parts = new string[] { incidentNumber };
					}
					else if (partIndex != 0)
					{
						parts = new string[]
						{
							incidentNumber.Substring(0, incidentNumber.Length - padLength.Value),
							incidentNumber.Substring(incidentNumber.Length - padLength.Value)
						};
					}
					else
					{
						parts = new string[]
						{
							incidentNumber.Substring(0, padLength.Value),
							incidentNumber.Substring(padLength.Value)
						};
					}
				}
			}
			else
			{
				parts = new string[0];
			}
			return parts;
		}
	}
}
