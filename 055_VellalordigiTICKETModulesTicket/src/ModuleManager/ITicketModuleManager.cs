/*
 * Declares the ticket module manager contract on top of IModuleManager: a read-only previous
 * incident, assigning and unassigning citation numbers for an incident, and an integer ticket-type
 * parameter id looked up per ticket.
 */
#region Using Directives

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers;

#endregion // Using Directives

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager
{
    public interface ITicketModuleManager : IModuleManager
    {
        #region Properties

        Incident PreviousIncident { get; }

        #endregion // Properties

        void CitationNumbersAssign(Incident incident);

        void CitationNumbersUnassign(Incident incident);

        int GetTicketTypeParameterId(Data.DataFramework.Ticket ticket);
    }
}
