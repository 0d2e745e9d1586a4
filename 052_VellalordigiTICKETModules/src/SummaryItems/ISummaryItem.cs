/*
 * Read-only view of one summary row: citation, defendant, dates, ordinance, warning and grant
 * flags, plus the owning module manager and its states.
 */
using System;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.Modules;

namespace Vellalor.digiTICKET.Modules.SummaryItems
{
    public interface ISummaryItem
    {
        object PrimaryKeyValue { get; }
        string CitationNumber { get; }
        /// <summary>
        /// RawCitationNumber is nullable while CitationNumberInt is not, so only the raw one can
        /// signal absence through null.
        /// </summary>
        int? RawCitationNumber { get; }
        int CitationNumberInt { get; }
        string Comments { get; }
        string DefendantName { get; }
        object Image { get; }
        DateTime IncidentDate { get; }
        DateTime CreateDate { get; }
        string IncidentNumber { get; }
        bool IsGrant { get; }
        bool IsWarning { get; }
        int ItemIndex { get; }
        IModuleManager ModuleManager { get; }
        ModuleStates ModuleStates { get; }
        string OrdinanceDesc { get; }
        string OrdinanceName { get; }
        int TicketTypeParameterId { get; }
    }
}
