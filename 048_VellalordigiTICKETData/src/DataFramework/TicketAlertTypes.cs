namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Flags enumeration used to define characteristics of a ticket that are conditions for displaying an alert.</summary>
    [Flags]
    public enum TicketAlertTypes {
        /// <summary>
        /// Each condition uses its own bit, so a ticket can raise several alerts at once.
        /// </summary>
        None = 0x00000000,
        IsWarning = 0x00000001,
        NeedsToBeSynced = 0x00000002,
        SyncedBeforeIncidentDate = 0x00000004,
        /// <summary>
        /// Shares nothing with SyncedBeforeIncidentDate; each is tested alone.
        /// </summary>
        SyncedDaysAfterIncidentDate = 0x00000008,
        IsDuplicate = 0x00000010
    }
    
}
