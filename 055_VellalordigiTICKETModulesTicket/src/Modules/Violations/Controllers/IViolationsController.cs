/*
 * Defines the editing controller behind a ViolationsView. It is loaded from a non-null Incident,
 * and the user picks an ordinance that can be turned into a violation. Violations can then be
 * added, removed or cleared. Validation covers both the violations and the inputs specific to
 * them. Changes to the selected ordinance or the selected violation are raised as events that
 * carry the value change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Views;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers
{
    public interface IViolationsController : IVisualController<ViolationsView>
    {
        event EventHandler<ValueChangedEventArgs<IOrdinance>> SelectedOrdinanceChanged;
        event EventHandler<ValueChangedEventArgs<Violation>> SelectedViolationChanged;

        bool CanPrint { get; }
        ITicketModule Module { get; }
        IOrdinance SelectedOrdinance { get; set; }
        Violation SelectedViolation { get; set; }
        IReadOnlyList<Violation> Violations { get; }
        IEnumerable<IInputInfo> ViolationSpecificInputs { get; }
        void ClearViolations();
        /// <summary>
        /// Takes no argument, so it acts on whatever SelectedViolation currently holds; set that
        /// first.
        /// </summary>
        void AddSelectedViolation();
        Violation CreateViolation([NotNull] IOrdinance value);
        void Load([NotNull] Incident incident);
        bool RemoveViolation([NotNull] Violation item);
        /// <summary>
        /// Both RemoveViolation overloads require a non-null item and report their outcome as a
        /// bool.
        /// </summary>
        bool RemoveViolation([NotNull] Violation item, bool prompt);
        void ShowViolationLookup();
        IEnumerable<ValidationResult> Validate(IEnumerable<string> memberNames);
        IEnumerable<ValidationResult> ValidateViolationSpecificInputs();
    }
}
