/*
 * Part of the ticket module that adds ticket checks to validation and works out which court dates
 * to offer. GetCustomValidations checks the ticket date, a defendant signature that some
 * resolutions require, and the speeding fields. The first GetCourtDates overload picks a selected
 * court's available dates from a window counted from the incident date. The second overload merges
 * a list of offered dates with dates already assigned, giving one ascending list with no repeats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules.Views;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Utilities;


namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers
{
    public abstract partial class TicketModule : Module<Incident>, ITicketModule
    {
        private enum CommandType
        {
            ShowAudioCapture,
            ShowPhotoCapture,
            ShowTicketLookup,
            ShowScofflawLookup,
            ClearSignature
        }

        #region Methods

        /// <summary>
        /// This is a lazy iterator, so no check runs and no field changes until a caller enumerates
        /// it. Several results can be returned in one pass.
        /// </summary>
        protected override IEnumerable<ValidationResult> GetCustomValidations(IEnumerable<string> memberNames)
        {
            DateTime incidentDateTime;
            // The three date checks are exclusive, so at most one date message is returned.
            if (!IncidentInputs.IncidentDateTime.TryGetValue(null, out incidentDateTime))
            {
                yield return new ValidationResult("Please enter a valid Ticket Date.", memberNames);
            }
            else if (incidentDateTime > DateTime.Now)
            {
                yield return new ValidationResult("The value entered for Ticket Date is in the future. Please enter a valid value.", memberNames);
            }
            else
            {
                if (incidentDateTime < MinDate)
                {
                    yield return new ValidationResult("The value entered for Ticket Date is invalid. Please enter a valid value.", memberNames);
                }
            }

            // The signature check applies only when both inputs are shown, no signature has been
            // captured and at least one resolution needs a signature.
            if (IncidentInputs.Signature.IsVisible
                && !SignatureController.HasValue
                && IncidentInputs.Resolution.IsVisible
                && ResolutionsRequiringSignature != null
                && ResolutionsRequiringSignature.Length > 0)
            {
                IParameter resolution;
                // Without a resolution it can't tell whether a signature is needed, so the missing
                // resolution is reported instead.
                if (!IncidentInputs.Resolution.TryGetValue(null, out resolution))
                {
                    yield return
                        new ValidationResult(
                            string.Format("Please enter a value in the {0} field.", IncidentInputs.Resolution.Input.Description),
                            memberNames);
                }
                else
                {
                    if (ResolutionsRequiringSignature.Contains(resolution))
                    {
                        yield return new ValidationResult("A Defendant signature is required.", memberNames);
                    }
                }
            }

            if (HasSpeedingViolation && !IncidentInputs.Violation.IsSpeeding.Value)
            {
                // This sets the flag as well as reporting the problem, so the speeding fields
                // become required on the user's next try.
                IncidentInputs.Violation.IsSpeeding.Value = true;
                yield return new ValidationResult(
                    "Please ensure that all speeding fields are populated.",
                    memberNames);
            }

            // This runs after the flag may have been set above. With a speeding violation, the
            // flag off and a charged speed of 0, both speeding messages come back in the same
            // pass.
            if (IncidentInputs.Violation.IsSpeeding.Value && IncidentInputs.Violation.Speeding.Speed.Charged.Value < 1)
            {
                yield return new ValidationResult("Actual Speed must be greater than 0.", memberNames);
            }
        }

        #endregion Methods

        #region DateTime Methods

        /// <summary>
        /// Gets the court dates.
        /// </summary>
        /// <param name="selectedCourt">The selected court.</param>
        /// <param name="maxLeadDays">The maximum lead days.</param>
        /// <param name="calculatedDateOffset">The calculated date offset.</param>
        public IEnumerable<DateTime> GetCourtDates(ICourt selectedCourt, int maxLeadDays, TimeSpan calculatedDateOffset)
        {
            // Because the method is an iterator, this exception is thrown on the first MoveNext,
            // not when the method is called.
            if (selectedCourt == null)
            {
                throw new ArgumentNullException("selectedCourt");
            }

            // A court with no lead days set offers dates from the incident day onward.
            var leadDays = selectedCourt.LeadDays ?? 0;

            var incidentDate = IncidentDate;

            // .Date drops the time of day. With an incident on the 10th at 15:30 and 3 calendar
            // lead days, the first allowed date is the 13th at midnight.
            var firstAvailableDate = selectedCourt.IsLead5DayWeek.GetValueOrDefault()
                    ? incidentDate.AddWorkdays(leadDays).Date
                    : incidentDate.AddDays(leadDays).Date;

            // The upper bound exists only when maxLeadDays is greater than the lead days. With
            // lead 5 and max 30 the window is days 5 to 30; with max 0 it has no end.
            var lastAvailableDate = maxLeadDays > leadDays
                    ? (DateTime?)(selectedCourt.IsLead5DayWeek.GetValueOrDefault()
                        ? incidentDate.AddWorkdays(maxLeadDays).Date
                        : incidentDate.AddDays(maxLeadDays).Date)
                    : null;

            var isSelectedDate = false;
            foreach (var date in from date in selectedCourt.GetAvailableCourtDates()
                                 where date >= firstAvailableDate
                                       && (!lastAvailableDate.HasValue || date <= lastAvailableDate.Value)
                                 select date)
            {
                isSelectedDate = true;
                yield return date.Add(calculatedDateOffset);
            }

            // When the window holds no date, the first available date on or after the start is
            // returned instead, ignoring the upper bound. If there is none, nothing is returned.
            if (!isSelectedDate)
            {
                DateTime value;
                if (selectedCourt.GetAvailableCourtDates().TryGetFirst(d => d >= firstAvailableDate, out value))
                {
                    yield return value.Add(calculatedDateOffset);
                }
            }
        }

        /// <summary>
        /// Gets the court dates.
        /// </summary>
        /// <param name="courtDates">The court dates.</param>
        /// <param name="assignedCourtDates">The assigned court dates.</param>
        public IEnumerable<DateTime> GetCourtDates(IEnumerable<DateTime> courtDates, IEnumerable<DateTime> assignedCourtDates)
        {
            // add in any existing court dates (outside of the new options).
            using (var existingDateEnumerator = assignedCourtDates.Distinct().OrderBy(x => x).GetEnumerator())
            {
                // Assigned dates are sorted and distinct, but courtDates are used in the order
                // given, so the output is sorted only if they are already ascending. For example,
                // offered [5,10] and assigned [3,5,12] give 3,5,10,12.
                DateTime? existingDate = null;
                if (existingDateEnumerator.MoveNext())
                {
                    existingDate = existingDateEnumerator.Current;
                }

                using (var newDateEnumerator = courtDates.GetEnumerator())
                {
                    while (newDateEnumerator.MoveNext())
                    {
                        var newDate = newDateEnumerator.Current;

                        while (existingDate.HasValue && existingDate.Value <= newDate)
                        {
                            // An assigned date equal to an offered date is skipped here, because
                            // the offered date is returned just below, so it is not repeated.
                            if (existingDate.Value < newDate)
                            {
                                yield return existingDate.Value;
                            }
                            existingDate = existingDateEnumerator.MoveNext() ? existingDateEnumerator.Current : (DateTime?)null;
                        }

                        // Assigned dates later than the last option are emitted after this loop.
                        yield return newDate;
                    }
                }

                // These are the assigned dates later than every offered date, such as 12 in the
                // example.
                while (existingDate.HasValue)
                {
                    yield return existingDate.Value;
                    existingDate = existingDateEnumerator.MoveNext() ? existingDateEnumerator.Current : (DateTime?)null;
                }
            }
        }

        #endregion DateTime Methods
    }
}
