/*
 * Represents one violation as a snapshot of the controller's violation-specific inputs, and passes
 * through the ordinance, court and ticket type details. Until a ticket is attached, the violation
 * is editable and uses its own ordinance and the module's court. Once a ticket is attached, it is
 * read-only and reads both from that ticket. Copying between the snapshot and a ticket briefly
 * moves the ticket into a fresh incident holding only it. The base copy then runs on that
 * incident, and the ticket is returned to its original incident.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations {
	public class Violation : DataSnapshot {
		const string IS_WARNING_KEY = "chkWarning";
		IOrdinance _Ordinance;
		Data.DataFramework.Ticket _Ticket;
		/// <summary>
		/// The controller is held through WeakValue, and Controller, Module, Index and
		/// SnapshotInputs all reach it through this field.
		/// </summary>
		readonly WeakValue<IViolationsController> _WeakController;

		IViolationsController Controller {
			get { return _WeakController.Value; }
		}

		public ICourt Court {
			get {
				ICourt court;
				// A read-only violation takes its ticket's court. Otherwise the module is asked,
				// and null is returned when it finds none.
				return IsReadOnly ? Ticket.Court : Module.TryGetCourt(this, out court) ? court : null;
			}
		}

		public IParameter CourtType {
			get { return Ordinance == null ? null : Ordinance.CourtType; }
		}

		public string Description {
			get { return Ordinance == null ? null : Ordinance.Description; }
		}

		public int Index {
			get { return Controller.Violations.IndexOf(this); }
		}

		public override bool IsReadOnly {
			// Attaching a ticket is what makes the violation read-only, and setting Ticket back to
			// null makes it editable again.
			get { return _Ticket != null; }
		}

		public bool? IsWarning {
			get { return (bool?)this[IS_WARNING_KEY]; }
			set { this[IS_WARNING_KEY] = value; }
		}

		ITicketModule Module {
			get { return Controller.Module; }
		}

		public string Name {
			get { return Ordinance == null ? null : Ordinance.Name; }
		}

		public IOrdinance Ordinance {
			// Once read-only, the stored ordinance is ignored in favor of the ticket's.
			get { return IsReadOnly ? Ticket.OrdinanceSafe : _Ordinance; }
			set { _Ordinance = value; }
		}

		public string Other {
			get { return Ordinance == null ? null : Ordinance.Other; }
		}

		public string OtherDescription {
			get { return Ordinance == null ? null : Ordinance.OtherDescription; }
		}

		protected override IEnumerable<IInputInfo> SnapshotInputs {
			get { return Controller.ViolationSpecificInputs; }
		}

		public Data.DataFramework.Ticket Ticket {
			get { return _Ticket; }
			internal set {
				// OnTicketChanged runs only when a different ticket instance is assigned, so
				// reassigning the same ticket does nothing.
				if (!ReferenceEquals(_Ticket, value)) {
					_Ticket = value;
					OnTicketChanged(value);
				}
			}
		}

		public IParameter TicketType {
			get { return Court == null ? null : Court.TicketType; }
		}

		public int TicketTypeParameterId {
			// 0 is returned when there is no court, matching TicketType returning null.
			get { return Court == null ? 0 : Court.TicketTypeParameterId; }
		}

		internal Violation(IViolationsController controller) {
			if (controller == null) {
				throw new ArgumentNullException("controller");
			}
			_WeakController = new WeakValue<IViolationsController>(controller);
		}

		void OnTicketChanged(Data.DataFramework.Ticket value) {
			// A ticket without an incident is given a new one so incident-based code can reach it.
			// Clearing first leaves the new incident holding only this ticket.
			if (value != null && value.Incident == null) {
				Incident newIncident = new Incident();
				newIncident.Tickets.Clear();
				newIncident.Tickets.Add(value);
			}
		}

		public override void UpdateSnapshotFromSource(object source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			Data.DataFramework.Ticket value = source as Data.DataFramework.Ticket;
			if (value == null) {
				// Only tickets are accepted; any other type is rejected before the typed overload
				// runs.
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Value must be of type {0}", typeof(Data.DataFramework.Ticket).Name), "source");
			}
			UpdateSnapshotFromSource(value);
		}

		public void UpdateSnapshotFromSource([NotNull] Data.DataFramework.Ticket ticket) {
			if (ticket == null) {
				throw new ArgumentNullException("ticket");
			}
			// The base copy works on an incident, so the ticket's own incident is saved and
			// swapped for a temporary one holding just this ticket. The saved incident is restored
			// once the copy is done.
			Incident originalIncident = ticket.Incident;
			AssignToTempIncident(ticket);
			base.UpdateSnapshotFromSource(ticket.Incident);
			AssignOriginalIncident(ticket, originalIncident);
		}

		public override void UpdateSourceFromSnapshot(object source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			Data.DataFramework.Ticket value = source as Data.DataFramework.Ticket;
			if (value == null) {
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Value must be of type {0}", typeof(Data.DataFramework.Ticket).Name), "source");
			}
			UpdateSourceFromSnapshot(value);
		}

		public void UpdateSourceFromSnapshot([NotNull] Data.DataFramework.Ticket ticket) {
			if (ticket == null) {
				throw new ArgumentNullException("ticket");
			}
			Incident originalIncident = ticket.Incident;
			AssignToTempIncident(ticket);
			base.UpdateSourceFromSnapshot(ticket.Incident);
			AssignOriginalIncident(ticket, originalIncident);
		}

		static void AssignOriginalIncident(Data.DataFramework.Ticket ticket, Incident originalIncident) {
			// This runs after AssignToTempIncident, so ticket.Incident here is the temporary
			// incident. Emptying it and re-parenting through IChildOf puts the ticket back under
			// the incident it had before, which may be null.
			Incident temporaryIncident = ticket.Incident;
			temporaryIncident.Tickets.Clear();
			((IChildOf<Incident>)ticket).SetParent(originalIncident);
		}

		static void AssignToTempIncident(Data.DataFramework.Ticket ticket) {
			// Adding the ticket to this incident's Tickets makes it the ticket's Incident, which
			// the callers read right after.
			Incident temporaryIncident = new Incident();
			temporaryIncident.Tickets.Clear();
			temporaryIncident.Tickets.Add(ticket);
		}
	}
}
