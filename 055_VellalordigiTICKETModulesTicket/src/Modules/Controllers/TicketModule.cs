/*
 * Base controller for an incident-entry module: it builds new incidents, feeds ordinance lists to
 * the violation inputs, and turns the entered violations into tickets when saving. When saving,
 * UpdateDataObject makes one ticket per violation by cloning the incident's first ticket and
 * writing each violation into its clone. It then applies the juvenile, vehicle, racial-profile and
 * attachment rules. When loading, OnLoadBoundValues first copies values shared by all violations
 * from later tickets back into the incident so the inputs can show them. IncidentInputs and
 * ViolationsController hold the state that the input, save, lookup and task-state members all
 * read, and ViolationsController.SelectedViolation is moved during saving and restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Signature.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Scofflaw;
using Vellalor.digiTICKET.Modules.Ticket.Utils;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;
using Vellalor.digiTICKET.Utilities.Data;
using Vellalor.digiTICKET.Utilities.Localization;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Reflection;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers
{
    public abstract partial class TicketModule : Module<Incident>, ITicketModule, IScanProcessor,
        ICloseApprover
    {
        /// <summary>
        /// Fixed English toolbar captions; TryCreateToolBarItems uses the scofflaw caption for the
        /// button it appends.
        /// </summary>
        private const string CLEAR_SIGNATURE_TEXT = "Clear";
        private const string SHOW_AUDIO_CAPTURE_TEXT = "Audio Capture";
        private const string SHOW_PHOTO_CAPTURE_TEXT = "Photo Capture";
        private const string SHOW_SCOFFLAW_LOOKUP_TEXT = "Scofflaw";
        private const string SHOW_TICKET_LOOKUP_TEXT = "Lookup";

        protected const string SELECTED_VIOLATION_CHANGED = "SelectedViolationChanged";
        
        protected const string ADDRESS_CUSTOMLOOKUP_KEY = "ADD";
        protected const string INTERSECTIONS_CUSTOMLOOKUP_KEY = "INT";
        protected const string RAMPS_CUSTOMLOOKUP_KEY = "RMP"; 

        private const string DEFAULT_DATE_FORMAT = "MM/dd/yyyy";
        
        /// <summary>
        /// Created on first read of CommonOrdinances and reused afterwards; it fills itself through
        /// GetCommonOrdinances.
        /// </summary>
        private OnDemandObservable<IOrdinance> _CommonOrdinances;
        /// <summary>
        /// Filled by EnsureComplexViewProvider and handed out through ComplexControlProvider.
        /// </summary>
        private IAssociatedItemProvider<IInputElement, ViewContext, Control> _ComplexViewProvider;
        private IncidentInputCollection _IncidentInputs;
        private IPrintViolationsController _PrintViolationsController;
        private IViolationsController _ViolationsController;
        private ISignatureController _SignatureController;

        private bool _HasShownScoflaw;
        private IEvaluationCollection _AtOrNearEvaluations;
        private IParameter _AtOrNearType;
        private string _DefaultTicketTimeDate;
        private string _DefaultTicketTimeHour;
        private string _DefaultTicketTimeMinute;

        protected abstract ILocalized<string> SignatureTextBold
        {
            get;
        }

        protected abstract ILocalized<string> SignatureTextNormal
        {
            get;
        }

        protected abstract void AddAtOrNearEvaluations(IParameter type, AtOrNearEvaluationCollectionProvider collection);

        protected abstract ICourt DefaultCourt
        {
            get;
        }

        #region Ordinances

        /// <summary>
        /// Filters the shared OrdinanceCache.Default by GetIsActive; being a deferred query, it
        /// re-checks the cache each time it is enumerated.
        /// </summary>
        protected virtual IEnumerable<IOrdinance> ActiveOrdinances
        {
            get
            {
                return OrdinanceCache.Default.Where(x => x.GetIsActive());
            }
        }

        /// <summary>
        /// Returns the same observable on every call after the first, so consumers share one
        /// instance whose contents come from GetCommonOrdinances.
        /// </summary>
        protected virtual IEnumerable<IOrdinance> CommonOrdinances
        {
            get
            {
                if(_CommonOrdinances == null)
                {
                    _CommonOrdinances = new OnDemandObservable<IOrdinance>(GetCommonOrdinances);
                }

                return _CommonOrdinances;
            }
        }

        /// <summary>
        /// The chain is cache, then active, then IsOrdinanceValid, so derived modules narrow the
        /// list by overriding IsOrdinanceValid alone.
        /// </summary>
        public virtual IEnumerable<IOrdinance> ValidOrdinances
        {
            get
            {
                return ActiveOrdinances.Where(IsOrdinanceValid);
            }
        }

        /// <summary>
        /// Takes the valid ordinances that are marked common and sorts them with
        /// CommonOrdinancesComparer.
        /// </summary>
        private IEnumerable<IOrdinance> GetCommonOrdinances()
        {
            return ValidOrdinances.Where(IsOrdinanceCommon).OrderBy(new CommonOrdinancesComparer());
        }

        // The common violations drop-down names "%GetCommonViolations%" as its possible values.
        protected override System.Collections.IEnumerable GetPossibleValues(string method)
        {
            // Any other method name is passed to the base lookup unchanged.
            return method == "GetCommonViolations" ? CommonOrdinances : base.GetPossibleValues(method);
        }

        // The drop-down shows each ordinance's description (its display member "Value") and takes
        // its id (the value member "Key"), which the common list's OrdinanceConverter reads back.
        protected override bool TryGetPossibleValueItemProvider(IInputElement element, out IAssociatedItemProvider result)
        {
            // Only the common-list input gets this provider; for every other element the result is
            // null and the method returns false.
            result = element.Name == ViolationInputCollection.COMMON_LIST_INPUT_NAME ? new CommonOrdinanceItemProvider() : null;
            return result != null;
        }

        private sealed class CommonOrdinanceItemProvider : AssociatedItemProviderBase<KeyValuePair<string, string>>
        {
            protected override bool TryGetValue(object value, out KeyValuePair<string, string> result)
            {
                // The cast assumes each possible value is an IOrdinance, so any other value throws
                // InvalidCastException; for an ordinance the pair is always produced and true
                // returned.
                var ordinance = (IOrdinance)value;
                result = new KeyValuePair<string, string>(ordinance.OrdinanceId, ordinance.Description);
                return true;
            }
        }

        /// <summary>
        /// A missing CommonListValue counts as zero, so only a positive number marks an ordinance
        /// common: null gives false, 0 gives false, 3 gives true.
        /// </summary>
        protected virtual bool IsOrdinanceCommon([NotNull] IOrdinance value)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value");
            }

            return value.CommonListValue.GetValueOrDefault() > 0;
        }

        /// <summary>
        /// The base rule accepts every non-null ordinance; overrides decide which active ordinances
        /// remain selectable.
        /// </summary>
        protected virtual bool IsOrdinanceValid([NotNull] IOrdinance value)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value");
            }

            return true;
        }

        #endregion

        #region Inputs

        /// <summary>
        /// Yields the existing, bound inputs under the incident's Violation group that carry a
        /// value or are visible, minus the same kind of inputs owned by the violation-specific set.
        /// What is left are the values shared by every ticket. Except also drops duplicates.
        /// </summary>
        private IEnumerable<IInputInfo> CommonViolationInputs
        {
            get
            {
                IEnumerable<IInputInfo> common =
                IncidentInputs.Violation.GetDescendantsAndSelf().Where(x =>
                x.Exists && (x.Input.Utilization & (InputElementUtilization.Value | InputElementUtilization.Visible)) != 0 &&
                    x.Input.Binding != null);

                IEnumerable<IInputInfo> busSpecific =
                ViolationsController.ViolationSpecificInputs.GetDescendantsAndSelf().Where(x =>
                x.Exists && (x.Input.Utilization & (InputElementUtilization.Value | InputElementUtilization.Visible)) != 0 &&
                    x.Input.Binding != null);

                return common.Except(busSpecific);
            }
        }

        #endregion

        #region Data object methods
        /// <summary>
        /// Requires a current officer and throws InvalidOperationException without one. The key is
        /// a new GUID in "N" format, which is 32 hex digits with no hyphens.
        /// </summary>
        protected override Incident NewDataObject
        {
            get
            {
                if(CurrentOfficer == null)
                {
                    throw new InvalidOperationException("Officer not set");
                }

                Incident result = Incident.GetTemplate(DataFrameworkObject.ClientTemplateParts);
                result.IncidentKey = Guid.NewGuid().ToString("N");
                result.Officer = CurrentOfficer;
                result.ModifiedBy = CurrentOfficer.UserId;
                result.CreateDate = DateTime.Now;
                // Both casts throw InvalidCastException if the application is not an AppBase or
                // its device is not an IDevice.
                result.Device = (IDevice)((AppBase)Application).CurrentDevice;
                result.Group = CurrentOfficer.PrimaryGroup;

                return result;
            }
        }

        /// <summary>
        /// Remembers the selected violation and puts it back in the finally, even if the base write
        /// throws. Building tickets in UpdateDataObject steps SelectedViolation through every
        /// violation, and without this the user's selection would be left on the last one.
        /// </summary>
        protected override IAsyncResult BeginWrite(Incident dataObject, AsyncCallback callback, object state)
        {
            IAsyncResult result;
            Violation selectedViolation = ViolationsController.SelectedViolation;
            try
            {
                result = base.BeginWrite(dataObject, callback, state);
            }
            finally
            {
                ViolationsController.SelectedViolation = selectedViolation;
            }

            return result;
        }

        /// <summary>
        /// The violations page's Print button calls "PrintTickets".
        /// </summary>
        protected override object InvokeFunction(string method, params object[] parameters)
        {
            // Every other function name goes to the base; printing returns null because the button
            // needs no result.
            if (method != "PrintTickets") return base.InvokeFunction(method, parameters);
            Print();
            return null;
        }

        protected virtual void CleanupRacialProfileSearches(Incident incident)
        {
            // Drops each search whose IsConducted is false or unset, keeping only searches marked
            // as conducted.
            incident.RacialProfile.Searches.RemoveAll(x => !x.IsConducted.GetValueOrDefault());
        }

        #region Apply default/bound values methods

        /// <summary>
        /// The position is requested after the defaults are in place; it arrives later through
        /// OnGpsPositionReceived.
        /// </summary>
        protected override void OnApplyDefaultValues()
        {
            base.OnApplyDefaultValues();
            GetGpsPositionAsync();
        }

        /// <summary>
        /// Ignored while no incident is open. The page is flagged changed only when ModuleManager
        /// already holds this incident, so a position for an incident it does not hold is stored
        /// without marking the page.
        /// </summary>
        protected override void OnGpsPositionReceived(ICoordinates value)
        {
            if(DataObject != null)
            {
                DataObject.Longitude = value.Longitude;
                DataObject.Latitude = value.Latitude;
                if(SelectedPage != null && ModuleManager.Contains(DataObject))
                {
                    SelectedPage.IsChanged = true;
                }
            }
        }

        protected override void Open(Incident value, bool isNew)
        {
            base.Open(value, isNew);
            // A stored incident's tickets come back as its violations.
            if (!isNew) ViolationsController.Load(value);
        }

        protected override void OnLoadBoundValues()
        {
            // Runs before the base load so that the shared violation values found on later tickets
            // are already in the incident when the inputs read their bound values.
            UpdateFirstTicketFromOtherCommonViolationsInputs(DataObject);

            base.OnLoadBoundValues();

            if(DataObject.Tickets.Count == 1 && DataObject.Tickets[0].OrdinanceSafe == null)
            {
                // No violations - must have cleared
                ViolationsController.ViolationSpecificInputs.ResetValue();
            }
        }

        #endregion

        /// <summary>
        /// Writes the inputs into the incident in a fixed order: one ticket per violation, then
        /// juvenile, parent address, admin fee, vehicle, racial profile and empty attachments. The
        /// base update runs last, on the finished incident.
        /// </summary>
        protected override void UpdateDataObject([NotNull] Incident dataObject)
        {
            if(dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            if(Violations.Count > 0)
            {
                UpdateFirstTicketFromCommonViolationsInputs(dataObject);

                IEnumerable<IInputInfo> binaryAdditionalContexts =
                    ViolationsController.ViolationSpecificInputs.GetDescendantsAndSelf().
                        Where(x => x.Input.Binding != null);

                // Only type converters that implement IAdditionalContext<Violation> need to know
                // which violation is being written.
                IAdditionalContext<Violation>[] contexts = binaryAdditionalContexts.Select(x => x.TypeConverter).OfType<IAdditionalContext<Violation>>().ToArray();

                // The first ticket acts as the template: it is marked active before cloning so
                // every clone starts active, then the list is emptied.
                Vellalor.digiTICKET.Data.DataFramework.Ticket ticket = dataObject.Tickets[0];
                ticket.Active = true;
                dataObject.Tickets.Clear();

                // Walking the violations in reverse while inserting at index 0 keeps the tickets
                // in violation order. For violations A, B, C the loop handles C, B, A and leaves
                // tickets A, B, C.
                foreach(Violation item in Violations.Reverse())
                {
                    // The additional-context type converters read the violation
                    // being processed, so they are pointed at it before that violation's values
                    // are written to its ticket.
                    contexts.ForEach(q => q.AdditionalContext = item);
                    Vellalor.digiTICKET.Data.DataFramework.Ticket newTicket = ticket.Clone();
                    dataObject.Tickets.Insert(0, newTicket);
                    //Updating the source is required to ensure the indexes resolve.
                    ViolationsController.SelectedViolation = item;
                    // SelectedViolation is already this item here, so the indexed paths written by
                    // the snapshot land on this item's ticket.
                    item.UpdateSourceFromSnapshot(newTicket);
                    UpdateTicketFromViolation(item, newTicket);
                    // Links the violation to the ticket just built from it.
                    item.Ticket = newTicket;
                }

                // Detaches the converters from the last violation once every ticket
                // has been built.
                contexts.ForEach(q => q.AdditionalContext = null);
            }
            else
            {
                // With no violations the single template ticket stays, but its violation values
                // are cleared.
                ClearViolationValues(dataObject.Tickets[0]);
            }

            dataObject.Defendant.IsJuvenile = IsJuvenile;

            bool result;
            // For a juvenile whose parent is marked as sharing the address, the defendant's
            // address is copied onto the parent's; if the flag has no value, nothing is copied.
            if(IsJuvenile &&
                IncidentInputs.Defendant.Parent.Address.IsSame.TryGetValue(out result) &&
                result)
            {
                dataObject.Defendant.Address.CopyTo(dataObject.Defendant.Parent.Address);
            }

            dataObject.AdminFee = GetAdminFee(dataObject);

            // An unchecked vehicle-involved box removes the vehicle entirely. Otherwise, if the
            // owner is marked as the defendant, the defendant's name is copied to the registered
            // owner.
            if(IsVehicleInvolvedChecked == false)
            {
                dataObject.Vehicle = null;
            }
            else if(IncidentInputs.Vehicle.Owner.IsDefendant.TryGetValue(out result) &&
                result)
            {
                dataObject.Defendant.CopyNameTo(dataObject.Vehicle.RegisteredOwner);
            }

            // The search cleanup runs only for customers using racial profiling and only when the
            // profile and its search list both exist.
            if(CustomerUsesRacialProfile)
            {
                if(dataObject.RacialProfile != null && dataObject.RacialProfile.Searches != null)
                {
                    CleanupRacialProfileSearches(dataObject);
                }
            }

            // Empty binary entries are stripped from every attachment collection, including the
            // defendant's fingerprints, before the base update.
            RemoveEmptyBinaryObjects(dataObject.Photos);
            RemoveEmptyBinaryObjects(dataObject.Sketches);
            RemoveEmptyBinaryObjects(dataObject.VoiceNotes);
            RemoveEmptyBinaryObjects(dataObject.Defendant.Fingerprints);

            base.UpdateDataObject(dataObject);
        }

        /// <summary>
        /// Each shared input writes its current value into the incident through its own binding.
        /// The first value that cannot be written throws InvalidOperationException naming that
        /// input.
        /// </summary>
        private void UpdateFirstTicketFromCommonViolationsInputs(Incident incident)
        {
            foreach(IInputInfo info in CommonViolationInputs)
            {
                if(!info.TrySetValue(incident, info.Value ))
                {
                    throw new InvalidOperationException(string.Format("Unable to update data object with input '{0}'", info.Name));
                }
            }
        }

        /// <summary>
        /// For each shared input, it looks through tickets 1 onward for the first non-null value
        /// and writes it into the incident. Each ticket is placed alone in a temporary incident, so
        /// the binding path, evaluated against an incident, reads that ticket. For tickets T0, T1,
        /// T2 where T1 has no value and T2 has "X", "X" is written and the search for that input
        /// stops.
        /// </summary>
        private void UpdateFirstTicketFromOtherCommonViolationsInputs(Incident incident)
        {
            foreach(IInputInfo info in CommonViolationInputs)
            {
                IDataBindingPath path = info.Input.Binding.Path;
                for ( int i = 1; i < incident.Tickets.Count; i++)
                {
                    Incident wrapped = new Incident();
                    wrapped.Tickets.Clear();
                    wrapped.Tickets.Add(incident.Tickets[i]);
                    object value = null;
                    bool updated = false;
                    if ( path.TryGetValue(wrapped, out value) && value != null )
                    {
                        // A value that cannot be written back throws InvalidProgramException
                        // naming the input.
                        if (!path.TrySetValue(incident, value))
                        {
                            throw new InvalidProgramException(string.Format("Unable to update data object with input '{0}'", info.Name));
                        }
                        updated = true;
                    }
                    wrapped.Tickets.Clear();
                    ((IChildOf<Incident>)incident.Tickets[i]).SetParent(incident);
                    if ( updated )
                        break;
                }                
            }
        }

        #endregion

        #region Common wrap methods

        /// <summary>
        /// This module shows no header; returning false tells the caller none was created.
        /// </summary>
        protected override bool TryCreateHeader(ViewContext context, out Control result)
        {
            result = null;
            return false;
        }

        /// <summary>
        /// Keeps any base toolbar items and appends the scofflaw button. It always returns true, so
        /// the button appears even when the base supplies nothing.
        /// </summary>
        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            IEnumerable<IVisualToolItem> items;
            result = (base.TryCreateToolBarItems(context, out items) ? items : Enumerable.Empty<IVisualToolItem>())
                .Concat(new[] { VisualToolItemFactory.CreateButton(context, null, SHOW_SCOFFLAW_LOOKUP_TEXT, new DelegateCommand(ShowScofflawLookup), true) }).ToList();
            return true;
        }

        /// <summary>
        /// Looks the defendant entered so far up among the device's repeat offenders and shows the matches.
        /// </summary>
        private void ShowScofflawLookup()
        {
            try
            {
                // The incident is updated from the inputs first so the lookup matches on what has
                // been entered so far. Any failure goes to ExceptionHandler instead of out of the
                // command.
                UpdateDataObject(DataObject);
                new ScofflawDefendantController().TryDisplayMatches(DataObject, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        #endregion

        #region ITask - methods/properties

        /// <summary>
        /// Closing needs a completed incident with no unsaved page changes.
        /// </summary>
        protected override bool CanClose
        {
            get
            {
                return IsComplete && !Pages.IsChanged;
            }
        }

        /// <summary>
        /// Completion is allowed while finalizing, or once the user reaches the completion page.
        /// </summary>
        protected override bool CanComplete
        {
            get
            {
                return IsFinalizing || SelectedPage == CompletePage;
            }
        }

        /// <summary>
        /// Deleting is blocked while the incident is being finalized.
        /// </summary>
        protected override bool CanDelete
        {
            get
            {
                return !IsFinalizing;
            }
        }

        /// <summary>
        /// Only an incomplete incident can be paused.
        /// </summary>
        protected override bool CanPause
        {
            get
            {
                return !IsComplete;
            }
        }

        /// <summary>
        /// Printing is allowed whenever the violations controller says its tickets can print.
        /// </summary>
        protected override bool CanPrint
        {
            get
            {
                return ViolationsController.CanPrint;
            }
        }

        /// <summary>
        /// Ticket lookup is offered only on the violation page while the violation list is not
        /// locked.
        /// </summary>
        protected virtual bool CanShowTicketLookup
        {
            get
            {
                return SelectedPage == ViolationPage && !IncidentInputs.Violation.Violations.IsLocked;
            }
        }

        /// <summary>
        /// The comments page counts as the completion page unless a derived module overrides this.
        /// </summary>
        protected virtual Page CompletePage
        {
            get
            {
                return IncidentInputs.Comments.Page;
            }
        }

        protected override IAssociatedItemProvider<IInputElement, ViewContext, Control> ComplexControlProvider
        {
            get
            {
                EnsureComplexViewProvider();
                return _ComplexViewProvider;
            }
        }

        /// <summary>
        /// Falls back to the current time when no incident date and time has been entered, which
        /// also affects IsJuvenile.
        /// </summary>
        protected DateTime IncidentDate
        {
            get
            {
                DateTime result;
                if(!IncidentInputs.IncidentDateTime.TryGetValue(out result))
                {
                    result = DateTime.Now;
                }

                return result;
            }
        }

        /// <summary>
        /// The defendant is juvenile when their birth date plus JuvenileYears falls after the
        /// incident date. If that anniversary falls on the incident date, the comparison is equal
        /// and the defendant is not juvenile; a day later, they would be. With no birth date
        /// entered, the result is false.
        /// </summary>
        protected virtual bool IsJuvenile
        {
            get
            {
                DateTime value;
                return
                    IncidentInputs.Defendant.DateOfBirth.TryGetValue(out value) && 
                    value.AddYears(JuvenileYears).CompareTo(IncidentDate) > 0;
            }
        }

        protected bool IsParkingChecked
        {
            get
            {
                return IncidentInputs.Violation.IsParking.Value;
            }
        }

        protected bool IsVehicleInvolvedChecked
        {
            get
            {
                return IncidentInputs.Vehicle.IsInvolved.Value;
            }
        }

        /// <summary>
        /// The age threshold used by IsJuvenile; derived modules may return another age.
        /// </summary>
        protected virtual int JuvenileYears
        {
            get
            {
                return 18;
            }
        }

        /// <summary>
        /// The incident handled before the current one, taken from PreviousDataObject.
        /// </summary>
        protected Incident PreviousIncident
        {
            get
            {
                return PreviousDataObject;
            }
        }
        #endregion
}
}
