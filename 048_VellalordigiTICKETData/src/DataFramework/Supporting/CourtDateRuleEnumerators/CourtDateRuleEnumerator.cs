/*
 * Base for the enumerators that produce the actual sitting times of a court date rule. MoveNext
 * seeds from the rule's start date plus its time of day and asks the subclass's GetNext for each
 * later candidate. It skips any candidate whose weekday is not set in the work-day bit array and
 * stops at the end bound. The obsolete Create maps a rule's recurrence and pattern to a concrete
 * enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators
{
    /// <summary>
    /// Walks the sittings of a court date rule: from the start date at the rule's time of day,
    /// stepping with GetNext and keeping only valid days, until the end date. A step to
    /// DateTime.MaxValue ends the walk.
    /// </summary>
    abstract class CourtDateRuleEnumerator : IEnumerator<DateTime>
    {
        /// <summary>
        /// Indexed by DayOfWeek, so bit 0 is Sunday and bit 6 is Saturday; a set bit allows
        /// sittings on that day.
        /// </summary>
        private readonly BitArray _ValidWorkDays;
        /// <summary>
        /// False until the first MoveNext and again after Reset; it separates the seeding step from
        /// later steps.
        /// </summary>
        private bool _Started;

        protected CourtDateRuleEnumerator([NotNull] ICourtDateRule rule)
            : this(rule, rule.GetWorkDaysBitArray())
        {
        }

        protected CourtDateRuleEnumerator([NotNull] ICourtDateRule rule, [NotNull] BitArray validWorkDays)
        {
            if (rule == null) throw new ArgumentNullException("rule");
            if (validWorkDays == null) throw new ArgumentNullException("validWorkDays");

            Rule = rule;
            _ValidWorkDays = validWorkDays;
        }

        protected ICourtDateRule Rule { get; private set; }

        public DateTime Current { get; private set; }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// The enumerator for the rule's kind: a single date, every n days, week days, chosen
        /// days of the week, or days of a week of the month.
        /// </summary>
        [Obsolete("Use ICourtDateRule.CreateEnumerator()")]
        public static CourtDateRuleEnumerator Create([NotNull] ICourtDateRule rule)
        {
            if (rule == null) throw new ArgumentNullException("rule");

            if (!rule.IsRecurring)
                return new SingleCourtDateRuleEnumerator(rule);

            // A null recurrence is read as the enum's zero value.
            switch (rule.Recurrence.GetValueOrDefault())
            {
                case Recurrence.Daily:
                    // The same Pattern number is read as a PatternDaily here and as a
                    // PatternMonthly below. For a daily rule, any pattern other than Weekdays
                    // means every n days.
                    return (PatternDaily)rule.Pattern.GetValueOrDefault() == PatternDaily.Weekdays
                        ? (CourtDateRuleEnumerator)new DailyWeekDaysCourtDateRuleEnumerator(rule)
                        : new DailyEveryCourtDateRuleEnumerator(rule);
                case Recurrence.Weekly:
                    return new WeeklyCourtDateRuleEnumerator(rule);
                case Recurrence.Monthly:
                    if ((PatternMonthly)rule.Pattern.GetValueOrDefault() == PatternMonthly.The_X_of_Every_Y_Month)
                        return new MonthlyWeekCourtDateRuleEnumerator(rule);
                    // Other monthly patterns, and any other recurrence, reach the
                    // NotSupportedException below.
                    break;
            }

            throw new NotSupportedException(string.Format("Court date rule {0} has no supported recurrence", rule.CourtDateRuleId));
        }

        protected abstract DateTime GetNext(DateTime previous);

        protected virtual bool IsValid(DateTime date)
        {
            return _ValidWorkDays[(int)date.DayOfWeek];
        }

        public bool MoveNext()
        {
            // The end bound carries the rule's time of day, so a sitting on the end date itself is
            // still included. With no end date, only a step that reaches DateTime.MaxValue ends
            // the walk.
            var end = Rule.EndDate.HasValue ? Rule.EndDate.Value.Date.Add(Rule.TimeOfDay) : DateTime.MaxValue;
            DateTime next;
            // The first call seeds from the start date. Later calls step from Current, except that
            // once Current is DateTime.MaxValue every call returns false without calling GetNext.
            if (!_Started)
            {
                // A rule without a start date yields nothing.
                if (!Rule.StartDate.HasValue) return false;
                next = Rule.StartDate.Value.Date.Add(Rule.TimeOfDay);
                _Started = true;
            }
            else if (Current == DateTime.MaxValue)
                return false;
            else
                next = GetNext(Current);

            // Steps past disallowed weekdays. For example, with only Monday allowed and a one-day
            // GetNext, a Saturday start steps to Sunday and then to Monday.
            while (next < end && next != DateTime.MaxValue && !IsValid(next))
                next = GetNext(next);

            // Current is set even when the result is false, so after the final call it holds the
            // first candidate past the end.
            Current = next;
            return next != DateTime.MaxValue && next <= end;
        }

        public void Reset()
        {
            _Started = false;
            // Returns to the state before the first MoveNext, so the next call starts again from
            // the start date.
            Current = default(DateTime);
        }

        public void Dispose()
        {
        }
    }
}
