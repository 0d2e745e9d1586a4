/*
 * Shows dates as text on an input element and reads them back. For the Date part, the text gets a
 * label such as "3RD TUESDAY (LAST)" that tells which occurrence of that weekday the date is in
 * its month. Parsing matches only the first space-separated token against the format.
 */
using System;
using System.Globalization;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.TypeConverters
{
    public class DateTimeDayOfMonthPartsConverter : DateTimePartsConverter
    {
        public DateTimeDayOfMonthPartsConverter([NotNull] IInputElement context, DateTimePart part)
            : base(context, part)
        {
        }

        protected override string FormatDate(DateTime value)
        {           
            string result;

            // Only the Date part gets the occurrence label, which TryParseDate strips again. Other
            // parts keep the base text.
            if (Part == DateTimePart.Date)
            {
                // Counts seven-day blocks from the first of the month: day 15 gives 14 / 7 + 1 =
                // 3, and day 7 gives 1.
                var weekOfMonth = (value.Day - 1) / 7 + 1;
                // True when a date seven days later would fall past the month end. In a 31-day
                // month day 25 qualifies (24 < 25), but day 24 does not.
                var isCandidateForMaximum = DateTime.DaysInMonth(value.Year, value.Month) - 7 < value.Day;

                // ToUpper also changes the date text produced by Format and the weekday name.
                result = string.Format("{0} - {1}{2} {3:dddd}{4}", 
                    value.ToString(Format),
                    weekOfMonth,
                    weekOfMonth.ToOrdinalSuffix(),
                    value, 
                    isCandidateForMaximum ? " (LAST)" : "").ToUpper();
            }
            else
            {
                result = base.FormatDate(value);
            }

            return result;
        }

        protected override bool TryParseDate(string value, string format, out DateTime result)
        {
            // no empty strings are accepted
            if (!string.IsNullOrEmpty(value))
            {
                // Anything after the first space, including the whole label, is dropped before
                // matching.
                var datePart = value.Split(' ')[0];

                if (!string.IsNullOrEmpty(datePart))
                {
                    DateTime day;

                    if (Parse.TryParseExact(datePart.Trim(), format, null, DateTimeStyles.None, out day))
                    {
                        result = day;
                        return true;
                    }
                }
            }

            // fail
            result = default(DateTime);
            return false;
        }

        /// <summary>
        /// Returns false with 0 unless the year is 0 to 9999, the month 1 to 12 and the week 1 to
        /// 5. Otherwise the result comes from the week number and the weekday of day 7 minus
        /// dayOfWeek.
        /// </summary>
        private static bool TryParseDay(int year, int month, int weekNumber, DayOfWeek dayOfWeek, out int result)
        {
            // check boundaries
            if (year >= 0 && year < 10000 && month >= 1 && month <= 12 && weekNumber >= 1 && weekNumber <= 5)          
            {
                var date = new DateTime(year, month, 7 - (int)dayOfWeek);
                result = weekNumber * 7 + 1 - (int)date.DayOfWeek;
                return true;
            }

            // fail
            result = 0;
            return false;
        }
    }
}
