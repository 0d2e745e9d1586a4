/*
 * Adds no behaviour of its own to ViolationsController. Its single constructor hands the module,
 * input element and comparer straight to the base.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Violations.Controllers
{
    /// <summary>
    /// The violations of a TorriRen incident.
    /// </summary>
    public class ViolationsControllerTorriRen : ViolationsController
    {
        /// <summary>
        /// The annotation allows a null comparer; how a null comparer orders the violations is left
        /// to the base constructor.
        /// </summary>
        public ViolationsControllerTorriRen([NotNull] ITicketModule module, [NotNull] IInputElement inputElement, [CanBeNull] IComparer<Violation> comparer)
            : base(module, inputElement, comparer)
        {
        }
    }
}
