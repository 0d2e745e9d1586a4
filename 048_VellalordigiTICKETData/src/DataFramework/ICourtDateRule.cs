/*
 * Read-only description of one court date rule, tied to its court through Court and CourtId. It
 * holds a date range, recurrence, pattern, day, week, month and time settings, and a flag marking
 * non-working-day rules. It also supports equality with other rules.
 */
using System;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.DataFramework {
	public interface ICourtDateRule : IDataFrameworkServerLookup, IDataFrameworkClientLookup, IEquatable<ICourtDateRule>, Utilities.IChildOf<ICourt> {
		ICourt Court {
			get;
		}

		Int32 CourtDateRuleId {
			get;
		}

		Int32 CourtId {
			get;
		}

		Nullable<Int32> Day {
			get;
		}

		Nullable<DaysOfWeek> DaysOfWeek {
			get;
		}

		Nullable<Int32> Docket {
			get;
		}

		Nullable<DateTime> EndDate {
			get;
		}

		Boolean Is5DayWeek {
			get;
		}

		Boolean IsNonWorkingDayRule {
			get;
		}

		Boolean IsRecurring {
			get;
		}

		Nullable<Int32> Month {
			get;
		}

		Nullable<Int32> Pattern {
			get;
		}

		Nullable<Vellalor.digiTICKET.Data.DataFramework.Recurrence> Recurrence {
			get;
		}

		Nullable<DateTime> StartDate {
			get;
		}

		Nullable<DateTime> Time {
			get;
		}

		TimeSpan TimeOfDay {
			get;
		}

		Nullable<Int32> Week {
			get;
		}

		Nullable<WeekOfMonth> WeekOfMonth {
			get;
		}
	}
}
