using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Violations.Controllers
{
    /// <summary>
    /// The ViolationsControllerDorveTra class is the pluggable module that handles the violations
    /// for an incident.
    /// </summary>
    public class ViolationsControllerDorveTra : ViolationsController
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViolationsControllerDorveTra"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="inputElement">The input element.</param>
        /// <param name="comparer">The comparer.</param>
        public ViolationsControllerDorveTra([NotNull] ITicketModule module, [NotNull] IInputElement inputElement, [CanBeNull] IComparer<Violation> comparer)
            : base(module, inputElement, comparer)
        {
        }

        /// <summary>
        /// Adds the selected violation once the defendant's date of birth is given where it is required.
        /// </summary>
        public override void AddSelectedViolation()
        {
            // The check runs only when the date of birth is marked required. Null and empty input
            // both count as missing, but whitespace-only input passes. It reads the raw input
            // text, so no date parsing happens at this point.
            if (Module.IncidentInputs.Defendant.DateOfBirth.IsRequired && string.IsNullOrEmpty(Module.IncidentInputs.Defendant.DateOfBirth.Input.Value))
            {
                // The throw comes before the base call, so no violation is added while the date of
                // birth is missing.
                throw new ValidationException("Please add the defendant's Date of Birth before adding a violation.");
            }
            base.AddSelectedViolation();
        }
    }
}
