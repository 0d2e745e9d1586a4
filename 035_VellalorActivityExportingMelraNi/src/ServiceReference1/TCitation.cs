namespace Vellalor.Activity.Exporting.MelraNia.ServiceReference1 {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TCitation", Namespace="https://CitationGateway.State.WY.US/")]
    public class TCitation : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntityIDField;
        
        private System.DateTime EnteredField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VersionIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AppearAtCourtCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CitationNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CitationComplaintTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CourtJudgeTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CourtJudgeNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountyCityTownTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountyCityTownCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountyCityTownNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantLastNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantFirstNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantMIField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantAddress1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantAddress2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantCityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantCountryCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantZipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantMailAddress1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantMailAddress2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantMailCityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantMailStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantMailCountryCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantMailZipField;
        
        private System.DateTime DefendantDateOfBirthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantSexField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantRaceCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantRaceDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantEthnicityCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantHeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantWeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantHairColorCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantHairColorDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantEyeColorCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantEyeColorDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantDriversLicenseNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantDriversLicenseClassCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantDriversLicenseClassField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantDriversLicenseStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantDriversLicenseCountryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleLicenseNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleRegisteredStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleMakeCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleMakeDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleModelDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleYearField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleColorCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleColorDescriptionField;
        
        private bool VehicleCommercialFlagField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleTypeCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleTypeDescriptionField;
        
        private bool CommercialViolationFlagField;
        
        private bool CommercialPounds10To26FlagField;
        
        private bool CommercialPoundsOver26FlagField;
        
        private bool Vehicle16PlusFlagField;
        
        private int PoundsOverWeightField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleDOTNumberField;
        
        private bool VehiclePlacardedFlagField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VehicleHazMatIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantCompanyNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyAddress1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyAddress2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyCityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyZipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyCountryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DefendantGnFLicenseNumberField;
        
        private System.DateTime InfractionDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SectionNumberField;
        
        private decimal MilePostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoadTypeCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoadTypeDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TravelDirectionField;
        
        private decimal LatitudeField;
        
        private decimal LongitudeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LocationDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LocationCommentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AgainstCountyCityTownTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AgainstCountyCityTownCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AgainstCountyCityTownNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IncidentDescriptionField;
        
        private int PostedSpeedField;
        
        private int CitedSpeedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatuteOrdinanceTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatuteOrdinanceNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatuteOrdinanceDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VINField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ComplainantFirstNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ComplainantLastNameField;
        
        private bool CrashFlagField;
        
        private decimal BACField;
        
        private System.DateTime SwornDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JudgeNotaryTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JudgeNotaryNameField;
        
        private System.DateTime AppearanceDateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AppearAtCourtTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CourtLocationAddress1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CourtLocationAddress2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CourtLocationCityCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CourtLocationCityNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CourtLocationZipField;
        
        private bool MustAppearFlagField;
        
        private bool ForfeitBondFlagField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] DefendantSignatureField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OfficerFirstNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OfficerLastNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OfficerBadgeNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OfficerDepartmentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OfficerAgencyORICodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OfficerAgencyDescriptionField;
        
        private decimal BondAmountField;
        
        private bool NoBondTakenFlagField;
        
        private bool SeatBeltInUseFlagField;
        
        private bool ArrestedFlagField;
        
        private int ItemsAllowedInPossessionField;
        
        private int ItemsInPossessionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NiemXMLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] CitationPDFField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImportStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImportMessageField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string EntityID {
            get {
                return this.EntityIDField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityIDField, value) != true)) {
                    this.EntityIDField = value;
                    this.RaisePropertyChanged("EntityID");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public System.DateTime Entered {
            get {
                return this.EnteredField;
            }
            set {
                if ((this.EnteredField.Equals(value) != true)) {
                    this.EnteredField = value;
                    this.RaisePropertyChanged("Entered");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string VersionID {
            get {
                return this.VersionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.VersionIDField, value) != true)) {
                    this.VersionIDField = value;
                    this.RaisePropertyChanged("VersionID");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string AppearAtCourtCode {
            get {
                return this.AppearAtCourtCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AppearAtCourtCodeField, value) != true)) {
                    this.AppearAtCourtCodeField = value;
                    this.RaisePropertyChanged("AppearAtCourtCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string CitationNumber {
            get {
                return this.CitationNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.CitationNumberField, value) != true)) {
                    this.CitationNumberField = value;
                    this.RaisePropertyChanged("CitationNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string CitationComplaintType {
            get {
                return this.CitationComplaintTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.CitationComplaintTypeField, value) != true)) {
                    this.CitationComplaintTypeField = value;
                    this.RaisePropertyChanged("CitationComplaintType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string CourtJudgeType {
            get {
                return this.CourtJudgeTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.CourtJudgeTypeField, value) != true)) {
                    this.CourtJudgeTypeField = value;
                    this.RaisePropertyChanged("CourtJudgeType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string CourtJudgeName {
            get {
                return this.CourtJudgeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CourtJudgeNameField, value) != true)) {
                    this.CourtJudgeNameField = value;
                    this.RaisePropertyChanged("CourtJudgeName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string CountyCityTownType {
            get {
                return this.CountyCityTownTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.CountyCityTownTypeField, value) != true)) {
                    this.CountyCityTownTypeField = value;
                    this.RaisePropertyChanged("CountyCityTownType");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string CountyCityTownCode {
            get {
                return this.CountyCityTownCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.CountyCityTownCodeField, value) != true)) {
                    this.CountyCityTownCodeField = value;
                    this.RaisePropertyChanged("CountyCityTownCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string CountyCityTownName {
            get {
                return this.CountyCityTownNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CountyCityTownNameField, value) != true)) {
                    this.CountyCityTownNameField = value;
                    this.RaisePropertyChanged("CountyCityTownName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string DefendantLastName {
            get {
                return this.DefendantLastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantLastNameField, value) != true)) {
                    this.DefendantLastNameField = value;
                    this.RaisePropertyChanged("DefendantLastName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string DefendantFirstName {
            get {
                return this.DefendantFirstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantFirstNameField, value) != true)) {
                    this.DefendantFirstNameField = value;
                    this.RaisePropertyChanged("DefendantFirstName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string DefendantMI {
            get {
                return this.DefendantMIField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantMIField, value) != true)) {
                    this.DefendantMIField = value;
                    this.RaisePropertyChanged("DefendantMI");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string DefendantAddress1 {
            get {
                return this.DefendantAddress1Field;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantAddress1Field, value) != true)) {
                    this.DefendantAddress1Field = value;
                    this.RaisePropertyChanged("DefendantAddress1");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string DefendantAddress2 {
            get {
                return this.DefendantAddress2Field;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantAddress2Field, value) != true)) {
                    this.DefendantAddress2Field = value;
                    this.RaisePropertyChanged("DefendantAddress2");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string DefendantCity {
            get {
                return this.DefendantCityField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantCityField, value) != true)) {
                    this.DefendantCityField = value;
                    this.RaisePropertyChanged("DefendantCity");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string DefendantState {
            get {
                return this.DefendantStateField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantStateField, value) != true)) {
                    this.DefendantStateField = value;
                    this.RaisePropertyChanged("DefendantState");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string DefendantCountryCode {
            get {
                return this.DefendantCountryCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantCountryCodeField, value) != true)) {
                    this.DefendantCountryCodeField = value;
                    this.RaisePropertyChanged("DefendantCountryCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=19)]
        public string DefendantZip {
            get {
                return this.DefendantZipField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantZipField, value) != true)) {
                    this.DefendantZipField = value;
                    this.RaisePropertyChanged("DefendantZip");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=20)]
        public string DefendantMailAddress1 {
            get {
                return this.DefendantMailAddress1Field;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantMailAddress1Field, value) != true)) {
                    this.DefendantMailAddress1Field = value;
                    this.RaisePropertyChanged("DefendantMailAddress1");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=21)]
        public string DefendantMailAddress2 {
            get {
                return this.DefendantMailAddress2Field;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantMailAddress2Field, value) != true)) {
                    this.DefendantMailAddress2Field = value;
                    this.RaisePropertyChanged("DefendantMailAddress2");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=22)]
        public string DefendantMailCity {
            get {
                return this.DefendantMailCityField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantMailCityField, value) != true)) {
                    this.DefendantMailCityField = value;
                    this.RaisePropertyChanged("DefendantMailCity");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=23)]
        public string DefendantMailState {
            get {
                return this.DefendantMailStateField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantMailStateField, value) != true)) {
                    this.DefendantMailStateField = value;
                    this.RaisePropertyChanged("DefendantMailState");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=24)]
        public string DefendantMailCountryCode {
            get {
                return this.DefendantMailCountryCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantMailCountryCodeField, value) != true)) {
                    this.DefendantMailCountryCodeField = value;
                    this.RaisePropertyChanged("DefendantMailCountryCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=25)]
        public string DefendantMailZip {
            get {
                return this.DefendantMailZipField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantMailZipField, value) != true)) {
                    this.DefendantMailZipField = value;
                    this.RaisePropertyChanged("DefendantMailZip");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=26)]
        public System.DateTime DefendantDateOfBirth {
            get {
                return this.DefendantDateOfBirthField;
            }
            set {
                if ((this.DefendantDateOfBirthField.Equals(value) != true)) {
                    this.DefendantDateOfBirthField = value;
                    this.RaisePropertyChanged("DefendantDateOfBirth");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=27)]
        public string DefendantSex {
            get {
                return this.DefendantSexField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantSexField, value) != true)) {
                    this.DefendantSexField = value;
                    this.RaisePropertyChanged("DefendantSex");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=28)]
        public string DefendantRaceCode {
            get {
                return this.DefendantRaceCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantRaceCodeField, value) != true)) {
                    this.DefendantRaceCodeField = value;
                    this.RaisePropertyChanged("DefendantRaceCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=29)]
        public string DefendantRaceDescription {
            get {
                return this.DefendantRaceDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantRaceDescriptionField, value) != true)) {
                    this.DefendantRaceDescriptionField = value;
                    this.RaisePropertyChanged("DefendantRaceDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=30)]
        public string DefendantEthnicityCode {
            get {
                return this.DefendantEthnicityCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantEthnicityCodeField, value) != true)) {
                    this.DefendantEthnicityCodeField = value;
                    this.RaisePropertyChanged("DefendantEthnicityCode");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=31)]
        public string DefendantHeight {
            get {
                return this.DefendantHeightField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantHeightField, value) != true)) {
                    this.DefendantHeightField = value;
                    this.RaisePropertyChanged("DefendantHeight");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=32)]
        public string DefendantWeight {
            get {
                return this.DefendantWeightField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantWeightField, value) != true)) {
                    this.DefendantWeightField = value;
                    this.RaisePropertyChanged("DefendantWeight");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=33)]
        public string DefendantHairColorCode {
            get {
                return this.DefendantHairColorCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantHairColorCodeField, value) != true)) {
                    this.DefendantHairColorCodeField = value;
                    this.RaisePropertyChanged("DefendantHairColorCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=34)]
        public string DefendantHairColorDescription {
            get {
                return this.DefendantHairColorDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantHairColorDescriptionField, value) != true)) {
                    this.DefendantHairColorDescriptionField = value;
                    this.RaisePropertyChanged("DefendantHairColorDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=35)]
        public string DefendantEyeColorCode {
            get {
                return this.DefendantEyeColorCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantEyeColorCodeField, value) != true)) {
                    this.DefendantEyeColorCodeField = value;
                    this.RaisePropertyChanged("DefendantEyeColorCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=36)]
        public string DefendantEyeColorDescription {
            get {
                return this.DefendantEyeColorDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantEyeColorDescriptionField, value) != true)) {
                    this.DefendantEyeColorDescriptionField = value;
                    this.RaisePropertyChanged("DefendantEyeColorDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=37)]
        public string DefendantDriversLicenseNumber {
            get {
                return this.DefendantDriversLicenseNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantDriversLicenseNumberField, value) != true)) {
                    this.DefendantDriversLicenseNumberField = value;
                    this.RaisePropertyChanged("DefendantDriversLicenseNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=38)]
        public string DefendantDriversLicenseClassCode {
            get {
                return this.DefendantDriversLicenseClassCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantDriversLicenseClassCodeField, value) != true)) {
                    this.DefendantDriversLicenseClassCodeField = value;
                    this.RaisePropertyChanged("DefendantDriversLicenseClassCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=39)]
        public string DefendantDriversLicenseClass {
            get {
                return this.DefendantDriversLicenseClassField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantDriversLicenseClassField, value) != true)) {
                    this.DefendantDriversLicenseClassField = value;
                    this.RaisePropertyChanged("DefendantDriversLicenseClass");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=40)]
        public string DefendantDriversLicenseState {
            get {
                return this.DefendantDriversLicenseStateField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantDriversLicenseStateField, value) != true)) {
                    this.DefendantDriversLicenseStateField = value;
                    this.RaisePropertyChanged("DefendantDriversLicenseState");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=41)]
        public string DefendantDriversLicenseCountry {
            get {
                return this.DefendantDriversLicenseCountryField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantDriversLicenseCountryField, value) != true)) {
                    this.DefendantDriversLicenseCountryField = value;
                    this.RaisePropertyChanged("DefendantDriversLicenseCountry");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=42)]
        public string VehicleLicenseNumber {
            get {
                return this.VehicleLicenseNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleLicenseNumberField, value) != true)) {
                    this.VehicleLicenseNumberField = value;
                    this.RaisePropertyChanged("VehicleLicenseNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=43)]
        public string VehicleRegisteredState {
            get {
                return this.VehicleRegisteredStateField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleRegisteredStateField, value) != true)) {
                    this.VehicleRegisteredStateField = value;
                    this.RaisePropertyChanged("VehicleRegisteredState");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=44)]
        public string VehicleMakeCode {
            get {
                return this.VehicleMakeCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleMakeCodeField, value) != true)) {
                    this.VehicleMakeCodeField = value;
                    this.RaisePropertyChanged("VehicleMakeCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=45)]
        public string VehicleMakeDescription {
            get {
                return this.VehicleMakeDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleMakeDescriptionField, value) != true)) {
                    this.VehicleMakeDescriptionField = value;
                    this.RaisePropertyChanged("VehicleMakeDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=46)]
        public string VehicleModelDescription {
            get {
                return this.VehicleModelDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleModelDescriptionField, value) != true)) {
                    this.VehicleModelDescriptionField = value;
                    this.RaisePropertyChanged("VehicleModelDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=47)]
        public string VehicleYear {
            get {
                return this.VehicleYearField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleYearField, value) != true)) {
                    this.VehicleYearField = value;
                    this.RaisePropertyChanged("VehicleYear");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=48)]
        public string VehicleColorCode {
            get {
                return this.VehicleColorCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleColorCodeField, value) != true)) {
                    this.VehicleColorCodeField = value;
                    this.RaisePropertyChanged("VehicleColorCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=49)]
        public string VehicleColorDescription {
            get {
                return this.VehicleColorDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleColorDescriptionField, value) != true)) {
                    this.VehicleColorDescriptionField = value;
                    this.RaisePropertyChanged("VehicleColorDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=50)]
        public bool VehicleCommercialFlag {
            get {
                return this.VehicleCommercialFlagField;
            }
            set {
                if ((this.VehicleCommercialFlagField.Equals(value) != true)) {
                    this.VehicleCommercialFlagField = value;
                    this.RaisePropertyChanged("VehicleCommercialFlag");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=51)]
        public string VehicleTypeCode {
            get {
                return this.VehicleTypeCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleTypeCodeField, value) != true)) {
                    this.VehicleTypeCodeField = value;
                    this.RaisePropertyChanged("VehicleTypeCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=52)]
        public string VehicleTypeDescription {
            get {
                return this.VehicleTypeDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleTypeDescriptionField, value) != true)) {
                    this.VehicleTypeDescriptionField = value;
                    this.RaisePropertyChanged("VehicleTypeDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=53)]
        public bool CommercialViolationFlag {
            get {
                return this.CommercialViolationFlagField;
            }
            set {
                if ((this.CommercialViolationFlagField.Equals(value) != true)) {
                    this.CommercialViolationFlagField = value;
                    this.RaisePropertyChanged("CommercialViolationFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=54)]
        public bool CommercialPounds10To26Flag {
            get {
                return this.CommercialPounds10To26FlagField;
            }
            set {
                if ((this.CommercialPounds10To26FlagField.Equals(value) != true)) {
                    this.CommercialPounds10To26FlagField = value;
                    this.RaisePropertyChanged("CommercialPounds10To26Flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=55)]
        public bool CommercialPoundsOver26Flag {
            get {
                return this.CommercialPoundsOver26FlagField;
            }
            set {
                if ((this.CommercialPoundsOver26FlagField.Equals(value) != true)) {
                    this.CommercialPoundsOver26FlagField = value;
                    this.RaisePropertyChanged("CommercialPoundsOver26Flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=56)]
        public bool Vehicle16PlusFlag {
            get {
                return this.Vehicle16PlusFlagField;
            }
            set {
                if ((this.Vehicle16PlusFlagField.Equals(value) != true)) {
                    this.Vehicle16PlusFlagField = value;
                    this.RaisePropertyChanged("Vehicle16PlusFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=57)]
        public int PoundsOverWeight {
            get {
                return this.PoundsOverWeightField;
            }
            set {
                if ((this.PoundsOverWeightField.Equals(value) != true)) {
                    this.PoundsOverWeightField = value;
                    this.RaisePropertyChanged("PoundsOverWeight");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=58)]
        public string VehicleDOTNumber {
            get {
                return this.VehicleDOTNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleDOTNumberField, value) != true)) {
                    this.VehicleDOTNumberField = value;
                    this.RaisePropertyChanged("VehicleDOTNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=59)]
        public bool VehiclePlacardedFlag {
            get {
                return this.VehiclePlacardedFlagField;
            }
            set {
                if ((this.VehiclePlacardedFlagField.Equals(value) != true)) {
                    this.VehiclePlacardedFlagField = value;
                    this.RaisePropertyChanged("VehiclePlacardedFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=60)]
        public string VehicleHazMatID {
            get {
                return this.VehicleHazMatIDField;
            }
            set {
                if ((object.ReferenceEquals(this.VehicleHazMatIDField, value) != true)) {
                    this.VehicleHazMatIDField = value;
                    this.RaisePropertyChanged("VehicleHazMatID");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=61)]
        public string DefendantCompanyName {
            get {
                return this.DefendantCompanyNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantCompanyNameField, value) != true)) {
                    this.DefendantCompanyNameField = value;
                    this.RaisePropertyChanged("DefendantCompanyName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=62)]
        public string CompanyAddress1 {
            get {
                return this.CompanyAddress1Field;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyAddress1Field, value) != true)) {
                    this.CompanyAddress1Field = value;
                    this.RaisePropertyChanged("CompanyAddress1");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=63)]
        public string CompanyAddress2 {
            get {
                return this.CompanyAddress2Field;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyAddress2Field, value) != true)) {
                    this.CompanyAddress2Field = value;
                    this.RaisePropertyChanged("CompanyAddress2");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=64)]
        public string CompanyCity {
            get {
                return this.CompanyCityField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyCityField, value) != true)) {
                    this.CompanyCityField = value;
                    this.RaisePropertyChanged("CompanyCity");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=65)]
        public string CompanyState {
            get {
                return this.CompanyStateField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyStateField, value) != true)) {
                    this.CompanyStateField = value;
                    this.RaisePropertyChanged("CompanyState");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=66)]
        public string CompanyZip {
            get {
                return this.CompanyZipField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyZipField, value) != true)) {
                    this.CompanyZipField = value;
                    this.RaisePropertyChanged("CompanyZip");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=67)]
        public string CompanyCountry {
            get {
                return this.CompanyCountryField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyCountryField, value) != true)) {
                    this.CompanyCountryField = value;
                    this.RaisePropertyChanged("CompanyCountry");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=68)]
        public string DefendantGnFLicenseNumber {
            get {
                return this.DefendantGnFLicenseNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantGnFLicenseNumberField, value) != true)) {
                    this.DefendantGnFLicenseNumberField = value;
                    this.RaisePropertyChanged("DefendantGnFLicenseNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=69)]
        public System.DateTime InfractionDateTime {
            get {
                return this.InfractionDateTimeField;
            }
            set {
                if ((this.InfractionDateTimeField.Equals(value) != true)) {
                    this.InfractionDateTimeField = value;
                    this.RaisePropertyChanged("InfractionDateTime");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=70)]
        public string SectionNumber {
            get {
                return this.SectionNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.SectionNumberField, value) != true)) {
                    this.SectionNumberField = value;
                    this.RaisePropertyChanged("SectionNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=71)]
        public decimal MilePost {
            get {
                return this.MilePostField;
            }
            set {
                if ((this.MilePostField.Equals(value) != true)) {
                    this.MilePostField = value;
                    this.RaisePropertyChanged("MilePost");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=72)]
        public string RoadTypeCode {
            get {
                return this.RoadTypeCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.RoadTypeCodeField, value) != true)) {
                    this.RoadTypeCodeField = value;
                    this.RaisePropertyChanged("RoadTypeCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=73)]
        public string RoadTypeDescription {
            get {
                return this.RoadTypeDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.RoadTypeDescriptionField, value) != true)) {
                    this.RoadTypeDescriptionField = value;
                    this.RaisePropertyChanged("RoadTypeDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=74)]
        public string TravelDirection {
            get {
                return this.TravelDirectionField;
            }
            set {
                if ((object.ReferenceEquals(this.TravelDirectionField, value) != true)) {
                    this.TravelDirectionField = value;
                    this.RaisePropertyChanged("TravelDirection");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=75)]
        public decimal Latitude {
            get {
                return this.LatitudeField;
            }
            set {
                if ((this.LatitudeField.Equals(value) != true)) {
                    this.LatitudeField = value;
                    this.RaisePropertyChanged("Latitude");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=76)]
        public decimal Longitude {
            get {
                return this.LongitudeField;
            }
            set {
                if ((this.LongitudeField.Equals(value) != true)) {
                    this.LongitudeField = value;
                    this.RaisePropertyChanged("Longitude");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=77)]
        public string LocationDescription {
            get {
                return this.LocationDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.LocationDescriptionField, value) != true)) {
                    this.LocationDescriptionField = value;
                    this.RaisePropertyChanged("LocationDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=78)]
        public string LocationComment {
            get {
                return this.LocationCommentField;
            }
            set {
                if ((object.ReferenceEquals(this.LocationCommentField, value) != true)) {
                    this.LocationCommentField = value;
                    this.RaisePropertyChanged("LocationComment");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=79)]
        public string AgainstCountyCityTownType {
            get {
                return this.AgainstCountyCityTownTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.AgainstCountyCityTownTypeField, value) != true)) {
                    this.AgainstCountyCityTownTypeField = value;
                    this.RaisePropertyChanged("AgainstCountyCityTownType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=80)]
        public string AgainstCountyCityTownCode {
            get {
                return this.AgainstCountyCityTownCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AgainstCountyCityTownCodeField, value) != true)) {
                    this.AgainstCountyCityTownCodeField = value;
                    this.RaisePropertyChanged("AgainstCountyCityTownCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=81)]
        public string AgainstCountyCityTownName {
            get {
                return this.AgainstCountyCityTownNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AgainstCountyCityTownNameField, value) != true)) {
                    this.AgainstCountyCityTownNameField = value;
                    this.RaisePropertyChanged("AgainstCountyCityTownName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=82)]
        public string IncidentDescription {
            get {
                return this.IncidentDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.IncidentDescriptionField, value) != true)) {
                    this.IncidentDescriptionField = value;
                    this.RaisePropertyChanged("IncidentDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=83)]
        public int PostedSpeed {
            get {
                return this.PostedSpeedField;
            }
            set {
                if ((this.PostedSpeedField.Equals(value) != true)) {
                    this.PostedSpeedField = value;
                    this.RaisePropertyChanged("PostedSpeed");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=84)]
        public int CitedSpeed {
            get {
                return this.CitedSpeedField;
            }
            set {
                if ((this.CitedSpeedField.Equals(value) != true)) {
                    this.CitedSpeedField = value;
                    this.RaisePropertyChanged("CitedSpeed");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=85)]
        public string StatuteOrdinanceType {
            get {
                return this.StatuteOrdinanceTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.StatuteOrdinanceTypeField, value) != true)) {
                    this.StatuteOrdinanceTypeField = value;
                    this.RaisePropertyChanged("StatuteOrdinanceType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=86)]
        public string StatuteOrdinanceNumber {
            get {
                return this.StatuteOrdinanceNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.StatuteOrdinanceNumberField, value) != true)) {
                    this.StatuteOrdinanceNumberField = value;
                    this.RaisePropertyChanged("StatuteOrdinanceNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=87)]
        public string StatuteOrdinanceDescription {
            get {
                return this.StatuteOrdinanceDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.StatuteOrdinanceDescriptionField, value) != true)) {
                    this.StatuteOrdinanceDescriptionField = value;
                    this.RaisePropertyChanged("StatuteOrdinanceDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=88)]
        public string VIN {
            get {
                return this.VINField;
            }
            set {
                if ((object.ReferenceEquals(this.VINField, value) != true)) {
                    this.VINField = value;
                    this.RaisePropertyChanged("VIN");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=89)]
        public string ComplainantFirstName {
            get {
                return this.ComplainantFirstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ComplainantFirstNameField, value) != true)) {
                    this.ComplainantFirstNameField = value;
                    this.RaisePropertyChanged("ComplainantFirstName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=90)]
        public string ComplainantLastName {
            get {
                return this.ComplainantLastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ComplainantLastNameField, value) != true)) {
                    this.ComplainantLastNameField = value;
                    this.RaisePropertyChanged("ComplainantLastName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=91)]
        public bool CrashFlag {
            get {
                return this.CrashFlagField;
            }
            set {
                if ((this.CrashFlagField.Equals(value) != true)) {
                    this.CrashFlagField = value;
                    this.RaisePropertyChanged("CrashFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=92)]
        public decimal BAC {
            get {
                return this.BACField;
            }
            set {
                if ((this.BACField.Equals(value) != true)) {
                    this.BACField = value;
                    this.RaisePropertyChanged("BAC");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=93)]
        public System.DateTime SwornDateTime {
            get {
                return this.SwornDateTimeField;
            }
            set {
                if ((this.SwornDateTimeField.Equals(value) != true)) {
                    this.SwornDateTimeField = value;
                    this.RaisePropertyChanged("SwornDateTime");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=94)]
        public string JudgeNotaryType {
            get {
                return this.JudgeNotaryTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.JudgeNotaryTypeField, value) != true)) {
                    this.JudgeNotaryTypeField = value;
                    this.RaisePropertyChanged("JudgeNotaryType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=95)]
        public string JudgeNotaryName {
            get {
                return this.JudgeNotaryNameField;
            }
            set {
                if ((object.ReferenceEquals(this.JudgeNotaryNameField, value) != true)) {
                    this.JudgeNotaryNameField = value;
                    this.RaisePropertyChanged("JudgeNotaryName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=96)]
        public System.DateTime AppearanceDateTime {
            get {
                return this.AppearanceDateTimeField;
            }
            set {
                if ((this.AppearanceDateTimeField.Equals(value) != true)) {
                    this.AppearanceDateTimeField = value;
                    this.RaisePropertyChanged("AppearanceDateTime");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=97)]
        public string AppearAtCourtType {
            get {
                return this.AppearAtCourtTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.AppearAtCourtTypeField, value) != true)) {
                    this.AppearAtCourtTypeField = value;
                    this.RaisePropertyChanged("AppearAtCourtType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=98)]
        public string CourtLocationAddress1 {
            get {
                return this.CourtLocationAddress1Field;
            }
            set {
                if ((object.ReferenceEquals(this.CourtLocationAddress1Field, value) != true)) {
                    this.CourtLocationAddress1Field = value;
                    this.RaisePropertyChanged("CourtLocationAddress1");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=99)]
        public string CourtLocationAddress2 {
            get {
                return this.CourtLocationAddress2Field;
            }
            set {
                if ((object.ReferenceEquals(this.CourtLocationAddress2Field, value) != true)) {
                    this.CourtLocationAddress2Field = value;
                    this.RaisePropertyChanged("CourtLocationAddress2");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=100)]
        public string CourtLocationCityCode {
            get {
                return this.CourtLocationCityCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.CourtLocationCityCodeField, value) != true)) {
                    this.CourtLocationCityCodeField = value;
                    this.RaisePropertyChanged("CourtLocationCityCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=101)]
        public string CourtLocationCityName {
            get {
                return this.CourtLocationCityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CourtLocationCityNameField, value) != true)) {
                    this.CourtLocationCityNameField = value;
                    this.RaisePropertyChanged("CourtLocationCityName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=102)]
        public string CourtLocationZip {
            get {
                return this.CourtLocationZipField;
            }
            set {
                if ((object.ReferenceEquals(this.CourtLocationZipField, value) != true)) {
                    this.CourtLocationZipField = value;
                    this.RaisePropertyChanged("CourtLocationZip");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=103)]
        public bool MustAppearFlag {
            get {
                return this.MustAppearFlagField;
            }
            set {
                if ((this.MustAppearFlagField.Equals(value) != true)) {
                    this.MustAppearFlagField = value;
                    this.RaisePropertyChanged("MustAppearFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=104)]
        public bool ForfeitBondFlag {
            get {
                return this.ForfeitBondFlagField;
            }
            set {
                if ((this.ForfeitBondFlagField.Equals(value) != true)) {
                    this.ForfeitBondFlagField = value;
                    this.RaisePropertyChanged("ForfeitBondFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=105)]
        public byte[] DefendantSignature {
            get {
                return this.DefendantSignatureField;
            }
            set {
                if ((object.ReferenceEquals(this.DefendantSignatureField, value) != true)) {
                    this.DefendantSignatureField = value;
                    this.RaisePropertyChanged("DefendantSignature");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=106)]
        public string OfficerFirstName {
            get {
                return this.OfficerFirstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OfficerFirstNameField, value) != true)) {
                    this.OfficerFirstNameField = value;
                    this.RaisePropertyChanged("OfficerFirstName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=107)]
        public string OfficerLastName {
            get {
                return this.OfficerLastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OfficerLastNameField, value) != true)) {
                    this.OfficerLastNameField = value;
                    this.RaisePropertyChanged("OfficerLastName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=108)]
        public string OfficerBadgeNumber {
            get {
                return this.OfficerBadgeNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.OfficerBadgeNumberField, value) != true)) {
                    this.OfficerBadgeNumberField = value;
                    this.RaisePropertyChanged("OfficerBadgeNumber");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=109)]
        public string OfficerDepartment {
            get {
                return this.OfficerDepartmentField;
            }
            set {
                if ((object.ReferenceEquals(this.OfficerDepartmentField, value) != true)) {
                    this.OfficerDepartmentField = value;
                    this.RaisePropertyChanged("OfficerDepartment");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=110)]
        public string OfficerAgencyORICode {
            get {
                return this.OfficerAgencyORICodeField;
            }
            set {
                if ((object.ReferenceEquals(this.OfficerAgencyORICodeField, value) != true)) {
                    this.OfficerAgencyORICodeField = value;
                    this.RaisePropertyChanged("OfficerAgencyORICode");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=111)]
        public string OfficerAgencyDescription {
            get {
                return this.OfficerAgencyDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.OfficerAgencyDescriptionField, value) != true)) {
                    this.OfficerAgencyDescriptionField = value;
                    this.RaisePropertyChanged("OfficerAgencyDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=112)]
        public decimal BondAmount {
            get {
                return this.BondAmountField;
            }
            set {
                if ((this.BondAmountField.Equals(value) != true)) {
                    this.BondAmountField = value;
                    this.RaisePropertyChanged("BondAmount");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=113)]
        public bool NoBondTakenFlag {
            get {
                return this.NoBondTakenFlagField;
            }
            set {
                if ((this.NoBondTakenFlagField.Equals(value) != true)) {
                    this.NoBondTakenFlagField = value;
                    this.RaisePropertyChanged("NoBondTakenFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=114)]
        public bool SeatBeltInUseFlag {
            get {
                return this.SeatBeltInUseFlagField;
            }
            set {
                if ((this.SeatBeltInUseFlagField.Equals(value) != true)) {
                    this.SeatBeltInUseFlagField = value;
                    this.RaisePropertyChanged("SeatBeltInUseFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=115)]
        public bool ArrestedFlag {
            get {
                return this.ArrestedFlagField;
            }
            set {
                if ((this.ArrestedFlagField.Equals(value) != true)) {
                    this.ArrestedFlagField = value;
                    this.RaisePropertyChanged("ArrestedFlag");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=116)]
        public int ItemsAllowedInPossession {
            get {
                return this.ItemsAllowedInPossessionField;
            }
            set {
                if ((this.ItemsAllowedInPossessionField.Equals(value) != true)) {
                    this.ItemsAllowedInPossessionField = value;
                    this.RaisePropertyChanged("ItemsAllowedInPossession");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=117)]
        public int ItemsInPossession {
            get {
                return this.ItemsInPossessionField;
            }
            set {
                if ((this.ItemsInPossessionField.Equals(value) != true)) {
                    this.ItemsInPossessionField = value;
                    this.RaisePropertyChanged("ItemsInPossession");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=118)]
        public string NiemXML {
            get {
                return this.NiemXMLField;
            }
            set {
                if ((object.ReferenceEquals(this.NiemXMLField, value) != true)) {
                    this.NiemXMLField = value;
                    this.RaisePropertyChanged("NiemXML");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=119)]
        public byte[] CitationPDF {
            get {
                return this.CitationPDFField;
            }
            set {
                if ((object.ReferenceEquals(this.CitationPDFField, value) != true)) {
                    this.CitationPDFField = value;
                    this.RaisePropertyChanged("CitationPDF");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=120)]
        public string ImportStatus {
            get {
                return this.ImportStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.ImportStatusField, value) != true)) {
                    this.ImportStatusField = value;
                    this.RaisePropertyChanged("ImportStatus");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=121)]
        public string ImportMessage {
            get {
                return this.ImportMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ImportMessageField, value) != true)) {
                    this.ImportMessageField = value;
                    this.RaisePropertyChanged("ImportMessage");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
