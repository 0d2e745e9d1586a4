/*
 * Builds a nullable DateTime input out of two integer inputs, one for the month and one for the
 * year. A date is produced only when the month is between 1 and 12 and the year is between 1 and
 * 9999. Each subclass chooses the day through GetDay. AllInputs adds the two part inputs to the
 * base set, and CopyTo copies each part on its own, clearing any invalid part on the target.
 */
namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Vellalor.digiTICKET.Utilities.Collections;

	public abstract class MonthYearInputCollection : NullableInputInfo<DateTime>, ICopyTo<MonthYearInputCollection>, IEquatable<MonthYearInputCollection>
	{
		[NotNull]
		public INullableInputInfo<Int32> Month { get; private set; }

		[NotNull]
		public INullableInputInfo<Int32> Year { get; private set; }

		protected override IEnumerable<IInputInfo> AllInputs
		{
			get
			{
				return base.AllInputs.Concat(Month, Year);
			}
		}

		/// <summary>
		/// Creates a plain NullableInputInfo for each of the named month and year fields.
		/// </summary>
		protected MonthYearInputCollection(IInputElementsController controller, String container, String monthName, String yearName)
			: this(controller, container, new NullableInputInfo<Int32>(controller, monthName), new NullableInputInfo<Int32>(controller, yearName))
		{
		}

		protected MonthYearInputCollection(IInputElementsController controller, String container, [NotNull]INullableInputInfo<Int32> month, [NotNull]INullableInputInfo<Int32> year)
			: base(controller, container)
		{
			if (month == null) throw new ArgumentNullException("month");
			if (year == null) throw new ArgumentNullException("year");

			Month = month;
			Year = year;
		}

		public void CopyTo(MonthYearInputCollection target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			Int32 monthValue;
			// The checks short-circuit in order. If the read fails or the target rejects the
			// value, the target's month is cleared. A month such as 13 is first written to the
			// target and then cleared by the range check.
			if (!Month.TryGetValue(null, out monthValue) || !target.Month.TrySetValue(null, monthValue) || !Range.IsBetween(monthValue, 1, 12))
			{
				target.Month.ClearValue();
			}

			Int32 yearValue;
			if (!Year.TryGetValue(null, out yearValue) || !target.Year.TrySetValue(null, yearValue) || !Range.IsBetween(yearValue, 1, 9999))
			{
				target.Year.ClearValue();
			}
		}

		public Boolean Equals(MonthYearInputCollection other)
		{
			// Equality looks only at the composed Value, not at the separate month and year
			// inputs.
			return other != null && Value == other.Value;
		}

		/// <summary>
		/// The returned day must be valid for that month and year, or the DateTime constructor
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		protected abstract Int32 GetDay(Int32 month, Int32 year);

		public override Boolean TryGetValue(ITypeDescriptorContext context, out Object result)
		{
			result = null;
			Int32 month;
			Int32 year;
			if (Month.TryGetValue(context, out month) && Range.IsBetween(month, 1, 12)
				&& Year.TryGetValue(context, out year) && Range.IsBetween(year, 1, 9999))
			{
				// For example, month 2 and year 10 give new DateTime(10, 2, GetDay(2, 10)).
				result = new DateTime(year, month, GetDay(month, year));
			}
			return result != null;
		}

		public override Boolean TrySetValue(ITypeDescriptorContext context, Object value)
		{
			Boolean result;
			if (value == null)
			{
				// Both parts are cleared even if the first clear fails, because Year's call comes
				// before the ||. The result is true if either part was cleared.
				result = Month.TryClearValue();
				result = Year.TryClearValue() || result;
			}
			else if (value is DateTime)
			{
				var dateTime = (DateTime)value;
				// If setting the month fails, the year is not set. If the month succeeds but the
				// year fails, the new month stays with the old year.
				result = Month.TrySetValue(context, dateTime.Month)
					 && Year.TrySetValue(context, dateTime.Year);
			}
			else
			{
				// Values that are neither null nor DateTime are rejected without changing either
				// part.
				result = false;
			}
			return result;
		}
	}
}
