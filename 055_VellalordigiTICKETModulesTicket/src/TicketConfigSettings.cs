/*
 * Reads ticket limits, grid column layouts, alert colors and durations from the shared and
 * customer configuration once, when constructed. Each value is wrapped in an overridable holder,
 * so later code can override it without changing the configuration it came from.
 */
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.ConfigurationSettings;

namespace Vellalor.digiTICKET.Modules.Ticket {
    using System;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Collections;


    public class TicketConfigSettings : ConfigSettings {

        /// <summary>
        /// Unlike the other fields this one is not readonly, so the holder itself can be replaced
        /// after construction.
        /// </summary>
        public ConfigSettings.OverridableValue<string[]> AdditionalSettings;

        public readonly ConfigSettings.OverridableValue<int> MaxTicketsPerIncident;
        public readonly ConfigSettings.OverridableValue<int> LowTicketsRemainingThreshold;
        public readonly ConfigSettings.OverridableValue<IEnumerable<ColumnInfoSettings>> PreviousTicketsColumnSettings;
        public readonly ConfigSettings.OverridableValue<IEnumerable<ColumnInfoSettings>> TicketLookupColumnSettings;
        public readonly ConfigSettings.OverridableValue<Color> TicketWarningColor;
        public readonly ConfigSettings.OverridableValue<Color> TicketOldColor;
        public readonly ConfigSettings.OverridableValue<TimeSpan> TicketOldAfterDuration;
        public readonly ConfigSettings.OverridableValue<int> MinBackupSpaceRequired;

        #region Constructors -------------------------------------------------------------------

        public TicketConfigSettings()
        {
            // A null or empty setting gives an empty array; otherwise it is split on commas with
            // no trimming, so "a, b" yields "a" and " b".
            AdditionalSettings = new ConfigSettings.OverridableValue<string[]>(String.IsNullOrEmpty(SharedSettings.Ticket.Settings.AdditionalSettings) ? new string[] { } : SharedSettings.Ticket.Settings.AdditionalSettings.Split(','));
            MaxTicketsPerIncident = new ConfigSettings.OverridableValue<int>(Configuration.Customer.Ticket.BusinessRules.Incident.MaxTicketsPerIncident);
            LowTicketsRemainingThreshold = new ConfigSettings.OverridableValue<int>(Configuration.ClientShared.TicketBooks.LowTicketThreshold);
            // The LINQ query is deferred, so the visible-column filter and the sort by Sequence
            // are rerun against the configured dictionary each time the sequence is enumerated.
            PreviousTicketsColumnSettings = new ConfigSettings.OverridableValue<IEnumerable<ColumnInfoSettings>>(((DictionaryBase<string, ColumnInfoSettings>)Configuration.Laptop.Ticket.PreviousTickets.Columns).Values.Where(x => x.IsVisible).OrderBy(x => x.Sequence));
            TicketLookupColumnSettings = new ConfigSettings.OverridableValue<IEnumerable<ColumnInfoSettings>>(((DictionaryBase<string, ColumnInfoSettings>)Configuration.Laptop.Ticket.TicketLookup.Columns).Values.Where(x => x.IsVisible).OrderBy(x => x.Sequence));
            // The configured integer is taken as a packed ARGB value, so both alpha and color come
            // from that one number.
            TicketWarningColor = new ConfigSettings.OverridableValue<Color>(Color.FromArgb(Configuration.Laptop.Ticket.PreviousTickets.AlertColors.Warning));
            TicketOldColor = new ConfigSettings.OverridableValue<Color>(Color.FromArgb(Configuration.Laptop.Ticket.PreviousTickets.AlertColors.Old));
            // The hour count becomes a TimeSpan, so a setting of 24 gives one day.
            TicketOldAfterDuration = new ConfigSettings.OverridableValue<TimeSpan>(TimeSpan.FromHours(Configuration.Laptop.Ticket.PreviousTickets.TicketOldAfterHrs));
            MinBackupSpaceRequired = new ConfigSettings.OverridableValue<int>(Configuration.Laptop.Ticket.Backup.MinSpaceInKB);
        }

        #endregion
    }
}
