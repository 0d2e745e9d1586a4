using System;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    /// <summary>
    /// Each member takes its value from the matching DateTimeParts flag, so a part casts straight
    /// to its flag set; Date casts to 7 (Year 1 | Month 2 | Day 4).
    /// </summary>
    public enum DateTimePart
    {
        Year = DateTimeParts.Year,
        Month = DateTimeParts.Month,
        Day = DateTimeParts.Day,
        /// <summary>
        /// Composite of Year, Month and Day
        /// </summary>
        Date = DateTimeParts.Date,
        /// <summary>
        /// Equals Date | TimeShort, so its value is 7 | 24 = 31.
        /// </summary>
        DateTimeShort = DateTimeParts.DateTimeShort,

        Hour = DateTimeParts.Hour,
        Minute = DateTimeParts.Minute,
        Second = DateTimeParts.Second,
        /// <summary>
        /// Composite of Hour and Minute
        /// </summary>
        TimeShort = DateTimeParts.TimeShort,
    }

    /// <summary>
    /// Matches the DateTimePart values, except missing correlation for "all" since Date, Time, 
    /// and DateTime are double-reference composites.
    /// </summary>
    [Flags]
    public enum DateTimeParts
    {
        Year = 1 << 0,
        Month = 1 << 1,
        Day = 1 << 2,
        /// <summary>
        /// Composite of Year, Month and Day
        /// </summary>
        Date = Year | Month | Day,

        /// <summary>
        /// Time parts start at bit 3 so they never overlap the date bits 0 to 2.
        /// </summary>
        Hour = 1 << 3,
        Minute = 1 << 4,
        Second = 1 << 5,
        /// <summary>
        /// Composite of Hour and Minute
        /// </summary>
        TimeShort = Hour | Minute,
        /// <summary>
        /// Composite of Hour, Minute and Second
        /// </summary>
        Time = TimeShort | Second,

        /// <summary>
        /// Year, Month, Day, Hour and Minute without Second: 1+2+4+8+16 = 31.
        /// </summary>
        DateTimeShort = Date | TimeShort,
        /// <summary>
        /// Composite of all parts
        /// </summary>
        DateTime = Date | Time,
    }

    public enum FeetInchesPart
    {
        Feet,
        Inches,
    }
}
