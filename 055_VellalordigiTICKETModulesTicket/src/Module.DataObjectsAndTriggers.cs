/*
 * Runs the ticket module's data-object lifecycle and the named field triggers that the entry form
 * fires. OnNew and OnEdit set ImplementedObject as the incident being worked on. OnPause, OnSave
 * and OnPrintOnSave share one path: UpdateIncident, backup, local save, add to the
 * previous-tickets list, then keep a copy without binary data in PreviousIncident. Photo and
 * voice-note capture controls write their results back into the Photos and VoiceNotes collections.
 * TriggerFired maps a method name and optional check value to the trigger handlers, several of
 * which set alerts, required flags and default values on IncidentInputs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Common;
using Vellalor.digiTICKET.Common.ExtensionMethods;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.digiToolStrip;
using Vellalor.digiTICKET.Controls.MenuedControl;
using Vellalor.digiTICKET.Controls.DataEntry;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Crs;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Essentials;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.Generic;
using Vellalor.digiTICKET.Data.AggregationFramework;
using Vellalor.digiTICKET.Data.ValidationFramework.RuleManagement;
using Vellalor.digiTICKET.Localization;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.FingerprintCapture;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Modules.Ticket.Controls;
using Vellalor.digiTICKET.Modules.Ticket.Generators;
using Vellalor.digiTICKET.Modules.Ticket.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Utils;
using Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations;
using Vellalor.digiTICKET.Modules.Ticket.Validation;
using Vellalor.digiTICKET.Modules.Ticket.Validation.Rules;
using Vellalor.digiTICKET.Modules.Ticket.ViewModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.CrossThreadAccess;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Facades;
using Vellalor.digiTICKET.Utilities.Keyboards;
using Vellalor.digiTICKET.Utilities.Parsing;
using Vellalor.digiTICKET.Data.Gpsd;
using EnumerableExtension = Vellalor.digiTICKET.Common.ExtensionMethods.EnumerableExtension;
using EnumerableInterfaceExtension = Vellalor.digiTICKET.Common.ExtensionMethods.EnumerableInterfaceExtension;
using EnumerableNotifyPropertyChangedExtension = Vellalor.digiTICKET.Data.DataFramework.Supporting.EnumerableNotifyPropertyChangedExtension;
using StringGenericExtension = Vellalor.digiTICKET.Common.ExtensionMethods.StringGenericExtension;
using ViolationList = Vellalor.digiTICKET.Modules.Ticket.Controls.ViolationList;

namespace Vellalor.digiTICKET.Modules.Ticket
{
    public abstract partial class Module : Vellalor.digiTICKET.Modules.Module<Incident>, ITicketModule
    {
        #region Protected methods
        #region Module Componentmethods

        protected void ShowPhotoCapture()
        {
            // The before-show hook runs first so that it can prepare state before the capture
            // control is displayed.
            OnBeforeShowPhotoCapture();
            PhotoCaptureControl.Show();
        }

        /// <summary>
        /// Handles both a capture error and a success. An exception thrown while storing the photo
        /// is routed to the same handler as a capture error.
        /// </summary>
        private void OnPhotoCaptureCompleted(object sender, ResultEventArgs<byte[]> e)
        {
            var exception = e.Error;

            if (exception == null)
            {
                try
                {
                    // A null result without an error leaves the existing photos untouched. A
                    // non-null result replaces them, so at most one photo is kept.
                    if (e.Result != null)
                    {
                        Photos.Clear();
                        Photos.Add(new Photo
                        {
                            Value = e.Result
                        });
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }

            if (exception != null)
            {
                ExceptionHandler.Handle(exception);
            }

            // This runs whether or not an error occurred, so the after-hide hook pairs with every
            // completed capture.
            OnAfterHidePhotoCapture();
        }

        protected ViolationList GetViolationList()
        {
            return ViolationList;
        }

        protected void ClearSignature()
        {
            Signature.Clear();
        }

        protected void ClearViolationList()
        {
            ViolationList.Clear();

            // PrintList may be null here, so it is only cleared when present.
            if (PrintList != null)
            {
                PrintList.Clear();
            }
        }

        protected void ShowFingerprintCapture()
        {
            OnBeforeShowFingerprintCapture();
        }

        protected void ShowTicketLookup()
        {
            // The warning is reset before the modal lookup opens.
            ViolationList.ResetWarning();
            TicketLookup.ShowDialog();
        }

        protected void ShowVoiceNotes()
        {
            OnBeforeShowVoiceNotes();
            // Existing notes are loaded before the change handler is attached. Otherwise each
            // preloaded note would be added to VoiceNotes a second time.
            foreach (var voiceNote in VoiceNotes.Where(x => x.HasBinaryData))
            {
                AudioCaptureControl.Add(voiceNote.Value.AsStream());
            }

            // The handler is attached only while the dialog is open, so changes made to the
            // control outside ShowVoiceNotes do not reach VoiceNotes.
            AudioCaptureControl.CollectionChanged += OnAudioCaptureControlCollectionChanged;
            AudioCaptureControl.ShowDialog();
            AudioCaptureControl.CollectionChanged -= OnAudioCaptureControlCollectionChanged;
        }

        /// <summary>
        /// Mirrors additions and removals in the audio control into VoiceNotes. A Reset action is
        /// ignored, so clearing the control leaves the saved notes in place.
        /// </summary>
        private void OnAudioCaptureControlCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                return;
            }

            if (e.OldItems != null)
            {
                foreach (AudioCaptureControl.AudioCaptureItem item in e.OldItems)
                {
                    var byteArray = item.Value.ToByteArray();
                    // A removed item is matched to a note by comparing byte content, not by
                    // reference. When two notes hold identical audio, each removal deletes only
                    // the first match.
                    var match = VoiceNotes.FirstOrDefault(x => x.Value != null && x.Value.SequenceEqual(byteArray));
                    if (match != null)
                    {
                        VoiceNotes.Remove(match);
                    }

                }
            }

            if (e.NewItems != null)
            {
                foreach (AudioCaptureControl.AudioCaptureItem item in e.NewItems)
                {
                    // New recordings are not tied to any template part, so they are stored as
                    // TemplateParts.Unknown.
                    VoiceNotes.Add(new VoiceNote(TemplateParts.Unknown) { Value = item.Value.ToByteArray() });
                }
            }
        }

        #endregion
        #region DataObjects
        #region Reset

        /// <summary>
        /// No state is cleared at this level.
        /// </summary>
        protected override void OnReset()
        {
        }

        #endregion

        #region New
        
        protected override void OnNew()
        {
            // The new incident is built for the current officer. The GPS lookup is started right
            // after, so the position can be filled in for this incident.
            ImplementedObject = IncidentHelper.CreateNewIncident(Officer);
            GetGpsPositionAsync();

        
            if (IncidentInputs.PhotoButton.Exists)
            {
                IncidentInputs.PhotoButton.IsEditable = true;
            }

            CancelButton.Enabled = true;
        }

        #endregion
        #region Edit

        protected override void OnEdit(Incident dataObject)
        {   

            // The incident is loaded into the inputs before it becomes ImplementedObject.
            LoadIncident(dataObject);
            ImplementedObject = dataObject;
            CancelButton.Enabled = true;
        }

        #endregion
        #region RequestPause

        protected override Boolean OnRequestPause()
        {
            
            return MessageHandler.ShowQuestion("Are you sure you want to pause this ticket?", "Pause?", QuestionType.YesNo) == QuestionResult.Yes;
        }



        #endregion
        #region Pause

        /// <summary>
        /// Pausing stores the incident with each ticket flagged Paused, then clears the working
        /// object so a new incident can be started.
        /// </summary>
        protected override void OnPause()
        {
            Log.Add("OnPause", LogMessageType.Error);

            var incident = ImplementedObject;


            // UpdateIncident takes the incident by ref and may replace it. Reassigning
            // ImplementedObject keeps the two in sync before the status flags are set.
            UpdateIncident(ref incident);
            ImplementedObject = incident;
            foreach(var ticket in incident.Tickets)
            {
                ticket.AddTicketStatus(TicketStatusBitmaskFlags.Paused);
            }
            
            // The backup runs before the local save, using the same updated incident.
            IncidentHelper.Backup(this, incident);
            DataAccessLocal.Save(User.UserId, incident);

            // We need to add the incident to the previous tickets before we clear the implemented object
            PreviousTicketsControl.PreviousTickets.Add(incident);

            // PreviousIncident keeps a copy without binary data, so photos and audio are not held
            // once ImplementedObject is cleared.
            PreviousIncident = IncidentHelper.CloneWithoutBinaryData(incident);
            ImplementedObject = null;
           
                Log.Add("OnPause - Completed", LogMessageType.Error);
        }

        #endregion
        /// <summary>
        /// Runs the save steps of OnPause (validate, update, mark each ticket Paused, backup, local
        /// save, add to previous tickets) but keeps ImplementedObject. Editing can therefore
        /// continue after printing.
        /// </summary>
        protected void OnPrintOnSave()
        {
            // Validation comes first. If it throws, nothing below is stored.
            ValidateAllPages();

            var incident = ImplementedObject;

            UpdateIncident(ref incident);
            ImplementedObject = incident;

            foreach (var ticket in incident.Tickets)
            {
                ticket.AddTicketStatus(TicketStatusBitmaskFlags.Paused);
            }

            IncidentHelper.Backup(this, incident);
            DataAccessLocal.Save(User.UserId, incident);

            PreviousTicketsControl.PreviousTickets.Add(incident);

        // Cancel is disabled unless the lock state already parses as Edit. For example, a first
        // print from any other state disables Cancel, while a later print from Edit leaves Cancel
        // as it was.
        if (EnumHelper.Parse<TicketLockEvent>(CurrentLockState, true) != TicketLockEvent.Edit)
        {
            CancelButton.Enabled = false;
        }
        CurrentLockState = "Edit";
        // The violation list is reloaded from the incident just saved, so it reflects the updated
        // tickets.
        LoadViolationList(incident);

            PreviousIncident = IncidentHelper.CloneWithoutBinaryData(incident);
        }
        #region Save

        public digiToolStripButton CancelButton
        {
            get
            {
                // The button is looked up once in DataEntryControl's menu items and cached in
                // _CancelButton. First throws InvalidOperationException when no button has the
                // text "Cancel".
                return _CancelButton ?? (_CancelButton = DataEntryControl.MenuItems
                    .OfType<digiToolStripButton>()
                    .First(x => x.Text == "Cancel"));
            }
        }
       

        protected override void OnSave()
        {
            Log.Add("OnSave", LogMessageType.Error);

            // OnFinish treats an exception from ValidateAllPages as a failed validation. An
            // invalid page here therefore stops the save before anything is stored.
            ValidateAllPages();

            var incident = ImplementedObject;

            UpdateIncident(ref incident);
            ImplementedObject = incident;
            // Unlike OnPause, the tickets are saved without the Paused flag.
            IncidentHelper.Backup(this, incident);
            DataAccessLocal.Save(User.UserId, incident);

            // We need to add the incident to the previous tickets before we clear the implemented object

            PreviousTicketsControl.PreviousTickets.Add(incident);

            PreviousIncident = IncidentHelper.CloneWithoutBinaryData(incident);
            ImplementedObject = null;
            Log.Add("OnSave - Completed", LogMessageType.Error);
        }

        #endregion
        #region Cancel

        protected override Boolean OnCancel()
        {
            // ImplementedObject is cleared only when the user answers Yes. The return value tells
            // the caller whether the cancel happened.
            Boolean canCancel = MessageHandler.ShowQuestion("Are you sure you want to cancel?\n\nYour changes will NOT be saved.", "Cancel?", QuestionType.YesNo) == QuestionResult.Yes;
            if (canCancel)
            {
                ImplementedObject = null;
            }
            return canCancel;
        }

        #endregion

        #region Finish

        /// <summary>
        /// Returns false instead of letting a validation exception escape. The exception is passed
        /// to ExceptionHandler first.
        /// </summary>
        protected override Boolean OnFinish()
        {
            Boolean result;
            try
            {
                ValidateAllPages();
                result = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
                result = false;
            }
            return result;
        }

        #endregion
        #endregion
        
        protected void Lookup()
        {
            ShowTicketLookup();
        }

        /// <summary>
        /// Returns true as soon as a book with a ticket type resolves, through the officer, to a
        /// book that still has ticket numbers left. An officer with no ticket books, or with only
        /// exhausted or untyped books, gets false.
        /// </summary>
        private Boolean GetCanCreateNew()
        {
            Boolean result = false;

            var officer = Officer;

            foreach (var ticketBook in officer.TicketBooks)
            {
                if (ticketBook.TicketType != null)
                {
                    TicketBook thisTicketBook;
                    // The remaining count is read from the book that TryGetTicketBook returns for
                    // this ticket type, not from the enumerated book itself.
                    if (officer.TryGetTicketBook(ticketBook.TicketType, out thisTicketBook))
                    {
                        if (thisTicketBook.TicketNumbersRemaining > 0)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when photo capture is not supported on the device, so callers must allow a
        /// missing control.
        /// </summary>
        private PhotoCaptureControl CreatePhotoCaptureControl()
        {
            PhotoCaptureControl control = null;
            
            if(PhotoCaptureControl.IsSupported)
            {
                control = new PhotoCaptureControl(this);
                // Subscribing here connects every created control to OnPhotoCaptureCompleted,
                // which stores the photo result.
                control.PhotoCaptureCompleted += OnPhotoCaptureCompleted;
            }

            return control;
        }

        private TicketLookup CreateTicketLookup()
        {
            // The lookup is created hidden, and its panel is built from the lookup data template.
            return new TicketLookup(this)
            {
                Visible = false,
                TicketLookupPanel = GetTicketLookupPanel(CreateTicketLookupDataTemplate()),
            };
        }

        /// <summary>
        /// Marking this Obsolete with error set to true turns any use of the member into a compile
        /// error. The new modifier hides the base class's Current.
        /// </summary>
        [Obsolete("Use (ITicketModule)ModuleManager.CurrentModule", true)]
        public static new ITicketModule Current { get; private set; }

        #endregion

        private static AudioCaptureControl CreateAudioCaptureControl(ITicketModule module)
        {
            // The control starts hidden under the name VoiceNotes. ShowVoiceNotes opens it as a
            // dialog when needed.
            return new AudioCaptureControl(module)
            {
                Name = "VoiceNotes",
                Visible = false
            };
        }

        /// <summary>
        /// Maps a trigger name to its handler with exact, case-sensitive string matching. Only some
        /// handlers use checkValue, and only the handlers whose result is assigned return a string;
        /// all others return null. For example, method "SpeedMatch" with checkValue "55" and a
        /// charged speed of 45 returns "55".
        /// </summary>
        public override string TriggerFired(string method, string checkValue)
        {
            string result = null;
            switch (method)
            {
                case "PrintAll":
                    Print();
                    break;
                case "Finished":
                    Finish();
                    break;
                case "ExpiredLicense":
                    TriggerExpiredLicense();
                    break;
                case "InvalidHeight":
                    TriggerInvalidHeight();
                    break;
                case "InvalidWeight":
                    TriggerInvalidWeight();
                    break;
                case "ExpiredTag":
                    TriggerExpiredTag();
                    break;
                case "IsJuvenile":
                    result = TriggerIsJuvenile();
                    break;
                case "SpeedMatch":
                    result = TriggerSpeedMatch(checkValue);
                    break;
                case "ActualSpeedMatch":
                    result = TriggerActualSpeedMatch(checkValue);
                    break;
                case "SafeSpeedMatch":
                    result = TriggerSafeSpeedMatch(checkValue);
                    break;
                case "ParkingCitation":
                    TriggerParkingCitation();
                    break;
                case "VehicleInvolved":
                    TriggerVehicleInvolved();
                    break;
                case "ShowPhotoCapture":
                    ShowPhotoCapture();
                    break;
                case "ShowFingerprintCapture":
                    ShowFingerprintCapture();
                    break;
                case "EnableDisableViolationList":
                    TriggerEnableDisableViolationList();
                    break;
                case "UpdateOrdinanceFilters":
                    TriggerUpdateOrdinanceFilters();
                    break;
                case "Lookup":
                    Lookup();
                    break;
                case "DoesContainValue":
                    result = TriggerDoesContainValue(checkValue);
                    break;
                case "AddViolation":
                    AddViolation();
                    break;
                case "UpdateViolationList":
                    result = TriggerUpdateViolationList();
                    break;
                case "UpdateResolution":
                    result = TriggerUpdateResolution();
                    break;
                case "UpdateAvailableCourtDates":
                    TriggerUpdateAvilableCourtDates(checkValue);
                    break;
                case "ShowVoiceNotes":
                    ShowVoiceNotes();
                    break;
                case "ChangeLanguage":
                    TriggerChangeLanguage(checkValue);
                    break;
                case "CalculateFine":
                    result = CalculateFine();
                    break;
                case "SetAtOrNearType":
                    SetAtOrNearType(checkValue);
                    break;
                case "DLNumberCheck":
                    TriggerDLNumberCheck(checkValue);
                    break;
                case "DLStateCheck":
                    TriggerDLStateCheck(checkValue);
                    break;
                default:
                    // Any name not listed above throws, so a form that fires an unknown trigger
                    // fails loudly instead of being ignored.
                    throw new ArgumentOutOfRangeException(string.Format("Trigger \"{0}\" does not exist", method));
            }
            return result;
        }

        
        /// <summary>
        /// The all-district choice stays editable only while no violations have been added. It is
        /// checked only when the district checkbox exists.
        /// </summary>
        private void TriggerUpdateOrdinanceFilters()
        {
            if (HasDistrictCheckBox)
            {
                IncidentInputs.Violation.IsAllDistrict.IsEditable = Violations.Count == 0;
            }
        }

        /// <summary>
        /// Both ordinance lists are refreshed so that filter changes show up. The trigger has no
        /// value to return.
        /// </summary>
        private String TriggerUpdateViolationList()
        {
            CommonOrdinances.Refresh();
            ValidOrdinances.Refresh();
            return null;
        }

        /// <summary>
        /// Returns the bool text "True" or "False". For example, an empty or null checkValue gives
        /// "False".
        /// </summary>
        private static String TriggerDoesContainValue(String checkValue)
        {
            return (!string.IsNullOrEmpty(checkValue)).ToString();
        }

        private String TriggerUpdateResolution()
        {
            String resolution = IncidentInputs.Resolution.Value;

            // "SIGNED PERSONAL RECOG" is allowed only for district cases. Otherwise it is changed
            // to "OTHER", and the corrected value is written back and returned.
            if (resolution == "SIGNED PERSONAL RECOG" && !IsDistrict)
            {
                resolution = "OTHER";
            }

            IncidentInputs.Resolution.Value = resolution;

            return resolution;
        }

        /// <summary>
        /// Chooses a court from checkValue and fills the court-date drop-down from it. bool.Parse
        /// accepts "true" or "false" in any case: "true" picks FirstDistrictCourt and "false" picks
        /// FirstMunicipalCourt.
        /// </summary>
        private void TriggerUpdateAvilableCourtDates(String checkValue)
        {
            Court court;

            if (!string.IsNullOrEmpty(checkValue))
            {
                if (HasDistrictCheckBox)
                {
                    try
                    {
                        court = bool.Parse(checkValue) ? FirstDistrictCourt : FirstMunicipalCourt;
                    }
                    catch (Exception)
                    {
                        court = DefaultCourt;
                    }
                }
                else
                {
                    // Without a district checkbox the check value is ignored.
                    court = DefaultCourt;
                }
            }
            else
            {
                court = DefaultCourt;
            }

            IncidentInputs.CurrentTicket.CourtDateDropDown.Input.ItemsSource = GetPossibleCourtDates(court);
        }

        private void TriggerEnableDisableViolationList()
        {
            // Same rule as TriggerUpdateOrdinanceFilters, but applied without checking for the
            // district checkbox.
            IncidentInputs.Violation.IsAllDistrict.IsEditable = Violations.Count == 0;
        }

        private void TriggerExpiredLicense()
        {
            TriggerExpired(IncidentInputs.DriverLicense.Expiration);
        }

        private void TriggerExpiredTag()
        {
            TriggerExpired(IncidentInputs.Vehicle.Tag.Expiration);
        }

        private void TriggerInvalidHeight()
        {
            // Feet outside 4 to 7 also flags the inches input, so both height fields show the
            // alert together.
            var result = TriggerInvalidMeasurement(IncidentInputs.Defendant.HeightFeet, 4, 7);
            if (result)
            {
                IncidentInputs.Defendant.HeightInches.IsAlert = true;
            }
        }

        private void TriggerInvalidWeight()
        {
            // A weight outside 90 to 350 is alerted. The result is not needed here.
            TriggerInvalidMeasurement(IncidentInputs.Defendant.Weight, 90, 350);
        }

        private String TriggerIsJuvenile()
        {
            var result = IsJuvenile();
            if (!result)
            {
                // For a non-juvenile, the parent address is marked as the same, so no separate
                // parent address is needed.
                IncidentInputs.Defendant.Parent.Address.IsSame.Value = true;
            }

            return result.ToString();
        }

        private String TriggerSpeedMatch(String checkValue)
        {
            // Compares checkValue with the charged speed. The two overloads below do the same with
            // the actual and safe speeds.
            return TriggerSpeedMatch(checkValue, IncidentInputs.Speeding.ChargedSpeed.Value);
        }

        private String TriggerActualSpeedMatch(String checkValue)
        {
            return TriggerSpeedMatch(checkValue, IncidentInputs.Speeding.ActualSpeed.Value);
        }

        private String TriggerSafeSpeedMatch(String checkValue)
        {
            return TriggerSpeedMatch(checkValue, IncidentInputs.Speeding.SafeSpeed.Value);
        }
        
        /// <summary>
        /// Parking citations do not need a DL number. Checking parking on an empty number fills in
        /// the "NO DL" marker. Otherwise, a current value that is one of the no-DL markers is
        /// cleared, even when parking is checked. Any other value runs TriggerDLNumberCheck to
        /// update the related required fields and defaults.
        /// </summary>
        protected virtual void TriggerParkingCitation()
        {
            var dlNumber = IncidentInputs.DriverLicense.Number;
            var currentNumberValue = dlNumber.Value;
            dlNumber.Input.IsRequired = !IsParkingChecked();
            if (IsParkingChecked() && string.IsNullOrEmpty(currentNumberValue))
            {
                dlNumber.Value = "NO DL";
            }
            else if (NoDLNumberCheckValue.Contains(currentNumberValue))
            {
                dlNumber.Value = String.Empty;
            }
            else
            {
                TriggerDLNumberCheck(currentNumberValue);
            }
        }

        private void TriggerVehicleInvolved()
        {
            if (!IsVehicleInvolvedChecked())
            {
                // Every vehicle input except the involvement checkbox is reset, so unchecking it
                // clears the vehicle details but keeps the checkbox's own state.
                var inputs = IncidentInputs.Vehicle.Where(x => x != IncidentInputs.Vehicle.IsInvolved);
                foreach (var input in inputs)
                {
                    input.Reset();
                }
            }
        }

        private void TriggerChangeLanguage(string checkValue)
        {
            if (!string.IsNullOrEmpty(checkValue))
            {
                // The output locale is replaced only when the language actually differs. An
                // unknown culture name makes the CultureInfo constructor throw.
                if (checkValue != OutputLocale.TwoLetterISOLanguageName)
                {
                    OutputLocale = new CultureInfo(checkValue);
                }
            }
        }

        /// <summary>
        /// Any earlier at-or-near evaluations are disposed and dropped first, even when checkValue
        /// is empty, so that stale evaluations never stay active.
        /// </summary>
        protected void SetAtOrNearType(string checkValue)
        {
            if (CurrentAtOrNearEvaluations != null)
            {
                CurrentAtOrNearEvaluations.Dispose();
                CurrentAtOrNearEvaluations = null;
            }

            if (!string.IsNullOrEmpty(checkValue))
            {

                // checkValue is looked up in the "AtOrNearTypes" parameter list, and the result is
                // assigned only when it differs from the current type.
                var atOrNearType = Parameter.Lookup("AtOrNearTypes", checkValue);

                if (IncidentInputs.AtOrNear.AtOrNearType != atOrNearType)
                {
                    DebugX.WriteLine(string.Format("Setting at or near type {0}", checkValue));
                    IncidentInputs.AtOrNear.AtOrNearType = atOrNearType;
                }

                // The new collection is stored before its evaluations are added and created, so
                // the next call can dispose it.
                CurrentAtOrNearEvaluations = new AtOrNearEvaluationCollection(checkValue);
                AddAtOrNearEvaluations(CurrentAtOrNearEvaluations);
                CurrentAtOrNearEvaluations.Create();

            }
        }

        /// <summary>
        /// The DL number values that mean "no license". Because the property is virtual, subclasses
        /// can supply their own markers.
        /// </summary>
        protected virtual string[] NoDLNumberCheckValue
        {
            get
            {
                return new String[] { "NO DL", "NONE" };
            }
        }

        /// <summary>
        /// These fields are required only when a real DL number is entered and parking is not
        /// checked.
        /// </summary>
        protected virtual IEnumerable<IInputInfo> NoDLNumberRequiredFields
        {
            get
            {
                return new List<IInputInfo>
                {
                    IncidentInputs.DriverLicense.State,
                    IncidentInputs.DriverLicense.Class,
                    IncidentInputs.DriverLicense.Expiration.Month,
                    IncidentInputs.DriverLicense.Expiration.Year
                };
            }
        }

        /// <summary>
        /// Each tuple holds an input, the value used when there is no DL, and the default used
        /// otherwise.
        /// </summary>
        protected virtual List<Tuple<IInputInfo, string, string>> DLNumberFieldDefaults
        {
            get
            {
                return new List<Tuple<IInputInfo, string, string>>
                {
                    new Tuple<IInputInfo, string, string>(IncidentInputs.DriverLicense.State, "NA", GetDefaultDefendantDLState()),
                };
            }
        }

        /// <summary>
        /// For example, "NONE" makes State, Class and the expiration fields optional and sets State
        /// to "NA". A real number such as "D123", with State currently "NA", makes those fields
        /// required again and restores the default state, unless parking is checked.
        /// </summary>
        protected virtual void TriggerDLNumberCheck(String checkValue)
        {
            var noDlNumberFound = NoDLNumberCheckValue.Contains(checkValue);
            foreach (var requiredField in NoDLNumberRequiredFields)
            {
                requiredField.IsRequired = !noDlNumberFound && !IsParkingChecked();
            }

            foreach (var fieldDefault in DLNumberFieldDefaults)
            {
                if (noDlNumberFound)
                {
                    fieldDefault.Item1.Input.Value = fieldDefault.Item2;
                }
                else if (string.IsNullOrEmpty(checkValue) || fieldDefault.Item1.Input.Value.Equals(fieldDefault.Item2))
                {
                    if (!IsParkingChecked())
                    {
                        fieldDefault.Item1.Input.Value = fieldDefault.Item3;
                    }     
                }
            }
        }

        /// <summary>
        /// The DL state values that mean the license cannot be checked against a state.
        /// </summary>
        protected virtual string[] NoDLStateCheckValue
        {
            get
            {
                return new String[] { "NA", "OTHER" };
            }
        }

        protected virtual IEnumerable<IInputInfo> NoDLStateRequiredFields
        {
            get
            {
                return new List<IInputInfo>
                {
                    IncidentInputs.DriverLicense.Class,
                    IncidentInputs.DriverLicense.Expiration.Month,
                    IncidentInputs.DriverLicense.Expiration.Year
                };
            }
        }

        /// <summary>
        /// Each tuple holds the Class input, its "NA" value when no state applies, and the default
        /// class otherwise.
        /// </summary>
        protected virtual List<Tuple<IInputInfo, string, string>> DLStateFieldDefaults
        {
            get
            {
                return new List<Tuple<IInputInfo, string, string>>
                {
                    new Tuple<IInputInfo, string, string>(IncidentInputs.DriverLicense.Class, "NA", GetDefaultDefendantDLClass()),
                };
            }
        }

        /// <summary>
        /// Works like TriggerDLNumberCheck, but for the state. For example, "OTHER" makes Class and
        /// expiration optional and sets Class to "NA", while a real state replaces an "NA" class
        /// with the default class unless parking is checked.
        /// </summary>
        protected virtual void TriggerDLStateCheck(String checkValue)
        {
            var noDlNumberFound = NoDLStateCheckValue.Contains(checkValue);
            foreach (var requiredField in NoDLStateRequiredFields)
            {
                requiredField.IsRequired = !noDlNumberFound && !IsParkingChecked();
            }

            foreach (var fieldDefault in DLStateFieldDefaults)
            {
                if (noDlNumberFound)
                {
                    fieldDefault.Item1.Input.Value = fieldDefault.Item2;
                }
                else if (string.IsNullOrEmpty(checkValue) || fieldDefault.Item1.Input.Value.Equals(fieldDefault.Item2))
                {
                    if (!IsParkingChecked())
                    {
                        fieldDefault.Item1.Input.Value = fieldDefault.Item3;
                    }
                }
            }
        }

        /// <summary>
        /// The alert is set only when a date is present and the current device time is later than
        /// it. An empty expiration clears the alert.
        /// </summary>
        private static void TriggerExpired(CommonMonthYearInputInfos expiration)
        {
            var date = expiration.Value;
            bool result = date.HasValue && DeviceHelper.GetCurrentDateTimeSilent() > date.Value;
            expiration.IsAlert = result;
        }

        private static bool TriggerInvalidMeasurement(IInputInfo<int?> value, int minimum, int maximum)
        {
            // The bounds are inclusive and a missing value never alerts. For example, feet of 3
            // with a range of 4 to 7 alerts, 7 does not, and null gives false even though it
            // defaults to 0.
            var result = minimum > value.Value.GetValueOrDefault() && value.Value.HasValue || value.Value.GetValueOrDefault() > maximum && value.Value.HasValue;
            value.IsAlert = result;
            return result;
        }

        /// <summary>
        /// Returns the larger of the parsed checkValue and the given speed as text, with a missing
        /// speed treated as 0. For example, "55" with a speed of 45 gives "55", and "30" with no
        /// speed gives "30".
        /// </summary>
        private static String TriggerSpeedMatch(String checkValue, int? safeSpeed)
        {
            int speedingSpeed;
            Parse.TryParse(checkValue, out speedingSpeed);
            return Math.Max(safeSpeed.GetValueOrDefault(), speedingSpeed).ToString();
        }

        /// <summary>
        /// Null here means no resolution keys are listed. Subclasses can override this to supply
        /// them.
        /// </summary>
        protected virtual string[] ResolutionKeysRequiringSignature
        {
            get
            {
                return null;
            }
        }

    }
}
