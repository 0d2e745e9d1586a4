/*
 * Builds the ticket module's input collection, violations controller and signature controller on
 * first use, and lets a private provider hand the violation list and signature pad inputs their
 * views. Violations then drive the ticket fields: a court comes from the violation's ticket, else
 * from the cached courts of its ordinance's court type. UpdateTicketFromViolation copies the
 * ordinance, court, court date, type and fine onto a ticket, and ClearViolationValues undoes the
 * violation inputs' values through their bindings. The default values for a new ticket come from
 * the configuration and from PreviousIncident, and each is null when there is no previous incident
 * or it lacks the needed part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Signature.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers
{
    /// <summary>
    /// The ticket module's inputs, violations, signature, courts and fines, and the defaults a new
    /// ticket takes from the configuration and from the previous incident.
    /// </summary>
    public abstract partial class TicketModule
    {
        protected TicketModule([NotNull] ITicketModuleManager moduleManager)
            : base(moduleManager)
        {
        }

        #region Inputs and controllers

        /// <summary>
        /// Hides the base property with the ticket-specific type; the cast throws if the base holds
        /// a manager that is not an ITicketModuleManager.
        /// </summary>
        public new ITicketModuleManager ModuleManager
        {
            get { return (ITicketModuleManager)base.ModuleManager; }
        }

        public IncidentInputCollection IncidentInputs
        {
            // Created once, on first read, through the virtual factory with this module as
            // controller, so a subclass override of CreateIncidentInputCollection decides the
            // collection for the module's lifetime.
            get { return _IncidentInputs ?? (_IncidentInputs = CreateIncidentInputCollection(this)); }
        }

        protected ISignatureController SignatureController
        {
            // Bound to the signature input of IncidentInputs, so the first read also builds
            // IncidentInputs if it does not exist yet.
            get { return _SignatureController ?? (_SignatureController = new SignatureController(this, IncidentInputs.Signature.Input)); }
        }

        protected IViolationsController ViolationsController
        {
            // The null comparer leaves the violation order to ViolationsController; the controller
            // is made once, through the virtual factory.
            get { return _ViolationsController ?? (_ViolationsController = CreateViolationsController(IncidentInputs.Violation.Violations.Input, null)); }
        }

        public IReadOnlyList<Violation> Violations
        {
            // Reads through ViolationsController, so the first read creates the controller.
            get { return ViolationsController.Violations; }
        }

        protected virtual Page ViolationPage
        {
            get { return IncidentInputs.Violation.Violations.Page; }
        }

        protected virtual IncidentInputCollection CreateIncidentInputCollection([NotNull] IInputElementsController controller)
        {
            return new IncidentInputCollection(controller);
        }

        public virtual IViolationsController CreateViolationsController([NotNull] IInputElement inputElement, [CanBeNull] IComparer<Violation> comparer)
        {
            return new ViolationsController(this, inputElement, comparer);
        }

        /// <summary>
        /// The violation list and the signature pad are the complex controls of the ticket pages.
        /// </summary>
        private void EnsureComplexViewProvider()
        {
            // At most one provider per module; later calls keep the existing one.
            if (_ComplexViewProvider == null)
            {
                _ComplexViewProvider = new ComplexViewProvider(this);
            }
        }

        private sealed class ComplexViewProvider : AssociatedItemProviderBase<IInputElement, ViewContext, Control>
        {
            private readonly TicketModule _Module;

            public ComplexViewProvider(TicketModule module)
            {
                _Module = module;
            }

            /// <summary>
            /// Picks the controller by comparing input names. Any other input gives false with a
            /// null result.
            /// </summary>
            protected override bool TryGetValue(IInputElement value, ViewContext context, out Control result)
            {
                result = null;
                IVisualController controller = null;
                if (value.Name == _Module.IncidentInputs.Violation.Violations.Name)
                    controller = _Module.ViolationsController;
                else if (value.Name == _Module.IncidentInputs.Signature.Name)
                    controller = _Module.SignatureController;
                // With no matching controller it returns false without asking for a view.
                return controller != null && controller.TryGetOrCreateView(context, out result);
            }
        }

        #endregion

        #region Violations, courts and fines

        protected bool HasSpeedingViolation
        {
            // Violations without an ordinance are skipped, and an ordinance whose IsSpeeding is
            // null counts as not speeding.
            get { return Violations.Any(x => x.Ordinance != null && IsSpeeding(x.Ordinance)); }
        }

        protected virtual bool CustomerUsesRacialProfile
        {
            // True when the racial profile input or any of its descendants exists.
            get { return IncidentInputs.RacialProfile.GetDescendantsAndSelf().Any(x => x.Exists); }
        }

        public virtual string IncidentNumberFormat
        {
            // A composite format with two placeholders; for example, string.Format with 12 and 3
            // gives "12-3".
            get { return "{0}-{1}"; }
        }

        protected virtual DateTime MinDate
        {
            get { return new DateTime(1900, 1, 1); }
        }

        /// <summary>
        /// The resolutions for which the defendant must sign; by default none.
        /// </summary>
        protected virtual IParameter[] ResolutionsRequiringSignature
        {
            // A new empty array on every read, so callers get no shared array.
            get { return new IParameter[0]; }
        }

        protected static bool IsSpeeding([NotNull] IOrdinance value)
        {
            if (value == null) throw new ArgumentNullException("value");
            // A null IsSpeeding counts as false.
            return value.IsSpeeding.GetValueOrDefault();
        }

        protected virtual decimal? GetAdminFee(Incident incident)
        {
            // Null means no admin fee unless a subclass overrides this.
            return null;
        }

        /// <summary>
        /// The ordinance's first fine is the whole fine.
        /// </summary>
        protected virtual decimal? GetFine([NotNull] Violation violation)
        {
            if (violation == null) throw new ArgumentNullException("violation");
            // Expects violation.Ordinance to be set, because it is read without a check.
            return violation.Ordinance.Fine1;
        }

        /// <summary>
        /// The court of the violation's ticket, else the court of its ordinance's court type
        /// (Violation.Court asks here, so it is not read back).
        /// </summary>
        public virtual bool TryGetCourt([CanBeNull] Violation value, out ICourt result)
        {
            // The ticket's court wins over the ordinance's court type. With neither, or with no
            // matching court, the result stays null and the method returns false.
            result = null;
            if (value != null)
            {
                if (value.Ticket != null && value.Ticket.Court != null)
                    result = value.Ticket.Court;
                else if (value.Ordinance != null && value.Ordinance.CourtType != null)
                    result = GetMatchingCourt(value, CourtCache.Default.Lookup(value.Ordinance.CourtType));
            }
            return result != null;
        }

        /// <summary>
        /// The court, of those holding the ordinance's court type, that hears the violation.
        /// </summary>
        protected virtual ICourt GetMatchingCourt([NotNull] Violation value, [NotNull] IReadOnlyList<ICourt> courts)
        {
            // FirstOrDefault gives null for an empty list, which TryGetCourt reports as false.
            return courts.FirstOrDefault();
        }

        /// <summary>
        /// The court's dates from the incident date plus its lead days.
        /// </summary>
        protected IEnumerable<DateTime> GetPossibleCourtDates([NotNull] ICourt selectedCourt)
        {
            // Uses zero lead days and no date offset.
            return GetPossibleCourtDates(selectedCourt, 0, TimeSpan.Zero);
        }

        protected virtual IEnumerable<DateTime> GetPossibleCourtDates([NotNull] ICourt selectedCourt, int maxLeadDays, TimeSpan calculatedDateOffset)
        {
            return GetCourtDates(selectedCourt, maxLeadDays, calculatedDateOffset);
        }

        /// <summary>
        /// The court date stored on the violation's ticket; a warning has none.
        /// </summary>
        protected virtual bool TryGetCourtDate(Violation value, ICourt court, out DateTime result)
        {
            result = default(DateTime);
            // A null violation, a warning, a missing ticket or a ticket without a court date each
            // give false with default(DateTime).
            if (value == null || value.IsWarning.GetValueOrDefault() || value.Ticket == null || !value.Ticket.CourtDate.HasValue)
            {
                return false;
            }
            result = value.Ticket.CourtDate.Value;
            return true;
        }

        /// <summary>
        /// Writes the violation's ordinance, court, court date, type and fine onto its ticket.
        /// </summary>
        protected virtual void UpdateTicketFromViolation([NotNull] Violation violation, [NotNull] Data.DataFramework.Ticket ticket)
        {
            // A null IsWarning counts as not a warning.
            var warning = violation.IsWarning.GetValueOrDefault();
            ticket.Ordinance = violation.Ordinance;
            ticket.IsWarning = warning;
            ticket.TicketType = violation.TicketType;
            ICourt court;
            // The court and the court date are written only when a court is found. Otherwise the
            // ticket keeps the court and court date it already had.
            if (TryGetCourt(violation, out court))
            {
                ticket.Court = court;
                DateTime courtDate;
                // When no court date is found it is set to null, so no earlier date stays beside
                // the new court.
                ticket.CourtDate = TryGetCourtDate(violation, court, out courtDate) ? courtDate : (DateTime?)null;
            }
            // A warning carries no fine. GetFine runs only for non-warnings, and only there is the
            // ordinance required.
            ticket.Fine = warning ? null : GetFine(violation);
        }

        /// <summary>
        /// With no violation left, the values the violation inputs wrote are taken off the ticket.
        /// </summary>
        private void ClearViolationValues(Data.DataFramework.Ticket ticket)
        {
            // A temporary incident whose only ticket is this one, so binding paths that start at
            // an Incident reach this ticket when they write.
            var wrapped = new Incident();
            wrapped.Tickets.Clear();
            wrapped.Tickets.Add(ticket);
            // Only inputs that exist and have a binding are cleared; each bound path is set to
            // null on the temporary incident.
            foreach (var input in ViolationsController.ViolationSpecificInputs.GetDescendantsAndSelf().Where(x => x.Exists && x.Binding != null))
            {
                input.Binding.Path.TrySetValue(wrapped, null);
            }
            // Empties the temporary incident and sets the ticket's parent back to the module's
            // DataObject, since adding it to the temporary incident may have changed its parent.
            wrapped.Tickets.Clear();
            ((IChildOf<Incident>)ticket).SetParent(DataObject);
            // The ordinance is cleared directly, whether or not an input is bound to it.
            ticket.Ordinance = null;
        }

        /// <summary>
        /// Drops the photos, voice notes and other binary items that hold no data.
        /// </summary>
        private static void RemoveEmptyBinaryObjects<T>(IList<T> items) where T : IDataFrameworkAmbientBinary
        {
            // Walks backwards so RemoveAt does not shift items still to be checked. For example,
            // with three items where item 1 is empty, removing index 1 leaves index 0 to check
            // next.
            for (var i = items.Count - 1; i >= 0; i--)
            {
                if (!items[i].HasBinaryData)
                {
                    items.RemoveAt(i);
                }
            }
        }

        #endregion

        #region Defaults

        protected IParameter AtOrNearType
        {
            get { return _AtOrNearType; }
            set { _AtOrNearType = value; }
        }

        /// <summary>
        /// The first court date offered for a new ticket; by default none.
        /// </summary>
        protected virtual DateTime? DefaultCourtDate
        {
            get { return null; }
        }

        private string DefaultCourtDateHour
        {
            // The hour, minute and day strings are all null without a default court date. A
            // default of 14:05 gives "14" (24-hour) and "05", both in the invariant culture.
            get { return DefaultCourtDate.HasValue ? DefaultCourtDate.Value.ToString("HH", CultureInfo.InvariantCulture) : null; }
        }

        private string DefaultCourtDateMinute
        {
            get { return DefaultCourtDate.HasValue ? DefaultCourtDate.Value.ToString("mm", CultureInfo.InvariantCulture) : null; }
        }

        private string DefaultCourtDayDate
        {
            get { return DefaultCourtDate.HasValue ? DefaultCourtDate.Value.ToString(DEFAULT_DATE_FORMAT, CultureInfo.InvariantCulture) : null; }
        }

        /// <summary>
        /// The customer's state from the configuration.
        /// </summary>
        protected virtual string DefaultState
        {
            // The state comes from the current customer configuration. Defendant licence and
            // vehicle tag states use it unless overridden.
            get { return Current.Customer.State; }
        }

        protected virtual string DefaultDefendantDlState
        {
            get { return DefaultState; }
        }

        protected virtual string DefaultVehicleTagState
        {
            get { return DefaultState; }
        }

        private string PreviousActivity
        {
            // Each Previous value is a string for an input: a parameter key, a court id or plain
            // text. It is null when there is no previous incident.
            get { return PreviousIncident != null ? GetParameterKeyOrDefault(PreviousIncident.UnlawfulActivity) : null; }
        }

        private string PreviousBeat
        {
            // The beat is the key of the previous location's first category.
            get { return PreviousIncident != null && PreviousIncident.AtOrNear != null ? GetParameterKeyOrDefault(PreviousIncident.AtOrNear.Category1) : null; }
        }

        private string PreviousBlockNumber
        {
            get { return PreviousIncident != null && PreviousIncident.AtOrNear != null ? PreviousIncident.AtOrNear.Number : null; }
        }

        private string PreviousCounty
        {
            get { return PreviousIncident != null && PreviousIncident.AtOrNear != null ? GetParameterKeyOrDefault(PreviousIncident.AtOrNear.County) : null; }
        }

        /// <summary>
        /// The court of the previous incident's first ticket, else the default court.
        /// </summary>
        private string PreviousCourt
        {
            get
            {
                // Looks only at the first ticket of the previous incident. With no previous
                // incident, no tickets or no court, it falls back to DefaultCourt.
                var court = PreviousIncident != null && PreviousIncident.Tickets.Count > 0 && PreviousIncident.Tickets[0].Court != null
                    ? PreviousIncident.Tickets[0].Court
                    : DefaultCourt;
                // For example, a court id of 12 gives "12". The value is null when neither court
                // exists.
                return court != null ? court.CourtId.ToString(CultureInfo.InvariantCulture) : null;
            }
        }

        private string PreviousDaylightCondition
        {
            // The first selected key in the previous incident's "DaylightConditions" parameters;
            // road, traffic and weather conditions work the same way with their own group names.
            get { return PreviousIncident != null ? GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "DaylightConditions") : null; }
        }

        private string PreviousDirection
        {
            get { return PreviousIncident != null && PreviousIncident.AtOrNear != null ? PreviousIncident.AtOrNear.PreDirection : null; }
        }

        private string PreviousHighwayType
        {
            get { return PreviousIncident != null ? GetParameterKeyOrDefault(PreviousIncident.HighwayType) : null; }
        }

        private string PreviousPostDirection
        {
            get { return PreviousIncident != null && PreviousIncident.AtOrNear != null ? PreviousIncident.AtOrNear.PostDirection : null; }
        }

        private string PreviousRadarNumber
        {
            // Taken from the first ticket only; null when the previous incident has no tickets.
            get { return PreviousIncident != null && PreviousIncident.Tickets.Count > 0 ? PreviousIncident.Tickets[0].RadarNumber : null; }
        }

        private string PreviousRoadCondition
        {
            get { return PreviousIncident != null ? GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "RoadConditions") : null; }
        }

        private string PreviousSpeedDetermination
        {
            // The key of the first ticket's speed determination parameter, or null when there is
            // no ticket.
            get { return PreviousIncident != null && PreviousIncident.Tickets.Count > 0 ? GetParameterKeyOrDefault(PreviousIncident.Tickets[0].SpeedDetermination) : null; }
        }

        private string PreviousStreetName
        {
            get { return PreviousIncident != null && PreviousIncident.AtOrNear != null ? PreviousIncident.AtOrNear.Name : null; }
        }

        private string PreviousSuffix
        {
            get { return PreviousIncident != null && PreviousIncident.AtOrNear != null ? PreviousIncident.AtOrNear.Suffix : null; }
        }

        private string PreviousTicketZone
        {
            get { return PreviousIncident != null ? GetParameterKeyOrDefault(PreviousIncident.TicketZone) : null; }
        }

        private string PreviousTrafficCondition
        {
            get { return PreviousIncident != null ? GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "TrafficConditions") : null; }
        }

        private string PreviousWeatherCondition
        {
            get { return PreviousIncident != null ? GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "Weather") : null; }
        }

        #endregion
    }
}
