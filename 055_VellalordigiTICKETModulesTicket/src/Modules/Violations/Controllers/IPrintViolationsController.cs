/*
 * Defines a violations controller bound to a ViolationsView that lists a module's violations and
 * tracks one selected violation. Unlike IViolationsController, it has no add, remove, validation
 * or ordinance members.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Views;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers
{
    public interface IPrintViolationsController : IVisualController<ViolationsView>
    {
        Violation SelectedViolation { get; set; }
        IReadOnlyList<Violation> Violations { get; }
        ITicketModule Module { get; }
    }
}
