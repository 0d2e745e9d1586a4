/*
 * Copies decoded scan results (driver licence, vehicle, registration, state decal, VIN and plate)
 * into the incident's input fields, and decides which page starts validation and what happens when
 * the page changes. It also handles show, hide, exit and logout prompts, and loads and unloads the
 * module's controls. OnLoading builds the data entry control and IncidentInputs before
 * base.OnLoading, then the violation list, signature and lazily created controls; OnUnloading
 * tears them down in roughly reverse order. One Violations collection is shared by reference by
 * ViolationList, PrintList and Signature, so LoadViolationList must run before LoadSignature.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.MenuedControl;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.StateDecal;
using Vellalor.digiTICKET.Decoding.Tag;
using Vellalor.digiTICKET.Decoding.Vehicle;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Modules.DataTemplates;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Modules.Ticket.Controls;
using Vellalor.digiTICKET.Modules.Ticket.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations;
using Vellalor.digiTICKET.Modules.Utils;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.Ticket
{
    public abstract partial class Module : Module<Incident>, ITicketModule
    {
        #region Maps to

        /// <summary>
        /// Maps to Person Exists and ImplementedObject.Person IdNumber, IssuingState, Class
        /// </summary>
        /// <returns>True if the fields changed</returns>
        protected virtual bool OnScan(IDecodedOperator decodedOperator)
        {
            // Accumulates whether any field took a scanned value; each later line writes the call
            // before "|| didScan" so every TrySetScannedValue still runs after the flag is already
            // true.
            var didScan = false;

            if (decodedOperator != null)
            {
                // Seeds the flag from the defendant-level overload; the licence-specific fields
                // below are then OR-ed in.
                didScan = OnScan(IncidentInputs.Defendant, decodedOperator);

                //Driver Lic
                if (decodedOperator.ExpirationDate.HasValue)
                {
                    // Month and year are stored in separate inputs; an expiry in month 3 sets
                    // Month to 3 and Year to the date's four-digit year, and a missing expiry
                    // leaves both untouched.
                    didScan = IncidentInputs.DriverLicense.Expiration.Month.TrySetScannedValue(decodedOperator.ExpirationDate.Value.Month) || didScan;
                    didScan = IncidentInputs.DriverLicense.Expiration.Year.TrySetScannedValue(decodedOperator.ExpirationDate.Value.Year) || didScan;
                }
                didScan = IncidentInputs.DriverLicense.Number.TrySetScannedValue(decodedOperator.IdNumber) || didScan;
                didScan = IncidentInputs.DriverLicense.State.TrySetScannedValue(decodedOperator.Issuer) || didScan;
                
                // Both the container and its Codes must be non-null; if either is missing the
                // endorsement input keeps its current value and adds nothing to the flag.
                if (decodedOperator.Endorsements != null && decodedOperator.Endorsements.Codes != null)
                {
                    didScan = IncidentInputs.DriverLicense.Endorsement.TrySetScannedValue(decodedOperator.Endorsements.Codes) || didScan;
                }
                
                if (decodedOperator.Restrictions != null && decodedOperator.Restrictions.Codes != null)
                {
                    didScan = IncidentInputs.DriverLicense.Restriction.TrySetScannedValue(decodedOperator.Restrictions.Codes) || didScan;
                }

                if (decodedOperator.Class != null && decodedOperator.Class.Codes != null)
                {
                    didScan = IncidentInputs.DriverLicense.Class.TrySetScannedValue(decodedOperator.Class.Codes) || didScan;
                }
            }

            return didScan;
        }

        /// <summary>
        /// Maps to ImplementedObject.Vehicle VIN, YearOfMake, Model, BodyStyle, Color, LicenseTag, LicenseState
        /// </summary>
        /// <returns>True if the fields changed</returns>
        protected virtual bool OnScan(IDecodedVehicle decodedVehicle)
        {
            var didScan = false;

            if (decodedVehicle != null)
            {
                if (decodedVehicle.VIN != null)
                {
                    // The VIN result is assigned directly because didScan is still false here; a
                    // null VIN object skips this field but the remaining vehicle fields are still
                    // tried.
                    didScan = IncidentInputs.Vehicle.VIN.TrySetScannedValue(decodedVehicle.VIN.Vin);
                }
                didScan = IncidentInputs.Vehicle.Make.TrySetScannedValue(decodedVehicle.Make) || didScan;
                didScan = IncidentInputs.Vehicle.ModelYear.TrySetScannedValue(decodedVehicle.ModelYear) || didScan;

                didScan = IncidentInputs.Vehicle.Tag.Number.TrySetScannedValue(decodedVehicle.PlateNumber) || didScan;

                didScan = IncidentInputs.Vehicle.Model.TrySetScannedValue(decodedVehicle.Model) || didScan;
                didScan = IncidentInputs.Vehicle.Color.TrySetScannedValue(decodedVehicle.Color) || didScan;
                didScan = IncidentInputs.Vehicle.Style.TrySetScannedValue(decodedVehicle.BodyStyle) || didScan;
            }

            return didScan;
        }

        /// <summary>
        /// Maps to ImplementedObject.Vehicle VIN, YearOfMake, Model, BodyStyle, Color, LicenseTag, LicenseState, OwnerExists OwnerName, OwnerAddress
        /// </summary>
        /// <returns>True if the fields changed</returns>
        protected virtual bool OnScan(IDecodedVehicleRegistration decodedVehicleRegistration)
        {
            var didScan = false;

            if (decodedVehicleRegistration != null)
            {
                // Name and address results are kept separately because the offer to copy them to
                // the defendant is made only when both came from this scan.
                var nameChanged = false;
                var addressChanged = false;
                if (decodedVehicleRegistration.Owner != null)
                {
                    nameChanged = OnScan(IncidentInputs.Vehicle.Owner.Name, decodedVehicleRegistration.Owner.Name);
                    addressChanged = OnScan(IncidentInputs.Vehicle.Owner.Address, decodedVehicleRegistration.Owner.Address);
                }

                didScan = nameChanged || addressChanged;
                // The cast selects the vehicle overload; without it the call would bind to this
                // same method and recurse forever.
                didScan = OnScan((IDecodedVehicle)decodedVehicleRegistration) || didScan;

                // Registration state and expiry are mapped here rather than in the vehicle
                // overload because only the registration carries them.
                didScan = IncidentInputs.Vehicle.Tag.State.TrySetScannedValue(decodedVehicleRegistration.RegState) || didScan;
                if (decodedVehicleRegistration.ExpDate.HasValue)
                {
                    didScan = IncidentInputs.Vehicle.Tag.Expiration.Month.TrySetScannedValue(decodedVehicleRegistration.ExpDate.Value.Month) || didScan;
                    didScan = IncidentInputs.Vehicle.Tag.Expiration.Year.TrySetScannedValue(decodedVehicleRegistration.ExpDate.Value.Year) || didScan;
                }

                // Example: if the defendant has neither a name nor an address, both flags below
                // become true and "Copy Both..." is asked; if the defendant has no name but an
                // address approximately equal to the owner's, only the name is offered.
                if (nameChanged && addressChanged)
                {
                    var emptyName = IncidentInputs.Defendant.Name.ValuesAreEmptyOrDefault;
                    var emptyAddress = IncidentInputs.Defendant.Address.ValuesAreEmptyOrDefault;

                    var nameSimilar = false;
                    var addressSimilar = false;

                    // Offering the name requires an empty defendant name and no conflicting
                    // defendant address: either the address is empty or it roughly matches the
                    // owner's address.
                    if (emptyName)
                    {
                        nameSimilar = emptyAddress || ScannedValueHelper.ApproximatelyEquals(IncidentInputs.Vehicle.Owner.Address, IncidentInputs.Defendant.Address);
                    }

                    // Symmetric to the name rule: offering the address requires an empty defendant
                    // address and either an empty name or one roughly matching the owner's name.
                    if (emptyAddress)
                    {
                        addressSimilar = emptyName || ScannedValueHelper.ApproximatelyEquals(IncidentInputs.Vehicle.Owner.Name, IncidentInputs.Defendant.Name);
                    }

                    if (nameSimilar || addressSimilar)
                    {
                        // Owner is known to be non-null here because both change flags can be true
                        // only inside the Owner check above; the results of these defendant copies
                        // are not folded into didScan.
                        if (OnConfirmScanToAlternateInputs(nameSimilar, addressSimilar))
                        {
                            if (nameSimilar)
                            {
                                OnScan(IncidentInputs.Defendant.Name, decodedVehicleRegistration.Owner.Name);
                            }
                            if (addressSimilar)
                            {
                                OnScan(IncidentInputs.Defendant.Address, decodedVehicleRegistration.Owner.Address);
                            }
                        }
                    }
                }
            }

            return didScan;
        }

        /// <summary>
        /// Returns false without prompting when neither flag is set; otherwise the question text
        /// names what would be copied, and only a Yes answer yields true.
        /// </summary>
        protected virtual bool OnConfirmScanToAlternateInputs(bool populateName, bool populateAddress)
        {
            var result = false;

            if (populateName || populateAddress)
            {
                string text;
                if (populateName && populateAddress)
                {
                    text = "Copy Both...";
                }
                else if (populateName)
                {
                    text = "Copy Name...";
                }
                else
                {
                    text = "Copy Address...";
                }

                if (MessageHandler.ShowQuestion(text, "Copy Information", QuestionType.YesNo) == QuestionResult.Yes)
                {
                    result = true;
                }
            }

            return result;
        }

        protected virtual bool OnScan(IDecodedStateDecal decodedStateDecal)
        {
            var didScan = false;

            // RecordNumber gates the whole decal; when it is null no field is touched and the
            // method returns false.
            if (decodedStateDecal.RecordNumber != null)
            {
                var decodedVin = decodedStateDecal.DecodedVin;

                if (decodedVin != null)
                {
                    didScan = IncidentInputs.Vehicle.VIN.TrySetScannedValue(decodedVin.Vin);
                    // The manufacturer is upper-cased before it is stored as the vehicle make.
                    didScan = IncidentInputs.Vehicle.Make.TrySetScannedValue(decodedVin.Manufacturer.ToUpper()) || didScan;

                    // Model year is nullable and only written when the decoder produced one, so an
                    // existing year is not cleared.
                    if (decodedVin.ModelYear.HasValue)
                    {
                        didScan = IncidentInputs.Vehicle.ModelYear.TrySetScannedValue(decodedVin.ModelYear.Value) || didScan;
                    }
                }

                if (decodedStateDecal.ExpDate.HasValue)
                {
                    didScan = IncidentInputs.Vehicle.Tag.Expiration.Month.TrySetScannedValue(decodedStateDecal.ExpDate.Value.Month) || didScan;
                    didScan = IncidentInputs.Vehicle.Tag.Expiration.Year.TrySetScannedValue(decodedStateDecal.ExpDate.Value.Year) || didScan;
                }

                didScan = IncidentInputs.Vehicle.Tag.Number.TrySetScannedValue(decodedStateDecal.PlateNumber) || didScan;
            }

            return didScan;
        }

        /// <summary>
        /// Applies the same VIN, upper-cased make and optional model year mapping as the VIN block
        /// inside the state decal overload.
        /// </summary>
        protected virtual bool OnScan(IDecodedVin decodedVin)
        {
            bool didScan = false;

            if (decodedVin != null)
            {
                didScan = IncidentInputs.Vehicle.VIN.TrySetScannedValue(decodedVin.Vin);
                didScan = IncidentInputs.Vehicle.Make.TrySetScannedValue(decodedVin.Manufacturer.ToUpper()) || didScan;

                if (decodedVin.ModelYear.HasValue)
                {
                    didScan = IncidentInputs.Vehicle.ModelYear.TrySetScannedValue(decodedVin.ModelYear.Value) || didScan;
                }
            }

            return didScan;
        }

        protected virtual bool OnScan(IDecodedTag decodedTag)
        {
            bool didScan = false;

            if (decodedTag != null)
            {
                // Only the plate number is mapped from a tag; its state and expiry are left as
                // they are.
                didScan = IncidentInputs.Vehicle.Tag.Number.TrySetScannedValue(decodedTag.Value);
            }

            return didScan;
        }

        protected virtual bool OnScan(IDecodedDecal decodedDecal)
        { return true; }

        #endregion

        #region Events

        /// <summary>
        /// On success shows a confirmation and resets the on-screen violation list; on failure it
        /// only returns false and shows nothing itself.
        /// </summary>
        private bool AddViolationFromLookup(ViolationDataSnapshot violation)
        {
            var result = this.AddViolation(violation);
            if (result)
            {
                MessageHandler.ShowInfo("Ticket successfully added.", "Ticket Added");
                ViolationList.Reset();
            }

            return result;
        }

        protected void RecordVoiceNote()
        {
            ShowVoiceNotes();
        }

        #endregion

        #region Pages

        /// <summary>
        /// Null when the incident has no signature input, which makes ValidationBeginPage fall back
        /// to FinishedPage.
        /// </summary>
        protected virtual Page SignaturePage
        {
            get
            {
                return IncidentInputs.Signature.Exists ? IncidentInputs.Signature.Page : null;
            }
        }

        protected virtual Page ViolationPage
        {
            get
            {
                return IncidentInputs.Violation.ViolationList.Page;
            }
        }

        protected virtual Page PrintPage
        {
            get
            {
                // Uses the page of the print violation list, or the page of the print button when
                // that is null.
                return IncidentInputs.PrintViolations.Page ?? IncidentInputs.PrintButton.Page;
            }
        }

        protected virtual Page FinishedPage
        {
            get
            {
                return IncidentInputs.Comments.Page;
            }
        }

        protected virtual Page ValidationBeginPage
        {
            get
            {
                // On the Scanner platform validation starts at the signature page, or the finished
                // page when there is no signature; every other platform starts at the finished
                // page.
                return Utilities.AppConfig.CurrentPlatform != Utilities.Platform.Scanner ? FinishedPage : (SignaturePage ?? FinishedPage);
            }
        }

        /// <summary>
        /// Once the current page is at or past the validation start page, every earlier page is
        /// validated before the change; any exception, including a failed validation, is passed to
        /// ExceptionHandler and the method returns false instead of true.
        /// </summary>
        protected override bool OnPageChanging(Page newPage, Page oldPage)
        {
            try
            {
                var currentPageIndex = CurrentPageIndex;

                long index = Pages.IndexOf(ValidationBeginPage);
                // Example: validation starts at index 4 and the user leaves index 5, so pages 0 to
                // 4 are validated; leaving index 3 validates nothing.
                if (currentPageIndex >= index)
                {
                    ValidatePageRange(0, currentPageIndex - 1);
                }

                // The object cast forces a reference comparison and bypasses any == operator
                // defined on Page.
                if ((object)newPage == FinishedPage)
                {
                    // Entering the finished page moves the ticket's lock state to Finished.
                    this.CurrentLockState = TicketLockEvent.Finished;
                }

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
                return false;
            }
        }

        #endregion

        #region Control events

        /// <summary>
        /// Each show builds a new previous-items control, which must happen on the UI thread, and
        /// starts only the scan adapter scanner type.
        /// </summary>
        protected override void OnShow()
        {
            // Get a new previous incident control
            CurrentControl = GetPreviousItemsControl();

            // Turn on the scanner.
            Scanner.Start(ScannerTypes.ScanAdapter);
        }

        /// <summary>
        /// Stops every scanner type, not only the one OnShow started, and drops the current
        /// control.
        /// </summary>
        protected override void OnHide()
        {
            // Stop scanner. Stop listening to all events.
            Scanner.Stop(ScannerTypes.All);
            CurrentControl = null;
        }

        protected override bool GetCanExit()
        {
            try
            {
                // The exact type is compared, so a control derived from TicketDataEntryControl
                // would not block exit; throwing routes the message through ExceptionHandler in
                // the catch, which then returns false.
                if (CurrentControl.GetType() == typeof(TicketDataEntryControl))
                {
                    throw new ValidationException("Ticket in progress. Please finish or cancel existing ticket before exiting.");
                }

                return this.ConfirmLogout();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
                return false;
            }
        }

        /// <summary>
        /// Disconnected with CanLoginDisconnected false asks the user; disconnected but allowed
        /// returns true silently; connected with SyncAtLogin asks with wording chosen by pending
        /// tickets; connected without SyncAtLogin returns true silently.
        /// </summary>
        public override bool ConfirmLogout()
        {
            bool result = true;          

            if (!Network.IsConnected)
            {
                if (!this.ConfigSettings.CanLoginDisconnected.Value)
                {
                    result = MessageHandler.ShowQuestion("The device has lost its connection.  If you continue, a new connection must be established before logging in.  \r\n\r\nAre you sure you want to continue?",
                        "Logout: No Connection Found", QuestionType.YesNo) == QuestionResult.Yes;
                }
            }
            else if (this.ConfigSettings.SyncAtLogin.Value)
            {
                // Any pending previous ticket selects the wording that warns they will be synced.
                if (PreviousTicketsControl.PreviousTickets.Count > 0)
                {
                    result = MessageHandler.ShowQuestion("If you continue, all pending tickets will be synced and the device will need to be in a connected state to log in again.\r\n\r\nAre you sure you want to continue?",
                        "Logout: Tickets Pending", QuestionType.YesNo) == QuestionResult.Yes;
                }
                else
                {
                    result = MessageHandler.ShowQuestion("If you continue, the device will need to be in a connected state to log in again.\r\n\r\nAre you sure you want to continue?",
                        "Logout: Connection Found", QuestionType.YesNo) == QuestionResult.Yes;
                }
            }

            return result;
        }

        /// <summary>
        /// One-shot handler: it detaches itself as soon as the tab control has a parent, so the
        /// photo capture control is added to that parent only once.
        /// </summary>
        private void OnTabControlParentChanged(object sender, EventArgs e)
        {
            if (TabControl.Parent != null)
            {
                TabControl.ParentChanged -= OnTabControlParentChanged;
                if (PhotoCaptureControl != null)
                {
                    TabControl.Parent.Controls.Add(PhotoCaptureControl);
                }
            }
        }

        #endregion

        /// <summary>
        /// Requires Exists as well as a page match, so an absent input never counts as being on a
        /// page.
        /// </summary>
        private static bool PageContainsInput(Page page, IInputInfo input)
        {
            return input.Exists && input.Page == page;
        }

        #region Controls

        protected Controls.ViolationList PrintList { get; private set; }

        protected Controls.Signature Signature { get; private set; }

        /// <summary>
        /// Created on first access through the OnDemand wrapper; valid only between OnLoading and
        /// OnUnloading, because unloading sets the backing field to null.
        /// </summary>
        protected TicketLookup TicketLookup
        {
            get
            {
                return _TicketLookup.Value;
            }
        }

        protected AudioCaptureControl AudioCaptureControl
        {
            get
            {
                return _AudioCaptureControl.Value;
            }
        }

        protected PhotoCaptureControl PhotoCaptureControl
        {
            get
            {
                return _PhotoCaptureControl.Value;
            }
        }

        protected Controls.ViolationList ViolationList { get; private set; }

        #endregion

        #region Incidents

        protected Incident PreviousIncident { get; private set; }

        #endregion

        #region Violations

        protected ObservableCollection<ViolationDataSnapshot> Violations { get; private set; }

        /// <summary>
        /// Derived modules can override this to order violations; the base value null is passed
        /// unchanged to ViolationList.
        /// </summary>
        protected virtual IComparer<ViolationDataSnapshot> ViolationComparer
        {
            get
            {
                return null; 
            }
        }

        #endregion

        #region Voice Notes

        /// <summary>
        /// Reads through to the current ImplementedObject, so the list follows whichever incident
        /// is loaded.
        /// </summary>
        protected IList<VoiceNote> VoiceNotes
        {
            get
            {
                return ImplementedObject.VoiceNotes;
            }
        }

        #endregion

        #region FingerPrints

        protected IList<Fingerprint> FingerPrints
        {
            get
            {
                return ImplementedObject.Defendant.Fingerprints;
            }
        }

        #endregion

        #region Photos

        protected IList<Photo> Photos
        {
            get
            {
                return ImplementedObject.Photos;
            }
        }

        #endregion

        #region Location

        /// <summary>
        /// Location is stored directly on ImplementedObject; only this class can set it.
        /// </summary>
        protected double? Latitude
        {
            get
            {
                return ImplementedObject.Latitude;
            }
            private set
            {
                ImplementedObject.Latitude = value;
            }
        }

        protected double? Longitude
        {
            get
            {
                return ImplementedObject.Longitude;
            }
            private set
            {
                ImplementedObject.Longitude = value;
            }
        }

        protected override DataEntryControlBase DataEntryControl
        {
            get
            {
                return this._DataEntryControl;
            }
        }

        protected AtOrNearEvaluationCollection CurrentAtOrNearEvaluations { get; private set; }

        /// <summary>
        /// Null whenever User is not an Officer.
        /// </summary>
        protected Officer Officer
        {
            get
            {
                return User as Officer;
            }
        }

        #endregion

        #region Data

        protected sealed override string ModuleSettingName
        {
            get
            {
                // Example: platform Scanner with Name "Ticket" gives "Scanner_Ticket_UI"; sealed,
                // but a derived Name still changes the result.
                return string.Format("{0}_{1}_UI", Utilities.AppConfig.CurrentPlatform, Name);
            }
        }

        protected override string Name
        {
            get
            {
                return "Ticket";
            }
        }

        /// <summary>
        /// Virtual so derived modules can add inputs; the base template carries the warning and
        /// grant flags and the first extra violation field.
        /// </summary>
        public virtual DataTemplates.ExternalDataTemplate CreateTicketLookupDataTemplate()
        {
            var dataTemplate = new DataTemplates.ExternalDataTemplate();
            dataTemplate.Add(IncidentInputs.CurrentTicket.IsWarning);
            dataTemplate.Add(IncidentInputs.CurrentTicket.IsGrant);
            dataTemplate.Add(IncidentInputs.Violation.OtherInfo1);
            return dataTemplate;
        }

        public bool CanCreateNew
        {
            get
            {
                return GetCanCreateNew();
            }
        }

        public IncidentInputInfos IncidentInputs { get; private set; }

        #region Record management

        protected override IEnumerable<IDataFramework> RequiredRecordTemplates
        {
            get
            {
                return GetRequiredRecordTemplates();
            }
        }

        /// <summary>
        /// Order of templates: the module's own setting, the print job settings, any configured
        /// additional settings, then one custom lookup per required type key.
        /// </summary>
        private IEnumerable<IDataFramework> GetRequiredRecordTemplates()
        {
            var list = new List<IDataFramework> { new Setting { Name = this.ModuleSettingName } };

            list.AddRange(TicketPrintJobProvider.SettingNames.Select(x => new Setting { Name = x }));

            list.AddRange(this.ConfigSettings.AdditionalSettings.Value.Select(x => new Setting { Name = x }));

            // Resolves the parameter category for CustomLookup's Type once, so each required key
            // can be looked up in it inside the loop.
            string categoryName = Parameter.GetParameterCategory<CustomLookup>("Type");

            foreach (var uniqueTypeKey in this.RequiredCustomLookupTypeKeys)
            {
                list.Add(new CustomLookup
                {
                    Type = Parameter.Lookup(categoryName, uniqueTypeKey)
                });
            }

            return list;

        }

        #endregion

        #endregion

        #region Loading

        protected override void OnLoading()
        {
            // The data entry control and IncidentInputs must exist before base.OnLoading;
            // LoadViolationList must precede LoadSignature because the signature control takes the
            // Violations collection created there.
            this._DataEntryControl = new TicketDataEntryControl(this);
            this.IncidentInputs = LoadIncidentInputs();
            
            base.OnLoading();

            LoadLocationEvaluations();

            LoadViolationList();
            
            LoadSignature();

            LoadTicketLookup();

            LoadPhotoCapture();

            LoadFingerprintCapture();

            LoadAudioCaptureControl();
        }

        /// <summary>
        /// Releases resources in roughly reverse load order; base.OnUnloading runs while
        /// IncidentInputs and the data entry control still exist, and they are cleared only after
        /// it.
        /// </summary>
        protected override void OnUnloading()
        {
            UnloadAudioCaptureControl();

            UnloadFingerprintCapture();

            UnloadPhotoCapture();

            UnloadTicketLookup();

            UnloadSignature();

            UnloadViolationList();
            
            UnloadLocationEvaluations();

            base.OnUnloading();

            UnloadIncidentInputs();

            this.DataEntryControl.Dispose();
            this._DataEntryControl = null;

            this.PreviousIncident = null;
        }

        protected virtual IncidentInputInfos LoadIncidentInputs()
        {
            return new IncidentInputInfos(this);
        }

        protected virtual void UnloadIncidentInputs()
        {
            this.IncidentInputs = null;
        }

        #region At/Near Evaluation

        private void LoadLocationEvaluations()
        {
        }

        private void UnloadLocationEvaluations()
        {
            // Disposes and clears the evaluation collection only when one was assigned.
            if (this.CurrentAtOrNearEvaluations != null)
            {
                this.CurrentAtOrNearEvaluations.Dispose();
                this.CurrentAtOrNearEvaluations = null;
            }
        }

        #endregion

        #region ViolationList

        /// <summary>
        /// One collection instance is handed to the violation list, the print list and the
        /// signature, so a change made through any of them is seen by all.
        /// </summary>
        private void LoadViolationList()
        {
            // Create objects
            this.Violations = new ObservableCollection<ViolationDataSnapshot>();

            // Setup Ticket configuration
            this.ViolationList = (Controls.ViolationList)IncidentInputs.Violation.ViolationList.Control;
            // The add button is shown only on the Scanner platform.
            this.ViolationList.AddButtonVisible = Utilities.AppConfig.CurrentPlatform == Platform.Scanner;
            this.ViolationList.ViolationComparer = this.ViolationComparer;
            this.ViolationList.Violations = this.Violations;

            // Setup printing configuration
            var printInput = IncidentInputs.PrintViolations;
            if (printInput.Exists)
            {
                // PrintList stays null when there is no print input, so any use of it must check
                // for null first.
                this.PrintList = (Controls.ViolationList)printInput.Control;
                this.PrintList.Violations = this.Violations;
            }
            else
            {
                this.PrintList = null;
            }
        }

        private void UnloadViolationList()
        {
            // Destroy the lists
            this.Violations = null;

            // Destroy inputs.  The lists are not destroyed -- we just lose all references to them 
            this.ViolationList = null;
            this.PrintList = null;
        }

        #endregion

        #region Signature

        protected virtual void LoadSignature()
        {
            var signatureInput = IncidentInputs.Signature;

            // Without a signature input, Signature is not assigned here and stays null.
            if (signatureInput.Exists)
            {
                this.Signature = (Controls.Signature)signatureInput.Control;
                this.Signature.Violations = this.Violations;
                this.Signature.StaticTextNormal = GetSignatureTextNormal();
                this.Signature.StaticTextBold = GetSignatureTextBold();
            }
        }

        protected virtual void UnloadSignature()
        {
            if (this.Signature != null)
            {
                this.Signature.Dispose();
                this.Signature = null;
            }
        }

        #endregion

        #region Ticket Lookup

        private void LoadTicketLookup()
        {
            // Keeps an existing wrapper so repeated loads do not replace an already created
            // lookup.
            if (this._TicketLookup == null)
            {
                this._TicketLookup = new OnDemand<TicketLookup>(
                    CreateTicketLookup);
            }
        }

        private void UnloadTicketLookup()
        {
            // Only a created lookup is disposed; ValueKnown is tested before Value is read.
            if (this._TicketLookup.ValueKnown && this._TicketLookup.Value != null)
            {
                this._TicketLookup.Value.Dispose();
            }

            this._TicketLookup = null;
        }

        #endregion

        #region PhotoCapture

        private void LoadPhotoCapture()
        {
            if (this._PhotoCaptureControl == null)
            {
                this._PhotoCaptureControl = new OnDemand<PhotoCaptureControl>(
                    CreatePhotoCaptureControl);
            }
        }

        private void UnloadPhotoCapture()
        {
            // The completion handler is detached before disposal so the disposed control keeps no
            // reference to this module.
            if (this._PhotoCaptureControl.ValueKnown && this._PhotoCaptureControl.Value != null)
            {
                this._PhotoCaptureControl.Value.PhotoCaptureCompleted -= OnPhotoCaptureCompleted;
                this._PhotoCaptureControl.Value.Dispose();
            }
            this._PhotoCaptureControl = null;
        }

        #endregion

        #region AudioCapture

        private void LoadAudioCaptureControl()
        {
            // Creates the wrapper only when none exists, matching the guards used for the other
            // lazy controls.
            this._AudioCaptureControl = this._AudioCaptureControl ?? new OnDemand<AudioCaptureControl>(
                CreateAudioCaptureControl
            );
        }

        private void UnloadAudioCaptureControl()
        {
            // Also checks the wrapper itself for null, so unloading works even if
            // LoadAudioCaptureControl never ran.
            if (this._AudioCaptureControl != null && this._AudioCaptureControl.ValueKnown && this._AudioCaptureControl.Value != null)
            {
                this._AudioCaptureControl.Value.Dispose();
            }

            this._AudioCaptureControl = null;
        }

        #endregion

        #endregion

        #region Control Creation

        public override MenuedUserControlBase GetPreviousItemsControl()
        {
            // Must be called on the UI thread; any other thread gets an InvalidOperationException
            // rather than a control.
            if (UiThread.InvokeRequired)
            {
                throw new InvalidOperationException("GetPreviousItemsControl call on non-ui thread");
            }

            return new PreviousTicketsControl(this);
        }

        /// <summary>
        /// Virtual factory so derived modules can supply their own lookup panel for the given data
        /// template.
        /// </summary>
        protected virtual TicketLookupPanel GetTicketLookupPanel(ExternalDataTemplate dataTemplate)
        {
            return new TicketLookupPanel(this, dataTemplate);
        }

        #endregion
    }
}
