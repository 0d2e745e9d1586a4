/*
 * Declares the contract for a module that works on an Incident. It combines module, nested,
 * visual, header, toolbar, input-element, scan-processing and close-approval roles. It also
 * exposes the incident inputs, a module manager, the valid ordinances, the current violations, a
 * factory for violations controllers and a court lookup.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Controls.Mvc;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers
{
    public interface ITicketModule :
        IModule<Incident>,
        INestedController,
        IVisualController,
        IHeaderController,
        IToolBarController,
        IInputElementsController,
        IScanProcessor,
        ICloseApprover
    {
        IncidentInputCollection IncidentInputs { get; }
        ITicketModuleManager ModuleManager { get; }
        IEnumerable<IOrdinance> ValidOrdinances { get; }
        IReadOnlyList<Violation> Violations { get; }

        /// <summary>
        /// inputElement must not be null, while comparer may be null; when it is given, the
        /// comparer governs how violations are ordered.
        /// </summary>
        IViolationsController CreateViolationsController(
            [NotNull] IInputElement inputElement,
            [CanBeNull] IComparer<Violation> comparer);

        /// <summary>
        /// Follows the Try pattern: read result only when this returns true.
        /// </summary>
        bool TryGetCourt(Violation value, out ICourt result);
    }
}
