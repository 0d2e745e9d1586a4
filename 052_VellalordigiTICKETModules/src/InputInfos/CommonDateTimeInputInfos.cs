/*
 * Joins an hour input, a minute input and a calendar-day input into one nullable DateTime, and
 * splits a DateTime back into those three parts. The constructor builds the three inputs and adds
 * them to the base collection, so collection-wide flags, enumeration and reflection-based copying
 * all reach them. Reading Value rebuilds the date from the three parts each time.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Extensions;

namespace Vellalor.digiTICKET.Modules.InputInfos
{
    public class CommonDateTimeInputInfos : InputInfoCollection, IEquatable<CommonDateTimeInputInfos>
    {
        public IInputInfo<int?> Hour { get; set; }
        public IInputInfo<int?> Minute { get; set; }
        public IInputInfo<DateTime?> Day { get; set; }

        public DateTime? Value
        {
            get { return GetValue(Hour.Value, Minute.Value, Day.Value); }
            // Assigning null leaves Hour, Minute and Day unchanged rather than clearing them.
            set { if (value.HasValue) { SetValue(value.Value); } }
        }

        public CommonDateTimeInputInfos(IModuleInternal module, string hourName, string minuteName, string calendarName)
            :
            base(module)
        {
            Hour = new InputInfo<int?>(hourName, module);
            Minute = new InputInfo<int?>(minuteName, module);
            Day = new InputInfo<DateTime?>(calendarName, module);

            this.AddRange(new IInputInfo[] { Hour, Minute, Day });
        }

        public bool Equals(CommonDateTimeInputInfos other)
        {
            if (other == null) { return false; }
            DateTime? thisValue = Value;
            DateTime? otherValue = other.Value;
            // Two incomplete or invalid values compare equal, because both yield null.
            return thisValue.HasValue == otherValue.HasValue && (!thisValue.HasValue || thisValue.Value == otherValue.Value);
        }

        protected virtual DateTime? GetValue(int? hour, int? minute, DateTime? day)
        {
            DateTime? value = null;
            if (hour.HasValue && minute.HasValue && day.HasValue)
            {
                // Out-of-range parts such as hour 24 or minute 60 give null here instead of
                // reaching the DateTime constructor. Seconds are fixed at 0, and any time of day
                // stored in Day is dropped.
                if (hour.Value.IsBetween(0, 23) && minute.Value.IsBetween(0, 59))
                {
                    value = new DateTime(day.Value.Year, day.Value.Month, day.Value.Day, hour.Value, minute.Value, 0);
                }
            }
            return value;
        }
        protected virtual void SetValue(DateTime value)
        {
            Hour.Value = value.Hour;
            Minute.Value = value.Minute;
            // Date strips the time, so Day holds midnight of that day.
            Day.Value = value.Date;
        }
    }
}
