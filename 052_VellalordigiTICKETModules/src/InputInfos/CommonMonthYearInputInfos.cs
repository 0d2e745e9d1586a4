/*
 * Combines two nullable integer inputs, a month and a year, into one input collection and exposes
 * them together as a single nullable date pinned to either the first or the last day of that
 * month. The constructor creates both inputs and adds them to the base collection. Reading Value
 * goes through GetValue and writing goes through SetValue, and both can be overridden.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Modules.InputInfos
{
    public class CommonMonthYearInputInfos
        : InputInfoCollection, IEquatable<CommonMonthYearInputInfos>
    {
        /// <summary>
        /// Chooses which day of the month GetValue puts into the date it builds.
        /// </summary>
        public enum DayOfMonthType
        {
            First,
            Last
        }

        private readonly DayOfMonthType _DayOfMonth;

        public IInputInfo<int?> Month { get; set; }

        public IInputInfo<int?> Year { get; set; }

        public DateTime? Value
        {
            get
            {
                return GetValue(Month.Value, Year.Value);
            }
            set
            {
                // Assigning null leaves Month and Year unchanged; only a real date is split into
                // them.
                if (value != null)
                {
                    SetValue((DateTime)value);
                }
            }
        }

        public CommonMonthYearInputInfos(IModuleInternal module, string monthName, string yearName, DayOfMonthType dayOfMonth)
            : base(module)
        {
            _DayOfMonth = dayOfMonth;
            Month = new InputInfo<int?>(monthName, module);
            Year = new InputInfo<int?>(yearName, module);
            this.AddRange<IInputInfo, IInputInfo>(new IInputInfo[]
            {
                Month,
                Year
            });
        }

        public bool Equals(CommonMonthYearInputInfos other)
        {
            // Compares the built dates, so two instances whose month or year is missing or out of
            // range both give null and count as equal.
            return other != null && Value == other.Value;
        }

        protected virtual DateTime? GetValue(int? month, int? year)
        {
            DateTime? value = null;

            // A missing month or year becomes 0, which fails the range check below, so the result
            // is null.
            int month2 = month ?? 0;
            int year2 = year ?? 0;
            // Checks month and year against the ranges DateTime accepts, so the constructor below
            // gets valid values.
            if (Range.IsBetween<int>(month2, 1, 12) && Range.IsBetween<int>(year2, 1, 9999))
            {
                int day;
                switch (_DayOfMonth)
                {
                    case DayOfMonthType.First:
                        day = 1;
                        break;
                    case DayOfMonthType.Last:
                        // Accounts for leap years: month 2 gives 29 in a leap year and 28
                        // otherwise.
                        day = DateTime.DaysInMonth(year2, month2);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                value = new DateTime(year2, month2, day);
            }

            return value;
        }

        protected virtual void SetValue(DateTime value)
        {
            // Only month and year are kept, and the day and time are dropped, so reading Value
            // back gives the first or last day again.
            Month.Value = value.Month;
            Year.Value = value.Year;
        }
    }
}
