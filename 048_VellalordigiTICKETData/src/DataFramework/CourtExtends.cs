using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// The court dates a court offers, from its court date rules.
    /// </summary>
    public static class CourtExtends
    {
        /// <summary>
        /// The days the court sits, ascending: the days of its working rules, less the days of
        /// its non-working rules (Docket 0), each day once and without its time.
        /// </summary>
        public static IEnumerable<DateTime> GetAvailableCourtDates([NotNull] this ICourt source)
        {
            if (source == null) throw new ArgumentNullException("source");

            var rules = source.CourtDateRules.ToArray();
            DateTime? last = null;
            using (IEnumerator<CourtDateAndRule> enumerator = new CourtDateAndRuleEnumerator(
                rules.Where(x => !x.IsNonWorkingDayRule), rules.Where(x => x.IsNonWorkingDayRule), Enumerator<CourtDocket>.Empty))
            {
                while (enumerator.MoveNext())
                {
                    DateTime day = enumerator.Current.Date.Date;
                    if (day != last)
                    {
                        last = day;
                        yield return day;
                    }
                }
            }
        }

        /// <summary>
        /// The first sitting (day and time of its rule) on or after the date plus the court's
        /// lead days; null when the rules give none.
        /// </summary>
        public static DateTime? GetNextAvailableCourtDate([NotNull] this ICourt source, DateTime date)
        {
            return GetNextAvailableCourtDate(source, date, true, true);
        }

        /// <summary>
        /// The first sitting on or after the date, the court's lead days (working days where the
        /// court counts a five-day week) added first when addLeadDays; with includeTime false, the
        /// day alone.
        /// </summary>
        public static DateTime? GetNextAvailableCourtDate([NotNull] this ICourt source, DateTime date, bool addLeadDays, bool includeTime)
        {
            if (source == null) throw new ArgumentNullException("source");

            DateTime first = date.Date;
            if (addLeadDays)
            {
                int leadDays = source.LeadDays ?? 0;
                first = source.IsLead5DayWeek ?? false ? first.AddWorkdays(leadDays) : first.AddDays(leadDays);
            }

            var rules = source.CourtDateRules.ToArray();
            using (IEnumerator<CourtDateAndRule> enumerator = new CourtDateAndRuleEnumerator(
                rules.Where(x => !x.IsNonWorkingDayRule), rules.Where(x => x.IsNonWorkingDayRule), Enumerator<CourtDocket>.Empty))
            {
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Date.Date >= first)
                        return includeTime ? enumerator.Current.Date : enumerator.Current.Date.Date;
                }
            }

            return null;
        }
    }
}
