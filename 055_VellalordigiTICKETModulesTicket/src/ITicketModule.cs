namespace Vellalor.digiTICKET.Modules.Ticket {
    using System;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
    using Vellalor.digiTICKET.Modules.Ticket.InputInfos;
    using Vellalor.digiTICKET.Modules.DataTemplates;


    /// <summary>
    /// Contract of the ticket module; implementers must also release resources on Dispose.
    /// </summary>
    public interface ITicketModule : IModule, IDisposable {

        IEnumerable<Ordinance> OrdinanceList { get; }

        bool IsEnabled { get; set; }

        /// <summary>
        /// Whether a new ticket may be started now, separate from IsEnabled.
        /// </summary>
        bool CanCreateNew { get; }

        /// <summary>
        /// Gets the court of the associated ordinance
        /// </summary>
        /// <value>The court.</value>
        Court GetCourt(ViolationDataSnapshot value);

        /// <summary>
        /// Gets if this jurisdiction only has a single court
        /// </summary>
        bool IsDistrict { get; }

        /// <summary>
        /// Gets if the Ordinance is only and ordinance from a district court
        /// </summary>
        /// <param name="value">Ordinace to be checked</param>
        /// <returns>True if the ordinace only applies to district courts</returns>
        bool IsOrdinanceDistrict(Ordinance value);

        TicketConfigSettings ConfigSettings { get; }

        IncidentInputInfos IncidentInputs { get; }

        /// <summary>
        /// Runs a named custom function; the method name and parameters are not checked at compile
        /// time.
        /// </summary>
        object CallCustomFunction(string method, params object[] parameters);

        void LoadViolationDataSnapshot(ViolationDataSnapshot violationDataSnapshot);

        /// <summary>
        /// Returns whether a violation was added.
        /// </summary>
        bool AddViolation();

        void DeleteViolation();

        /// <summary>
        /// Builds the data template used for ticket lookup.
        /// </summary>
        ExternalDataTemplate CreateTicketLookupDataTemplate();
    }
}
