/*
 * Combines three separate inputs into one nullable DateTime value: a day input that keeps only the
 * date part, an hour input and a minute input. TryGetValue builds a time on the day's date with
 * seconds fixed at zero, but only when every part is present and the hour and minute are in range.
 * TrySetValue splits a DateTime back into the three parts, or clears them all on null. CopyTo
 * transfers each part on its own, so one bad part clears only its own counterpart in the target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    public class DateTimeInputCollection : NullableInputInfo<DateTime>, ICopyTo<DateTimeInputCollection>, IEquatable<DateTimeInputCollection>
    {
        private INullableInputInfo<DateTime> _Day;
        private INullableInputInfo<int> _Hour;
        private INullableInputInfo<int> _Minute;
        /// <summary>
        /// Static factory for the day's converter, shared by every instance and created on the
        /// first call of the public constructor.
        /// </summary>
        private static Func<IInputElement, TypeConverter> _DayConverterFactory = null;

        protected override IEnumerable<IInputInfo> AllInputs { get { return base.AllInputs.Concat(this.Hour, this.Minute, this.Day); } }

        public INullableInputInfo<DateTime> Day { get { return _Day; } private set { _Day = value; } }

        public INullableInputInfo<int> Hour { get { return _Hour; } private set { _Hour = value; } }
        
        public INullableInputInfo<int> Minute { get { return _Minute; } private set { _Minute = value; } }

        public DateTimeInputCollection(IInputElementsController controller, string container, string hourName, string minuteName, string calendarName)
            : this(controller, container, new NullableInputInfo<int>(controller, hourName, SystemTypeConverter<Int32?>.Default), new NullableInputInfo<int>(controller, minuteName, SystemTypeConverter<Int32?>.Default), new NullableInputInfo<DateTime>(controller, calendarName, _DayConverterFactory ?? (_DayConverterFactory = element => new DateTimePartsConverter(element, DateTimePart.Date)))) {}

        protected DateTimeInputCollection(IInputElementsController controller, String container, INullableInputInfo<int> hour, INullableInputInfo<int> minute, INullableInputInfo<DateTime> day) : base(controller, container)
        {
            this.Hour = hour;
            this.Minute = minute;
            this.Day = day;
        }

        public void CopyTo(DateTimeInputCollection target)
        {
            if (target == null) { throw new ArgumentNullException("target"); }

            int hours;
            // Target hour is cleared when the source has none, the target refuses it, or it lies
            // outside 0 to 23. The range check runs after setting, so an hour of 25 is first
            // written and then cleared.
            if (!this.Hour.TryGetValue(null, out hours) || !target.Hour.TrySetValue(null, hours) || !hours.IsBetween(0, 23) ) { target.Hour.ClearValue(); }

            int minutes;
            if (!this.Minute.TryGetValue(null, out minutes) || !target.Minute.TrySetValue(null, minutes) || !minutes.IsBetween(0, 59)) { target.Minute.ClearValue(); }

            DateTime day;
            if (!this.Day.TryGetValue(null, out day) || !target.Day.TrySetValue(null, day)) { target.Day.ClearValue(); }
        }

        public new bool Equals(DateTimeInputCollection other)
        {
            // Compares only the combined Value, not the three part inputs one by one.
            return other != null && this.Value == other.Value;
        }

        public override bool TryGetValue(ITypeDescriptorContext context, out object result)
        {
            result = null;

            int hours;
            int minutes;
            DateTime day;
            // Evaluation stops at the first failing part. For example, hour 14 and minute 5 give
            // 14:05:00 on the day's date, while hour 24 fails before Minute and Day are read,
            // leaving result null.
            if (this.Hour.TryGetValue(context, out hours) && hours.IsBetween(0, 23) &&
                this.Minute.TryGetValue(context, out minutes) && minutes.IsBetween(0, 59) &&
                this.Day.TryGetValue(context, out day)) { result = new DateTime(day.Year, day.Month, day.Day, hours, minutes, 0); }

            return result != null;
        }

        public override bool TrySetValue(ITypeDescriptorContext context, object value)
        {
            bool result;

            if (value == null)
            {
                // Every part's TryClearValue is called before the previous result is or'ed in, so
                // all three are cleared even if one fails; the result is true if any of them
                // succeeded.
                result = this.Day.TryClearValue();
                result = this.Hour.TryClearValue() || result;
                result = this.Minute.TryClearValue() || result;
            }
            else if (value is DateTime)
            {
                DateTime dateTime = (DateTime)value;

                // Stops at the first part that refuses its value, so Day may already be changed
                // when Hour or Minute fails.
                result = this.Day.TrySetValue(context, dateTime.Date) && this.Hour.TrySetValue(context, dateTime.Hour) && this.Minute.TrySetValue(context, dateTime.Minute);
            }
            else
            {
                // Values of any other type are rejected and no part is changed.
                result = false;
            }

            return result;
        }
    }
}
