/*
 * Applies jurisdiction-specific rules for adding, removing, validating and printing violations on
 * top of the base violations controller. Adding a violation runs its checks in order and throws a
 * ValidationException on the first failure: duplicate ordinance, per-incident cap, ticket numbers
 * left, then violation-specific inputs. A pedestrian stop, recognised by the stop type key on the
 * incident inputs, allows printing and skips base validation. It also blocks prompted removal of
 * its violation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.Violations.Controllers
{
    internal class ZaldaNiaViolationsController : ViolationsController
    {
        private const String ADD_VIOLATION_NO_TICKET_NUMBERS_MESSAGE = "You cannot add this violation. You do not have any more ticket numbers available.";
        private const String ADD_VIOLATION_ALREADY_EXISTS_MESSAGE = "This ticket is already in the list of tickets.";
        private const String ADD_VIOLATION_TOO_MANY_MESSAGE = "You cannot add this violation. You may only have {0} violations per incident.";

        protected new ZaldaNiaTicketModuleManager ModuleManager => (ZaldaNiaTicketModuleManager)base.ModuleManager;

        [UsedImplicitly]
        public const String BOND_TYPE_NO_BOND = "NOBOND";
        public const String PEDESTRIAN_STOP_STOP_TYPE_KEY = "PEDESTRIANSTOP";
        protected override Boolean ShowPrintButton => false;

        /// <summary>
        /// Printing is allowed when the base controller allows it, or when the incident's stop type
        /// key is PEDESTRIANSTOP.
        /// </summary>
        public override Boolean CanPrint => base.CanPrint || ((IncidentInputCollectionZaldaNia)base.Module.IncidentInputs).StopType.Value.Key.Equals(PEDESTRIAN_STOP_STOP_TYPE_KEY);

        public ZaldaNiaViolationsController([NotNull] ITicketModule module, [NotNull] IInputElement inputElement, [CanBeNull] IComparer<Violation> comparer)
            : base(module, inputElement, comparer)
        {
        }

        protected override void EnsureCanAdd([NotNull] Violation item)
        {
            EnsureNotDisposed();

            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Ordinance == null)
                throw new InvalidOperationException("IOrdinance not set");

            var ordinanceId = item.Ordinance.OrdinanceId;
            // CanAddMultiple is compared with true, so a null value counts as not allowed, and a
            // second violation with the same ordinance id is rejected.
            if (item.Ordinance.CanAddMultiple != true)
            {
                if (Violations.Any(x => x.Ordinance.OrdinanceId == ordinanceId))
                    throw new ValidationException(ADD_VIOLATION_ALREADY_EXISTS_MESSAGE);
            }
            // The cap counts existing violations; with MaxTickets 5 and five violations listed,
            // adding a sixth fails.
            if (Violations.Count >= Incident.MaxTickets)
                throw new ValidationException(String.Format(CultureInfo.InvariantCulture, ADD_VIOLATION_TOO_MANY_MESSAGE, Incident.MaxTickets));

            var ticketType = item.TicketType;
            if (ticketType != null)
            {
                // With one citation number per incident, only the first violation of a ticket type
                // parameter uses up a ticket number, so the remaining count is checked only when
                // no listed violation shares it; otherwise every add needs one left.
                if (Incident.IsSingleCitationNumberPerIncident)
                {
                    if (Violations.All(x => x.TicketTypeParameterId != item.TicketTypeParameterId))
                    {
                        if (Session.CurrentUser.GetRemainingTicketCount(ticketType) < 1)
                            throw new ValidationException(ADD_VIOLATION_NO_TICKET_NUMBERS_MESSAGE);
                    }
                }
                else
                {
                    if (Session.CurrentUser.GetRemainingTicketCount(ticketType) < 1)
                        throw new ValidationException(ADD_VIOLATION_NO_TICKET_NUMBERS_MESSAGE);
                }
            }

            ValidationResult result;
            // Only the first failing result is thrown; any later failures are not reported.
            if (ValidateViolationSpecificInputs().TryGetFirst(out result))
                throw new ValidationException(result, null, null);
        }

        public override Boolean RemoveViolation(Violation item, Boolean prompt)
        {
            // A prompted removal of the pedestrian stop violation is refused so the stop type
            // dropdown stays the only way to remove it; unprompted removals pass through to the
            // base.
            if (prompt && ModuleManager.IsPedestrianStop(item.Ordinance))
            {
                throw new ValidationException("Please use the Stop Type dropdown to remove Pedestrian Stop.");
            }

            return base.RemoveViolation(item, prompt);
        }

        protected override IEnumerable<ValidationResult> Validate(IEnumerable<String> memberNames)
        {
            // This is an iterator, so the stop type is read when results are enumerated; a
            // pedestrian stop yields no results and the base checks never run.
            var pedestrianStop = ((IncidentInputCollectionZaldaNia)Module.IncidentInputs).StopType.Value.Key.Equals(PEDESTRIAN_STOP_STOP_TYPE_KEY);
            if (pedestrianStop)
                yield break;

            foreach (var x in base.Validate(memberNames))
                yield return x;
        }
    }
}
