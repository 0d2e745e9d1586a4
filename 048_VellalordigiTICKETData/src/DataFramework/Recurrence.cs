namespace Vellalor.digiTICKET.Data.DataFramework {
    using System.ComponentModel;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines patterns used in the recurrence of an event.</summary>
    public enum Recurrence {
        /// <summary>
        /// Hidden default; Daily, Weekly and Monthly pair with their Pattern enums.
        /// </summary>
        [Browsable(false)]None,
        Daily,
        Weekly,
        Monthly
    }
    
}
