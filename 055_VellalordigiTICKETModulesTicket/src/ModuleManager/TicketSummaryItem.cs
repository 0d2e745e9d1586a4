/*
 * Presents one ticket of an incident, chosen by its position in the incident's ticket list, as a
 * summary entry. Incident values come from the incident, and ticket values from that ticket. When
 * the index is past the end of the list there is no ticket, and each ticket value falls back to
 * null, false or 0.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.SummaryItems;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager
{
    /// <summary>
    /// One ticket of a locally stored incident in the summary list; the incident's key is its
    /// primary key, so reading the item reads the whole incident.
    /// </summary>
    public sealed class TicketSummaryItem : ISummaryItem
    {
        private readonly Incident _Incident;
        private readonly Data.DataFramework.Ticket _Ticket;

        public TicketSummaryItem([NotNull] IModuleManager moduleManager, [NotNull] Incident incident, int itemIndex)
        {
            if (moduleManager == null) throw new ArgumentNullException("moduleManager");
            if (incident == null) throw new ArgumentNullException("incident");
            ModuleManager = moduleManager;
            _Incident = incident;
            ItemIndex = itemIndex;
            // Only an index below the ticket count selects a ticket; a larger index leaves the
            // item without one rather than throwing.
            _Ticket = itemIndex < incident.Tickets.Count ? incident.Tickets[itemIndex] : null;
        }

        /// <summary>
        /// Every item built from the same incident returns the same key, whichever ticket it shows.
        /// </summary>
        public object PrimaryKeyValue { get { return _Incident.IncidentKey; } }

        public string CitationNumber { get { return _Ticket != null ? _Ticket.CitationNumber : null; } }

        public int? RawCitationNumber { get { return _Ticket != null ? _Ticket.RawCitationNumber : null; } }

        /// <summary>
        /// With no ticket or no raw number this gives 0.
        /// </summary>
        public int CitationNumberInt { get { return RawCitationNumber.GetValueOrDefault(); } }

        public string Comments { get { return _Incident.Comments; } }

        public string DefendantName { get { return _Incident.Defendant != null ? _Incident.Defendant.FullName : null; } }

        public object Image { get { return null; } }

        /// <summary>
        /// A missing incident date falls back to the create date, which itself becomes
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime IncidentDate { get { return _Incident.IncidentDate.GetValueOrDefault(CreateDate); } }

        public DateTime CreateDate { get { return _Incident.CreateDate.GetValueOrDefault(); } }

        public string IncidentNumber { get { return _Incident.IncidentNumber; } }

        public bool IsGrant { get { return false; } }

        public bool IsWarning { get { return _Ticket != null && _Ticket.IsWarning.GetValueOrDefault(); } }

        public int ItemIndex { get; private set; }

        public IModuleManager ModuleManager { get; private set; }

        /// <summary>
        /// A null stored state casts to a ModuleStates value of 0.
        /// </summary>
        public ModuleStates ModuleStates { get { return (ModuleStates)_Incident.ModuleState.GetValueOrDefault(); } }

        public string OrdinanceDesc { get { return _Ticket != null && _Ticket.Ordinance != null ? _Ticket.Ordinance.Description : null; } }

        public string OrdinanceName { get { return _Ticket != null && _Ticket.Ordinance != null ? _Ticket.Ordinance.Name : null; } }

        public int TicketTypeParameterId { get { return _Ticket != null ? _Ticket.TicketTypeParameterId.GetValueOrDefault() : 0; } }

        public override string ToString()
        {
            // Empty and null parts are dropped, so citation "A1", no defendant and ordinance "B2"
            // give "A1 B2".
            return string.Join(" ", new[] { CitationNumber, DefendantName, OrdinanceName }.Where(x => !string.IsNullOrEmpty(x)));
        }
    }
}
