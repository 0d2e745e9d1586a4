/*
 * Provides the SelsaVex violations controller: printing is allowed once at least one violation
 * exists, and a speeding ordinance must pass checks on the speeding inputs before it is added.
 */
using System.ComponentModel.DataAnnotations;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers
{
	public class ViolationsControllerSelsaVex : ViolationsController
	{
		public override bool CanPrint
		{
			get => Violations.Count > 0;
		}

		public ViolationsControllerSelsaVex([NotNull] ITicketModule module, [NotNull] IInputElement inputElement, [CanBeNull] System.Collections.Generic.IComparer<Violation> comparer)
			: base(module, inputElement, comparer) { }

		/// <summary>
		/// Non-speeding ordinances go straight to the base method. For speeding, each check throws
		/// a ValidationException before the base method runs, so no violation is added when a check
		/// fails.
		/// </summary>
		public override void AddSelectedViolation()
		{
			if (SelectedOrdinance.IsSpeeding == true)
			{
				int? allowedSpeed = Module.IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
				int? chargedSpeed = Module.IncidentInputs.Violation.Speeding.Speed.Charged.Value;
				int? actualSpeed = Module.IncidentInputs.Violation.Speeding.Speed.Actual.Value;

				// All three speeds must have values; for example, allowed 50 and charged 60 with
				// no actual speed fails here.
				if (!(allowedSpeed.HasValue && (chargedSpeed.HasValue && actualSpeed.HasValue)))
				{
					throw new ValidationException(
						"Please enter the speeding values before adding a " +
						"speeding violation."
					);
				}

				// Zero passes this check; only negative speeds are rejected.
				if (allowedSpeed < 0 || chargedSpeed < 0 || actualSpeed < 0)
				{
					throw new ValidationException(
						"Please enter valid values into the speeding values " +
						"before adding a speeding violation."
					);
				}

				// Even with valid numbers, the speeding input on the incident must also be set
				// true.
				if (!Module.IncidentInputs.Violation.IsSpeeding.Value)
				{
					throw new ValidationException(
						"Please ensure that all speeding fields are populated " +
						"correctly before adding a speeding violation."
					);
				}
			}

			base.AddSelectedViolation();
		}
	}
}
