namespace Vellalor.digiTICKET.Data.DataFramework {
    using System.ComponentModel;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines patterns (daily) used in the recurrence of an event.</summary>
    public enum PatternDaily {
        /// <summary>
        /// Browsable(false) keeps None out of pickers while it stays the default value 0.
        /// </summary>
        [Browsable(false)]None,
        Every,
        /// <summary>
        /// Description supplies the shown label; the member name stays the stored identifier.
        /// </summary>
        [Description("Week Days")]Weekdays
    }
    
}
