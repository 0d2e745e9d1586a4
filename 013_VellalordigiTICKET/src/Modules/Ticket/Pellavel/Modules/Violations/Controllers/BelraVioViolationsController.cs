/*
 * Adds speeding checks in front of the Pellavel step that adds a violation. When the selected
 * ordinance is marked as speeding, the posted and charged speeds must both be present, above zero,
 * and charged must be above posted. A vehicle with a make must also be recorded. Any failure
 * throws ValidationException, so the base method is not reached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.Violations.Controllers
{
    public class BelraVioViolationsController : PellavelViolationsController
    {
        #region constructors
        public BelraVioViolationsController(
            [NotNull] ITicketModule module,
            [NotNull] IInputElement inputElement,
            [CanBeNull] IComparer<Violation> comparer
            )
            : base(
            module,
            inputElement,
            comparer
            )
        {
        }
        #endregion

        #region overridden methods
        public override void AddSelectedViolation()
        {
            // A null IsSpeeding counts as not speeding, and such ordinances skip every check.
            // Example: posted 55 and charged 55 fail the last check; charged 56 passes.
            if (SelectedOrdinance.IsSpeeding != null && SelectedOrdinance.IsSpeeding.Value == true)
            {
                int? postedSpeed = Module.IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                int? chargedSpeed = Module.IncidentInputs.Violation.Speeding.Speed.Charged.Value;

                if (postedSpeed == null || chargedSpeed == null)
                {
                    throw new ValidationException("Please enter the speeding values before adding a speeding violation.");
                }

                if (postedSpeed.Value <= 0 || chargedSpeed.Value <= 0)
                {
                    throw new ValidationException("Please enter valid values into the speeding values before adding a speeding violation.");
                }

                if (chargedSpeed.Value <= postedSpeed)
                {
                    throw new ValidationException("Please enter a Charged Speed value greater than the Posted Speed value.");
                }
            }

            // Runs after the speed checks, so bad speed values are reported before any page change
            // happens.
            if (SelectedOrdinance.IsSpeeding != null && SelectedOrdinance.IsSpeeding.Value == true)
            {
                if (Module.IncidentInputs.Vehicle.IsInvolved.Value == false || String.IsNullOrWhiteSpace(Module.IncidentInputs.Vehicle.Make.Value) == true)
                {
                    // Before throwing, it marks the vehicle as involved and moves the module back
                    // one page from the current one.
                    Module.IncidentInputs.Vehicle.IsInvolved.Value = true;

                    Module.SelectedPage = Module.GetPreviousPage(Module.SelectedPage);

                    throw new ValidationException(String.Format("A vehicle is required to add a speeding violation."));
                }
            }
            
            base.AddSelectedViolation();
        }
        #endregion
    }
}
