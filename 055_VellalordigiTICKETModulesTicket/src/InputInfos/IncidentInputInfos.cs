/*
 * Gathers the inputs of a whole incident into one collection made of two layers. The first layer
 * is twenty-seven single inputs, built and registered in the constructor. The second layer is ten
 * sub-groups: speeding, incident time, location, licence, vehicle, violation, defendant, current
 * ticket, racial profile and court time. Their properties create these sub-groups lazily. The
 * sub-groups are added to the collection only inside GetEnumerator, through those overridable
 * properties, and a flag keeps them from being added twice. Until something enumerates the
 * collection, reading a sub-group property only creates and caches the object; it does not add it.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.InputInfos;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public class IncidentInputInfos : InputInfoCollection
    {
        #region Fields
        private SpeedingInputInfos _speeding;
        private CommonDateTimeInputInfos _incidentDateTime;
        private AtOrNearInputInfos _atOrNear;
        private CommonDateTimeInputInfos _courtDate;
        private DriverLicenseInputInfos _driverLicense;
        private VehicleInputInfos _vehicle;
        private ViolationInputInfos _violation;
        private DefendantInputInfos _defendant;
        private CurrentTicketInputInfos _currentTicket;
        private RacialProfileInputInfos _racialProfile;
        /// <summary>
        /// Becomes true once GetEnumerator has added the ten sub-groups. It is never reset, so
        /// later enumerations reuse what was added instead of appending the groups again.
        /// </summary>
        private bool _CollectionsAdded = false;
        #endregion

        #region Properties
        /// <summary>
        /// Each single input is assigned once in the constructor and registered in the collection
        /// there. The type argument gives the entry's value type: bool for the flags, string for
        /// the text and list entries, and object for the signature, print and button entries.
        /// </summary>
        public IInputInfo<bool> IsParking { get; set; }
        public IInputInfo<string> IncidentNumber { get; set; }
        public IInputInfo<string> IncidentNumber2 { get; set; }
        public IInputInfo<string> Resolution { get; set; }
        public IInputInfo<string> ResolutionInfo { get; set; }
        /// <summary>
        /// Typed object, like the print and button entries, rather than bool or string.
        /// </summary>
        public IInputInfo<object> Signature { get; set; }
        public IInputInfo<bool> IsRestitution { get; set; }
        public IInputInfo<string> Activity { get; set; }
        public IInputInfo<string> Area { get; set; }
        public IInputInfo<string> HighwayType { get; set; }
        public IInputInfo<object> PrintViolations { get; set; }
        public IInputInfo<object> ClearSignatureButton { get; set; }
        public IInputInfo<object> PrintButton { get; set; }
        public IInputInfo<object> PhotoButton { get; set; }
        public IInputInfo<object> FingerPrintButton { get; set; }
        public IInputInfo<object> VoiceNotesButton { get; set; }
        public IInputInfo<object> FinishButton { get; set; }
        public IInputInfo<string> Comments { get; set; }
        public IInputInfo<string> Employer { get; set; }
        public IInputInfo<string> OtherComments { get; set; }
        public IInputInfo<bool> IsSeatBelt { get; set; }
        public IInputInfo<bool> IsSchoolZone { get; set; }
        public IInputInfo<bool> IsConstruction { get; set; }
        public IInputInfo<bool> IsPersonalInjury { get; set; }
        public IInputInfo<bool> IsPropertyDamage { get; set; }
        public IInputInfo<bool> IsFatality { get; set; }
        public IInputInfo<string> RadarNumber { get; set; }
        
        /// <summary>
        /// Created on first read and cached in the field, so every read returns the same instance.
        /// Because the property is virtual, a subclass can supply its own group. GetEnumerator
        /// picks up such an override because it adds the group through the property, not the field.
        /// </summary>
        public virtual SpeedingInputInfos Speeding
        {
            get 
            {
                if (_speeding == null)
                {
                    _speeding = new SpeedingInputInfos(this.Module);
                }
                return _speeding;
            }
            
        }

        public virtual CommonDateTimeInputInfos IncidentDateTime
        {
            get 
            {
                if (_incidentDateTime == null)
                {
                    // Uses the same CommonDateTimeInputInfos type as CourtDate. The three name
                    // strings passed after the module are the only difference between the
                    // incident-time group and the court-time group.
                    _incidentDateTime = new CommonDateTimeInputInfos(this.Module, "spnTicketHour", "spnTicketMinute", "calIncidentDate");
                }
                return _incidentDateTime;
            } 
        }

        public virtual AtOrNearInputInfos AtOrNear
        {
            get 
            {
                if (_atOrNear == null)
                {
                    _atOrNear = new AtOrNearInputInfos(this.Module);
                }
                return _atOrNear;
            }
        }

        public virtual CommonDateTimeInputInfos CourtDate
        {
            get 
            {
                if (_courtDate == null)
                {
                    // Court-time counterpart of IncidentDateTime. It is built from its own three
                    // name strings, so the two time groups stay separate objects with separate
                    // entries.
                    _courtDate = new CommonDateTimeInputInfos(this.Module, "spnCourtHour", "spnCourtMinute", "clnCourtDate");
                }
                return _courtDate;
            } 
        }

        public virtual DriverLicenseInputInfos DriverLicense
        {
            get 
            {
                if (_driverLicense == null)
                {
                    _driverLicense = new DriverLicenseInputInfos(this.Module);
                }
                return _driverLicense;
            } 
        }
        
        public virtual VehicleInputInfos Vehicle
        {
            get 
            {
                if (_vehicle == null)
                {
                    _vehicle = new VehicleInputInfos(this.Module);
                }
                return _vehicle;
            } 
        }

        public virtual ViolationInputInfos Violation
        {
            get 
            {
                if (_violation == null)
                {
                    _violation = new ViolationInputInfos(this.Module);
                }
                return _violation;
            }
        }

        public virtual DefendantInputInfos Defendant
        {
            get 
            {
                if (_defendant == null)
                {
                    _defendant = new DefendantInputInfos(this.Module);
                }
                return _defendant;
            }
        }

        /// <summary>
        /// Reuses the ticket-status group from CurrentTicketInputInfos, built with this
        /// collection's module. It brings in its own seven registered entries.
        /// </summary>
        public virtual CurrentTicketInputInfos CurrentTicket
        {
            get
            {
                if (_currentTicket == null)
                {
                    _currentTicket = new CurrentTicketInputInfos(this.Module);
                }

                return _currentTicket;
            }
        }

        public virtual RacialProfileInputInfos RacialProfile
        {
            get
            {
                if (_racialProfile == null)
                {
                    _racialProfile = new RacialProfileInputInfos(this.Module);
                }

                return _racialProfile;
            }

        }
        #endregion

        #region Constructory
        /// <summary>
        /// The module goes to the base collection first. Each of the twenty-seven single inputs is
        /// then built from its name string and that same module.
        /// </summary>
        public IncidentInputInfos(IModuleInternal module)
            : base(module)
        {
            this.IsParking = new InputInfo<bool>("chkParkingCitation", module);
            this.IncidentNumber = new InputInfo<string>("txtIncidentNumber", module);
            this.IncidentNumber2 = new InputInfo<string>("txtIncidentNumber2", module);
            this.Resolution = new InputInfo<string>("ddlResolution", module);
            this.ResolutionInfo = new InputInfo<string>("txtResolutionInfo", module);
            this.Signature = new InputInfo<object>("cpxSignature", module);
            this.IsRestitution = new InputInfo<bool>("chkRestitution", module);
            this.Activity = new InputInfo<string>("ddlActivity", module);
            this.Area = new InputInfo<string>("ddlArea", module);
            this.HighwayType = new InputInfo<string>("ddlHwyType", module);
            this.Comments = new InputInfo<string>("txtComments", module);
            this.Employer = new InputInfo<string>("cboEmployer", module);
            this.OtherComments = new InputInfo<string>("txtOtherComments", module);
            this.IsSeatBelt = new InputInfo<bool>("chkIsSeatbelt", module);
            this.IsSchoolZone = new InputInfo<bool>("chkSchoolZone", module);
            this.IsConstruction = new InputInfo<bool>("chkConstruction", module);
            this.IsPersonalInjury = new InputInfo<bool>("chkPersonalInjury", module);
            this.IsPropertyDamage = new InputInfo<bool>("chkPropertyDamage", module);
            this.IsFatality = new InputInfo<bool>("chkFatality", module);
            this.RadarNumber = new InputInfo<string>("txtRadarNumber", module);
            this.PrintViolations = new InputInfo<object>("cpxPrint", module);
            this.PrintButton = new InputInfo<object>("btnPrint", module);
            this.PhotoButton = new InputInfo<object>("btnPhoto", module);
            this.ClearSignatureButton = new InputInfo<object>("btnClearSig", module);
            this.FingerPrintButton = new InputInfo<object>("btnFingerPrint", module);
            this.VoiceNotesButton = new InputInfo<object>("btnShowVoiceNotes", module);
            this.FinishButton = new InputInfo<object>("btnFinished", module);

            // Registers all twenty-seven single inputs in one call. The trailing comma in the
            // initializer adds no element. The ten sub-groups are not added here; GetEnumerator
            // adds them on first use.
            this.AddRange<IInputInfo, IInputInfo>(
                new IInputInfo[] 
                { 
                this.IsParking, this.IncidentNumber, this.IncidentNumber2, this.Resolution, this.ResolutionInfo,
                this.Signature, this.IsRestitution, this.Activity, this.Area, this.HighwayType, this.Comments,
                this.Employer, this.OtherComments, this.IsSeatBelt, this.IsSchoolZone, this.IsConstruction, this.IsPersonalInjury,
                this.IsPropertyDamage, this.IsFatality, this.RadarNumber, this.PrintViolations, this.ClearSignatureButton,
                this.PrintButton, this.PhotoButton, this.FingerPrintButton, this.VoiceNotesButton, this.FinishButton,
                });
        }
        #endregion

        /// <summary>
        /// On the first call, adds the ten sub-groups and sets the flag, then hands enumeration to
        /// the base collection. On any later call the flag is already set, so it goes straight to
        /// the base enumerator and the collection does not grow.
        /// </summary>
        public override IEnumerator<IInputInfo> GetEnumerator()
        {
            if (!_CollectionsAdded)
            {
                // The properties are read here instead of the fields. This forces lazy creation of
                // any group not yet built and respects any subclass override of the property.
                this.Add(this.Speeding);
                this.Add(this.IncidentDateTime);
                this.Add(this.AtOrNear);
                this.Add(this.CourtDate);
                this.Add(this.DriverLicense);
                this.Add(this.Vehicle);
                this.Add(this.Violation);
                this.Add(this.Defendant);
                this.Add(this.CurrentTicket);
                this.Add(this.RacialProfile);

                // The flag is set only after all ten Adds have run. If one of them throws, the
                // flag stays false, and the next enumeration starts adding again from Speeding,
                // including groups that were already added.
                _CollectionsAdded = true;
            }
            // The base enumerator does the actual iteration. By this point it holds both the
            // single inputs and, from the first call on, the sub-groups.
            return base.GetEnumerator();
        }
    }
}
