namespace Vellalor.digiTICKET.Data.DataFramework {
    using System.ComponentModel;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines patterns (monthly) used in the recurrence of an event.</summary>
    public enum PatternMonthly {
        /// <summary>
        /// None is the hidden default 0; the other two select day-of-month or week-of-month rules.
        /// </summary>
        [Browsable(false)]None,
        /// <summary>
        /// X and Y in the names are the day or week number and the month interval.
        /// </summary>
        [Description("Day of the Month")]Day_X_of_Every_Y_Month,
        [Description("Week of the Month")]The_X_of_Every_Y_Month
    }
    
}
