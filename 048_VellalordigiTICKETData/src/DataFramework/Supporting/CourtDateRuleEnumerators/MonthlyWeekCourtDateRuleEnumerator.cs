/*
 * Produces court dates that fall inside one week-of-month window, which is a seven-day block of a
 * month set by the rule's week of month. The base enumerator gets a one-day step and the rule's
 * days-of-week bits ANDed with its work-day bits. Once a candidate reaches the window's end, the
 * enumerator jumps ahead by the rule's month count. The window for the most recent year and month
 * is cached, because GetNext and IsValid both ask for it.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators
{
	internal class MonthlyWeekCourtDateRuleEnumerator : IncrementingCourtDateRuleEnumerator
	{
		private MonthlyWeekCourtDateRuleEnumerator.WeekOfMonthRange _CurrentWeekOfMonthRange;

		private int _Months;

		private WeekOfMonth _WeekOfMonth;

		public MonthlyWeekCourtDateRuleEnumerator([NotNull] ICourtDateRule rule) : base(rule, TimeSpan.FromDays(1.0), rule.GetDaysOfWeekBitArray().And(rule.GetWorkDaysBitArray()))
		{
			this._Months = rule.GetMonth();
			this._WeekOfMonth = rule.GetWeekOfMonth();
		}

		protected override DateTime GetNext(DateTime previous)
		{
			DateTime start;
			Vellalor.digiTICKET.Utilities.Collections.RangeBase<DateTime> weekOfMonthRange = this.GetWeekOfMonthRange(previous);
			// Example with Second and a month count of 1: previous 14 March is the end of the 8–14
			// window, so the next value is 8 April, the start of April's window.
			if (previous >= weekOfMonthRange.End)
			{
				DateTime dateTime = previous.AddMonths(this._Months);
				weekOfMonthRange = this.GetWeekOfMonthRange(dateTime);
				start = weekOfMonthRange.Start;
			}
			else
			{
				start = base.GetNext(previous);
			}
			return start;
		}

		private Vellalor.digiTICKET.Utilities.Collections.RangeBase<DateTime> GetWeekOfMonthRange(int year, int month)
		{
			// Only one entry is cached, so alternating between months recomputes the window each
			// time.
			if (this._CurrentWeekOfMonthRange == null || this._CurrentWeekOfMonthRange.Year != year || this._CurrentWeekOfMonthRange.Month != month)
			{
				this._CurrentWeekOfMonthRange = new MonthlyWeekCourtDateRuleEnumerator.WeekOfMonthRange(year, month, MonthlyWeekCourtDateRuleEnumerator.GetWeekOfMonthRange(year, month, this._WeekOfMonth));
			}
			return this._CurrentWeekOfMonthRange.Range;
		}

		private Vellalor.digiTICKET.Utilities.Collections.RangeBase<DateTime> GetWeekOfMonthRange(DateTime value)
		{
			return this.GetWeekOfMonthRange(value.Year, value.Month);
		}

		protected override bool IsValid(DateTime date)
		{
			// A date is checked against the window of its own month, so base acceptance alone is
			// not enough.
			return base.IsValid(date) && this.GetWeekOfMonthRange(date).Contains(date);
		}

		private static Vellalor.digiTICKET.Utilities.Collections.RangeBase<DateTime> GetWeekOfMonthRange(int year, int month, WeekOfMonth weekOfMonth)
		{
			DateTime end;
			DateTime start;
			switch(weekOfMonth)
			{
			case WeekOfMonth.First:
			case WeekOfMonth.Second:
			case WeekOfMonth.Third:
			case WeekOfMonth.Fourth:
			{
				// Week n starts on day 1 + (n−1)·7: Third gives days 15 to 21.
				start = new DateTime(year, month, 1).AddDays((double)(((int)weekOfMonth - 1) * 7));
				end = start.AddDays(6.0);
				if (end.Month != month)
				{
					end = new DateTime(year, month, DateTime.DaysInMonth(year, month));
				}
				break;
			}
			// Last means the last seven days of the month: days 25 to 31 in a 31-day month, and
			// days 22 to 28 in a 28-day February, the same as Fourth.
			case WeekOfMonth.Last:
			{
				end = new DateTime(year, month, DateTime.DaysInMonth(year, month));
				start = end.AddDays(-6.0);
				break;
			}
			default:
			{
				// Any value other than First to Fourth or Last is rejected.
				throw new ArgumentOutOfRangeException("weekOfMonth");
			}
			}
			return new Vellalor.digiTICKET.Utilities.Collections.RangeBase<DateTime>(start, end);
		}

		/// <summary>
		/// Pairs a computed window with the year and month it belongs to, so the cache can be
		/// checked.
		/// </summary>
		private class WeekOfMonthRange
		{
			public int Month
			{get; private set;}

			public RangeBase<DateTime> Range
			{get; private set;}

			public int Year
			{get; private set;}

			public WeekOfMonthRange(int year, int month, [NotNull] RangeBase<DateTime> range)
			{
				if (range == null)
				{
					throw new ArgumentNullException("range");
				}
				this.Year = year;
				this.Month = month;
				this.Range = range;
			}
		}
	}
}
