using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using NLog;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.Exporting.ShowMe_1_1.Case;

namespace Vellalor.Activity.Exporting.ShowMe_1_1
{
    /// <summary>
    /// This class will be used to parse the XML and bind the data into nested classes of type to use
    /// It contains all the naming conventions establish for the XML for each class
    /// </summary>
    static class ShowMeObjectReader
    {
        #region Constants

        private const string BINARY_DOCUMENT_BYTES = "BinaryDocumentBytes";
        private const string BINARY_DOCUMENT_BYTES_1 = "BinaryDocumentBytes_1";
        private const string BINARY_DOCUMENT_BYTES_FORMAT = "BinaryDocumentBytes_{0}";
        private const string BINARY_DOCUMENT_DESCRIPTION = "BinaryDocumentDescription";
        private const string BINARY_DOCUMENT_DESCRIPTION_1 = "BinaryDocumentDescription_1";
        private const string BINARY_DOCUMENT_DESCRIPTION_FORMAT = "BinaryDocumentDescription_{0}";
        private const string BINARY_DOCUMENT_FORMAT = "BinaryDocumentFormat";
        private const string BINARY_DOCUMENT_FORMAT_1 = "BinaryDocumentFormat_1";
        private const string BINARY_DOCUMENT_FORMAT_FORMAT = "BinaryDocumentFormat_{0}";
        private const string CASE_FILING_DOCKET_CODE = "CaseFilingDocketCode";
        private const string CASE_INFORMATION_CASE_LEVEL_SECURITY = "CaseInformationCaseLevelSecurity";
        private const string CASE_INFORMATION_COURT_HEARING_DATE = "CaseInformationCourtHearingDate";
        private const string CASE_INFORMATION_FILING_COURT_LOCATION = "CaseInformationFilingCourtLocation";
        private const string CASE_INFORMATION_PROSECUTOR_CASE_NUMBER = "CaseInformationProsecutorCaseNumber";
        private const string CASE_TYPE = "CaseType";
        private const string CASE_TYPE_FORMAT = "CaseType_{0}";
        private const string CHARGE_CHARGE_DESCRIPTION = "ChargeChargeDescription";
        private const string CHARGE_CHARGE_DESCRIPTION_FORMAT = "ChargeChargeDescription_{0}";
        private const string CHARGE_FEDERAL_NCIC_NUMBER = "ChargeFederalNcicNumber";
        private const string CHARGE_FEDERAL_NCIC_NUMBER_FORMAT = "ChargeFederalNcicNumber_{0}";
        private const string CHARGE_MISSOURI_UNIFORM_CHARGE_CODE = "ChargeMissouriUniformChargeCode";
        private const string CHARGE_MISSOURI_UNIFORM_CHARGE_CODE_FORMAT = "ChargeMissouriUniformChargeCode_{0}";
        private const string CHARGE_VIOLATION_DATE = "ChargeViolationDate";
        private const string CHARGE_VIOLATION_DATE_FORMAT = "ChargeViolationDate_{0}";
        private const string CHARGE_VIOLATION_NUMBER = "ChargeViolationNumber";
        private const string CHARGE_VIOLATION_NUMBER_FORMAT = "ChargeViolationNumber_{0}";
        private const string CITATION = "Citation";
        private const string CITATION_ALCOHOL_RELATED_ACCIDENT_INDICATOR = "CitationAlcoholRelatedAccidentIndicator";
        private const string CITATION_ALCOHOL_RELATED_ACCIDENT_INDICATOR_FORMAT = "CitationAlcoholRelatedAccidentIndicator_{0}";
        private const string CITATION_CLOCKED_SPEED = "CitationClockedSpeed";
        private const string CITATION_CLOCKED_SPEED_FORMAT = "CitationClockedSpeed_{0}";
        private const string CITATION_DETECTION_METHOD = "CitationDetectionMethod";
        private const string CITATION_DETECTION_METHOD_FORMAT = "CitationDetectionMethod_{0}";
        private const string CITATION_FCC_FINES_AND_COSTS = "CitationFCCFinesAndCosts";
        private const string CITATION_FCC_FINES_AND_COSTS_FORMAT = "CitationFCCFinesAndCosts_{0}";
        private const string CITATION_FINE = "CitationFine";
        private const string CITATION_FINE_FORMAT = "CitationFine_{0}";
        private const string CITATION_HAZARDOUS_MATERIAL_INDICATOR = "CitationHazardousMaterialIndicator";
        private const string CITATION_HAZARDOUS_MATERIAL_INDICATOR_FORMAT = "CitationHazardousMaterialIndicator_{0}";
        private const string CITATION_NUMBER = "CitationNumber";
        private const string CITATION_NUMBER_FORMAT = "CitationNumber_{0}";
        private const string CITATION_POSTED_SPEED = "CitationPostedSpeed";
        private const string CITATION_POSTED_SPEED_FORMAT = "CitationPostedSpeed_{0}";
        private const string CITATION_SIGN_AND_WORKERS_PRESENT_INDICATOR = "CitationSignAndWorkersPresentIndicator";
        private const string CITATION_SIGN_AND_WORKERS_PRESENT_INDICATOR_FORMAT = "CitationSignAndWorkersPresentIndicator_{0}";
        private const string DEFENDANT_ADDRESS_CITY = "DefendantAddressCity";
        private const string DEFENDANT_ADDRESS_STATE = "DefendantAddressState";
        private const string DEFENDANT_ADDRESS_STREET_ADDRESS0 = "DefendantAddressStreetAddress0";
        private const string DEFENDANT_ADDRESS_STREET_ADDRESS1 = "DefendantAddressStreetAddress1";
        private const string DEFENDANT_ADDRESS_STREET_ADDRESS2 = "DefendantAddressStreetAddress2";
        private const string DEFENDANT_ADDRESS_TYPE_CODE = "DefendantAddressTypeCode";
        private const string DEFENDANT_ADDRESS_ZIP_CODE = "DefendantAddressZipCode";
        private const string DEFENDANT_DATE_OF_BIRTH = "DefendantDateOfBirth";
        private const string DEFENDANT_DRIVERS_LICENSE_CDL = "DefendantDriversLicenseCDL";
        private const string DEFENDANT_DRIVERS_LICENSE_NUMBER = "DefendantDriversLicenseNumber";
        private const string DEFENDANT_DRIVERS_LICENSE_STATE = "DefendantDriversLicenseState";
        private const string DEFENDANT_EYE_COLOR = "DefendantEyeColor";
        private const string DEFENDANT_FIRST_NAME = "DefendantFirstName";
        private const string DEFENDANT_HAIR_COLOR = "DefendantHairColor";
        private const string DEFENDANT_HEIGHT = "DefendantHeight";
        private const string DEFENDANT_LAST_NAME = "DefendantLastName";
        private const string DEFENDANT_MIDDLE_NAME = "DefendantMiddleName";
        private const string DEFENDANT_RACE = "DefendantRace";
        private const string DEFENDANT_SEX = "DefendantSex";
        private const string DEFENDANTS_WEIGHT = "DefendantsWeight";
        private const string INCIDENT_ARRESTING_AGENCY_ID = "IncidentArrestingAgencyID";
        private const string INCIDENT_BOATING_OR_TRAFFIC_LOCATION = "IncidentBoatingOrTrafficLocation";
        private const string INCIDENT_CASE_NUMBER = "IncidentCaseNumber";
        private const string INCIDENT_ID = "IncidentId";
        private const string INCIDENT_IS_SUBJECT_IN_CUSTODY_INDICATOR = "IncidentIsSubjectInCustodyIndicator";
        private const string INCIDENT_LOCATION_CITY = "IncidentLocationCity";
        private const string INCIDENT_LOCATION_STREET_ADDRESS0 = "IncidentLocationStreetAddress0";
        private const string INCIDENT_LOCATION_STREET_ADDRESS1 = "IncidentLocationStreetAddress1";
        private const string INCIDENT_LOCATION_STREET_ADDRESS2 = "IncidentLocationStreetAddress2";
        private const string INCIDENT_LOCATION_ZIP_CODE = "IncidentLocationZipCode";
        private const string INCIDENT_NUMBER = "IncidentNumber";
        private const string INCIDENT_TRACKING_NUMBER = "IncidentTrackingNumber";
        private const string OFFICER_BADGE_NUMBER = "OfficerBadgeNumber";
        private const string OFFICER_FIRST_NAME = "OfficerFirstName";
        private const string OFFICER_LAST_NAME = "OfficerLastName";
        private const string PATH = "Log.txt";
        private const string PROSECUTOR_ORI = "ProsecutorOri";
        private const string TICKET_ID = "TicketId";
        private const string TICKET_ID_FORMAT = "TicketId_{0}";
        private const string VEHICLE_CMV_INDICATOR = "VehicleCMVIndicator";
        private const string VEHICLE_COLOR = "VehicleColor";
        private const string VEHICLE_LICENSE_NUMBER = "VehicleLicenseNumber";
        private const string VEHICLE_LICENSE_STATE = "VehicleLicenseState";
        private const string VEHICLE_LICENSE_YEAR = "VehicleLicenseYear";
        private const string VEHICLE_MAKE = "VehicleMake";
        private const string VEHICLE_MODEL = "VehicleModel";
        private const string VEHICLE_STYLE = "VehicleStyle";
        private const string VEHICLE_VIN = "VehicleVIN";
        private const string VEHICLE_YEAR = "VehicleYear";

        #endregion

        private static ILogger _Logger = LogManager.GetLogger("SequenceLogger");

        #region Methods
        /// <summary>
        /// This function is used to get each element enclosed in charge tags 
        /// </summary>
        /// <param name="xelement"></param>
        /// <returns></returns>
        private static IEnumerable<XElement> GetChargeElements(XElement xelement)
        {
            // Matches only elements named exactly "Charge_1" at any depth, and only those with
            // children.
            return
                from singleCharge in
                    xelement.Descendants("Charge_1")
                where singleCharge.HasElements
                select singleCharge;
        }

        /// <summary>
        /// This function willl return all the elements enclosed in the citation tags
        /// </summary>
        /// <param name="xdoc"></param>
        /// <returns></returns>
        private static IEnumerable<XElement>GetCitationElements(XDocument xdoc)
        {
            // Selects Citation elements at any depth that have child elements; a nested Citation
            // would be returned as well as its ancestor.
            return
                from singleCase in
                    xdoc.Descendants(CITATION)
                where singleCase.HasElements
                select singleCase;
        }

        /// <summary>
        /// this reads the case information for a single charged case
        /// </summary>
        /// <param name="citationValues"></param>
        /// <param name="citationNumberToTicketIdLookup"></param>
        /// <returns></returns>
        private static CaseInformation ReadCaseInformation([NotNull] IDictionary<string, string> citationValues,
            [NotNull] IDictionary<string, int> citationNumberToTicketIdLookup)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");
            if (citationNumberToTicketIdLookup == null)
                throw new ArgumentNullException("citationNumberToTicketIdLookup");

            var readDoc = false;

            // The plain indexer is used for FilingCourtLocation, CaseLevelSecurity and
            // ProsecutorCaseNumber, so these tags must be present, even if empty, or
            // KeyNotFoundException is thrown. The hearing date is optional and becomes null when
            // missing or unparsable.
            var caseInformation = new CaseInformation
            {
                FilingCourtLocation = citationValues[CASE_INFORMATION_FILING_COURT_LOCATION],
                CourtHearingDate = TryRead(citationValues,
                    CASE_INFORMATION_COURT_HEARING_DATE,
                    out DateTime xdate)
                    ? xdate
                    : default(DateTime?),
                CaseLevelSecurity = citationValues[CASE_INFORMATION_CASE_LEVEL_SECURITY],
                ProsecutorCaseNumber = citationValues[CASE_INFORMATION_PROSECUTOR_CASE_NUMBER]
            };
            _Logger.Debug("Created CaseInformation Object");

			//  if defendant fails a TryReadDefendent functions than that 
			//  means that they are null in the XML
			//  and are not required to be passed in
            if(TryReadDefendant(citationValues, out PersonOffender defendent))
            {
                caseInformation.Defendant = defendent;
                _Logger.Debug("Defendant Object Added to the Case Information Object");
            }
				

            var incident = ReadIncident(citationValues);

            //  fall back to incident id and citation number when no case number was read
            if (String.IsNullOrEmpty(incident.LawEnforcementCaseNumber))
            {
                // Fallback case number is the raw concatenation with no separator, e.g. IncidentId
                // "42" and CitationNumber "A1001" give "42A1001". Both keys must exist or the
                // indexer throws.
                incident.LawEnforcementCaseNumber = string.Format("{0}{1}", citationValues[INCIDENT_ID],
                    citationValues[CITATION_NUMBER]);
            }

            // Assumes TryReadDefendant succeeded. When DefendantLastName is absent, Defendant is
            // whatever CaseInformation was constructed with, so this line depends on that default
            // being non-null.
            caseInformation.Defendant.Incidents.Add(incident);
            

            var caseFiling = new CaseFiling
            {
                DocketCode = citationValues[CASE_FILING_DOCKET_CODE]
            };
            _Logger.Debug("CaseFiling Object was Created");

            // Case type is optional; a missing or empty CaseType adds nothing and the severity
            // code comes from whatever CaseType holds by default.
            var caseType = new CaseType();
            string type;
            if (citationValues.TryGetValue(CASE_TYPE, out type) && !string.IsNullOrEmpty(type))
            {
                caseType.Add(type);
            }
            

            //  determines if it is appropriate to read the documents contained in 
            //  the charges or if we need to read the documents coming in from the casefiling
            // reads the charge
            var charge = ReadCharge(citationValues);
            // The charge shares the same Officer instance as the incident's arresting officer, so
            // later changes to one show up on the other.
            charge.Citation.IssuingOfficer = incident.ArrestingOfficer;
            var ucn = charge.Citation.UniformCitationNumber;
            incident.Charges.Add(charge);
            _Logger.Debug("Charge Object Added to the Incident Object");

            
            // A document is filed only when BinaryDocumentBytes has non-whitespace content.
            BinaryDocument document;
            if (TryReadBinaryDocument(citationValues, out document))
            {
                _Logger.Debug("BinaryDocument Object for Citation " + ucn + " was created");
                readDoc = true;
                caseFiling.Documents.Add(document);
            }
            // Dictionary.Add throws if two citations share the same citation number, and int.Parse
            // throws when TicketId is missing, empty or non-numeric. Either failure aborts the
            // whole collection read, not just this citation.
            var ticketId = int.Parse(citationValues[TICKET_ID]);
            if (!string.IsNullOrEmpty(ucn) || !citationNumberToTicketIdLookup.ContainsKey(ucn))
                citationNumberToTicketIdLookup.Add(ucn, ticketId);
            _Logger.Debug("Ticket Id Added the CitationNumberTicketIdLookup");

            caseInformation.CaseType = caseType.CaseTypeSeverityCode;

            //  determines if it is appropriate to read the documents contained in 
            //  the charges or if we need to read the documents coming in from the casefiling
            BinaryDocument caseDocument;
            // In this overload the same TryReadBinaryDocument call already ran above with the same
            // input. If it failed then, it fails again, so this branch never adds a document here.
            if (!readDoc && TryReadBinaryDocument(citationValues, out caseDocument))
            {
                caseFiling.Documents.Add(caseDocument);
            }



            Vehicle vehicle;
            bool? isCmv;
            // Vehicle data is read once per citation and attached only to the first charge. It
            // needs at least one charge in Charges, which ReadCharge above always provides.
            if (TryReadDefendantVehicle(citationValues, out vehicle, out isCmv))
            {
                incident.Charges[0].Citation.Vehicle = vehicle;
                _Logger.Debug("Vehicle Object was Added to Citation[0]");

                // The CMV indicator is set only when VehicleCMVIndicator parses as a bool, leaving
                // the citation's default otherwise.
                if (isCmv.HasValue)
                {
                    incident.Charges[0].Citation.CMVIndicator = isCmv;
                }
            }

            caseInformation.CaseFilings.Add(caseFiling);
            _Logger.Debug("CaseFiling was Added to CaseInformation");

            return caseInformation;
        }

        /// <summary>
        /// This will read the information from a multi charge case
        /// </summary>
        /// <param name="citationValues"> the values between the citation tags</param>
        /// <param name="chargeValuesCollection"> a collection of all the charges</param>
        /// <param name="citationNumberToTicketIdLookup"></param>
        /// <returns></returns>
        private static CaseInformation ReadCaseInformation([NotNull]IDictionary<string, string> citationValues,
            [NotNull]IEnumerable<IDictionary<string,string>> chargeValuesCollection,
            [NotNull]IDictionary<string, int> citationNumberToTicketIdLookup)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");
            if (chargeValuesCollection == null)
                throw new ArgumentNullException("chargeValuesCollection");
            if (citationNumberToTicketIdLookup == null)
                throw new ArgumentNullException("citationNumberToTicketIdLookup");

            var readDoc = false;

            var caseInformation = new CaseInformation
            {
                FilingCourtLocation = citationValues[CASE_INFORMATION_FILING_COURT_LOCATION],
                CourtHearingDate = TryRead(citationValues,
                    CASE_INFORMATION_COURT_HEARING_DATE,
                    out DateTime xdate)
                    ? xdate
                    : default(DateTime?),
                CaseLevelSecurity = citationValues[CASE_INFORMATION_CASE_LEVEL_SECURITY],
                ProsecutorCaseNumber = citationValues[CASE_INFORMATION_PROSECUTOR_CASE_NUMBER]
            };
            _Logger.Debug("Created CaseInformation Object");

            // Unlike the single-charge overload, no fallback case number is built when
            // IncidentCaseNumber is empty.
            if (TryReadDefendant(citationValues, out PersonOffender defendant))
            {
                caseInformation.Defendant = defendant;
                _Logger.Debug("Defendant Object Added to the Case Information Object");
            }

            var incident = ReadIncident(citationValues);
            // As in the single-charge overload, this relies on Defendant being non-null when no
            // defendant last name was read.
            caseInformation.Defendant.Incidents.Add(incident);

            var caseFiling = new CaseFiling
            {
                DocketCode = citationValues[CASE_FILING_DOCKET_CODE]
            };
            _Logger.Debug("CaseFiling Object was Created");

            var caseType = new CaseType();

            _Logger.Debug("Entering Charges Loop");
            // Charge indexes start at 1 and follow enumeration order. Every per-charge key is
            // suffixed with this number, e.g. the third charge reads "ChargeChargeDescription_3"
            // and "TicketId_3".
            var chargeIndex = 1;
            foreach(var chargeValues in chargeValuesCollection)
            {
                string type;
                // Each charge may add its own CaseType_n; CaseType then derives a single severity
                // code from all the values added.
                if(chargeValues.TryGetValue(string.Format(CASE_TYPE_FORMAT, chargeIndex), out type) && !string.IsNullOrEmpty(type))
                {
                    caseType.Add(type);
                }

                var charge = ReadCharge(citationValues, chargeValues, chargeIndex);
                charge.Citation.IssuingOfficer = incident.ArrestingOfficer;
                var ucn = charge.Citation.UniformCitationNumber;
                incident.Charges.Add(charge);
                _Logger.Debug("Charge Object Added to the Incident Object");

                BinaryDocument document;
                // Unlike the single-charge path, the presence check reads chargeValues while the
                // document fields are read from citationValues, so both dictionaries need the
                // indexed BinaryDocument keys.
                if (TryReadBinaryDocument(citationValues, chargeValues, chargeIndex, out document))
                {
                    _Logger.Debug("BinaryDocument Object for Citation " + ucn + " was created");
                    readDoc = true;
                    caseFiling.Documents.Add(document);
                }
                // TicketId_n must be present and numeric, and each charge's citation number must
                // be unique across the whole document, or Add or int.Parse throws.
                citationNumberToTicketIdLookup.Add(ucn, int.Parse(chargeValues[string.Format(TICKET_ID_FORMAT, chargeIndex)]));
                _Logger.Debug("Ticket Id Added the CitationNumberTicketIdLookup");

                chargeIndex++;
            }
            _Logger.Debug("Exiting Charges Loop");

            caseInformation.CaseType = caseType.CaseTypeSeverityCode;

            BinaryDocument caseDocument;
            // The citation-level document is a fallback used only when no charge supplied an
            // indexed document.
            if (!readDoc && TryReadBinaryDocument(citationValues, out caseDocument))
            {
                caseFiling.Documents.Add(caseDocument);
            }

            Vehicle vehicle;
            bool? isCmv;
            // If chargeValuesCollection is empty, Charges has no element 0 and a vehicle present
            // in the XML makes this line throw.
            if (TryReadDefendantVehicle(citationValues, out vehicle, out isCmv))
            {
                incident.Charges[0].Citation.Vehicle = vehicle;
                _Logger.Debug("Vehicle Object was Added to Citation[0]");

                if (isCmv.HasValue)
                {
                    incident.Charges[0].Citation.CMVIndicator = isCmv;
                }
            }

            caseInformation.CaseFilings.Add(caseFiling);
            _Logger.Debug("CaseFiling was Added to CaseInformation");

            return caseInformation;
        }

        /// <summary>
        /// This function si the main processing function to make the calls to read the information needed from
        /// the XML
        /// Any single citation will be bound to the CaseInformation Dictionary
        /// to be sent send to ShowMe web services
        /// </summary>
        /// <param name="xdoc"> xml Document</param>
        /// <param name="citationNumberToTicketIdLookup"> saved information to track ticket keys </param>
        /// <returns></returns>
        public static IDictionary<string, CaseInformation> ReadCaseInformationCollection([NotNull] XDocument xdoc,
            out IDictionary<string, int> citationNumberToTicketIdLookup)
        {
            if (xdoc == null) throw new ArgumentNullException("xdoc");
            citationNumberToTicketIdLookup = new Dictionary<string, int>();
            IDictionary<string, CaseInformation> result = new Dictionary<string, CaseInformation>();

			

            int index = 1;
            // Only Citation elements with child elements are processed; empty Citation tags are
            // skipped. Only the single-charge overload of ReadCaseInformation is used here.
            foreach (var recordOrChargeElement in GetCitationElements(xdoc))
            {
                var citationValues = GetChildValues(recordOrChargeElement);
                // The lookup is filled inside ReadCaseInformation using the citation number as
                // read, even when it is empty. That differs from the fallback key computed below,
                // so result and the lookup can be keyed differently for the same citation.
                var cit = ReadCaseInformation(citationValues, citationNumberToTicketIdLookup);
                // ProsecutorOri is optional; Prosecutor must already be non-null on
                // CaseInformation for this assignment to succeed.
                if (citationValues.ContainsKey(PROSECUTOR_ORI))
                    cit.Prosecutor.ProsecutorOri = citationValues[PROSECUTOR_ORI];

                // The indexer throws KeyNotFoundException when CitationNumber is missing entirely;
                // only an empty value reaches the fallback below.
                var ucn = citationValues[CITATION_NUMBER];
                if(string.IsNullOrEmpty(ucn))
                {
                    var now = DateTime.Now;
                    // Fallback key has no separators or zero padding, e.g. IncidentId "7" at
                    // 2024-03-05 09:04:02 gives "7202435942". Different timestamps can yield the
                    // same string, and two empty-number citations with the same IncidentId read
                    // within one second collide, making result.Add throw.
                    ucn = string.Format("{0}{1}{2}{3}{4}{5}{6}", 
                        citationValues[INCIDENT_ID], 
                        now.Year,
                        now.Month,
                        now.Day,
                        now.Hour,
                        now.Minute,
                        now.Second);
                }
                result.Add(ucn,
                    cit);
                index++;
                _Logger.Debug("Case Information Binding Success. Citation " + ucn + " Added to CaseInformationToSend Dict");
            }
            

            return result;
        }

        /// <summary>
        /// This bind the data to the related class bind in from the citation tags of the Xml
        /// </summary>
        /// <param name="citationValues"></param>
        /// <returns></returns>
        private static Charge ReadCharge([NotNull] IDictionary<string, string> citationValues)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");

            // Description, violation number, uniform charge code and NCIC number tags must all
            // exist; only the violation date is optional.
            var charge = new Charge
            {
                ChargeDescription = citationValues[CHARGE_CHARGE_DESCRIPTION],
                ViolationDate = TryRead(citationValues,
                    CHARGE_VIOLATION_DATE,
                    out DateTime xdate)
                    ? xdate
                    : default(DateTime?),
                ViolationNumber = citationValues[CHARGE_VIOLATION_NUMBER],
                MissouriUniformChargeCode = citationValues[CHARGE_MISSOURI_UNIFORM_CHARGE_CODE],
                FederalNcicNumber = citationValues[CHARGE_FEDERAL_NCIC_NUMBER],


            };
            _Logger.Debug("Charge Object " + citationValues[CHARGE_VIOLATION_NUMBER] + " was Created");

            charge.Citation = ReadCitation(citationValues);
            _Logger.Debug("Citation Object was created and Added to the Charge Object");

            return charge;
        }

        /// <summary>
        /// This function will bind the charge information into an object to send to ShowMe services
        /// </summary>
        /// <param name="citationValues"> Citation tags information</param>
        /// <param name="chargeValues"> Singe charge tag information</param>
        /// <returns></returns>
        private static Charge ReadCharge([NotNull]IDictionary<string, string> citationValues, 
            [NotNull]IDictionary<string, string> chargeValues, 
            int chargeIndex)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");
            if (chargeValues == null)
                throw new ArgumentNullException("chargeValues");

            var charge = new Charge
            {
                ChargeDescription = chargeValues[string.Format(CHARGE_CHARGE_DESCRIPTION_FORMAT, chargeIndex)],
                ViolationDate = TryRead(chargeValues,
                    string.Format(CHARGE_VIOLATION_DATE_FORMAT, chargeIndex),
                    out DateTime xdate)
                    ? xdate
                    : default(DateTime?),
                ViolationNumber = chargeValues[string.Format(CHARGE_VIOLATION_NUMBER_FORMAT, chargeIndex)],
                MissouriUniformChargeCode = chargeValues[string.Format(CHARGE_MISSOURI_UNIFORM_CHARGE_CODE_FORMAT, chargeIndex)],
                FederalNcicNumber = chargeValues[string.Format(CHARGE_FEDERAL_NCIC_NUMBER_FORMAT, chargeIndex)],
            };
            _Logger.Debug("Charge Object " + chargeValues[string.Format(CHARGE_VIOLATION_NUMBER_FORMAT, chargeIndex)] + " was Created");

            charge.Citation = ReadCitation(citationValues, chargeValues, chargeIndex);
            _Logger.Debug("Citation Object was created and Added to the Charge Object");

            return charge;
        }

        /// <summary>
        /// this function will bind the data into a citation object to send to ShowMe services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <returns></returns>
        private static Citation ReadCitation([NotNull]IDictionary<string, string> citationValues)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");

            // Sign-and-workers and hazmat indicators become null unless the text parses as a bool;
            // "true"/"false" in any casing are accepted. CitationNumber and
            // CitationAlcoholRelatedAccidentIndicator are required keys.
            var citation = new Citation
            {
                SignAndWorkersPresentIndicator = TryRead(citationValues,
                    CITATION_SIGN_AND_WORKERS_PRESENT_INDICATOR,
                    out bool swpi)
                    ? swpi
                    : default(bool?),
                UniformCitationNumber = citationValues[CITATION_NUMBER],
                HazardousMaterialIndicator = TryRead(citationValues,
                    CITATION_HAZARDOUS_MATERIAL_INDICATOR,
                    out bool hazmat)
                    ? hazmat
                    : default(bool?),
                AlcoholRelatedAccidentIndicator = citationValues[CITATION_ALCOHOL_RELATED_ACCIDENT_INDICATOR],
                FCCFinesAndCosts = TryReadFineAndCosts(citationValues,
                    out decimal finescosts)
                    ? finescosts
                    : default(decimal?)
            };

            string speed;
            // Posted speed and detection method are required only when a clocked speed tag is
            // present; without it all three stay unset.
            if (citationValues.TryGetValue(CITATION_CLOCKED_SPEED, out speed))
            {
                citation.ClockedSpeed = speed;
                citation.PostedSpeed = citationValues[CITATION_POSTED_SPEED];
                citation.DetectionMethod = citationValues[CITATION_DETECTION_METHOD];
            }
            return citation;
        }

        /// <summary>
        /// this function will bind the data for each charge in a multi charge case and bind it to an object to send
        /// to show me services
        /// </summary>
        /// <param name="citationValues"> Citation tag information </param>
        /// <param name="chargeValues"> Single Charge tag information</param>
        /// <returns></returns>
        private static Citation ReadCitation([NotNull]IDictionary<string, string> citationValues, [NotNull]IDictionary<string, string> chargeValues, int chargeIndex)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");
            if (chargeValues == null)
                throw new ArgumentNullException("chargeValues");

            var citation = new Citation
            {
                SignAndWorkersPresentIndicator = TryRead(chargeValues,
                    string.Format( CITATION_SIGN_AND_WORKERS_PRESENT_INDICATOR_FORMAT, chargeIndex),
                    out bool swpi)
                    ? swpi
                    : default(bool?),
                UniformCitationNumber = chargeValues[CITATION_NUMBER],
                HazardousMaterialIndicator = TryRead(chargeValues,
                    string.Format(CITATION_HAZARDOUS_MATERIAL_INDICATOR_FORMAT, chargeIndex),
                    out bool hazmat)
                    ? hazmat
                    : default(bool?),
                AlcoholRelatedAccidentIndicator = chargeValues[string.Format(CITATION_ALCOHOL_RELATED_ACCIDENT_INDICATOR_FORMAT, chargeIndex)],
                FCCFinesAndCosts = TryReadFineAndCosts(citationValues,
                    chargeIndex,
                    out decimal finescosts)
                    ? finescosts
                    : default(decimal?)
            };

            string speed;
            if (chargeValues.TryGetValue(string.Format(CITATION_CLOCKED_SPEED_FORMAT, chargeIndex), out speed))
            {
                citation.ClockedSpeed = speed;
                citation.PostedSpeed = chargeValues[string.Format(CITATION_POSTED_SPEED_FORMAT, chargeIndex)];
                citation.DetectionMethod = chargeValues[string.Format(CITATION_DETECTION_METHOD_FORMAT, chargeIndex)];
            }
            return citation;
        }

        /// <summary>
        /// this function will return all the citation numbers from a single charge record
        /// </summary>
        /// <param name="xdoc"></param>
        /// <returns></returns>
        public static IEnumerable<string> ReadCitationNumbers([NotNull]XDocument xdoc)
        {
            if (xdoc == null)
                throw new ArgumentNullException("xdoc");
            // Contains is a substring match on the full element name, so indexed tags such as
            // "CitationNumber_2" are returned too, along with any other tag whose name includes
            // "CitationNumber". The query is deferred and runs each time it is enumerated.
            return from x in xdoc.Descendants()
                   where x.Name.ToString().Contains(CITATION_NUMBER)
                   select x.Value;
        }


        /// <summary>
        /// this function will return all the citation numbers from a single charge record and also
        /// from a charge record with multiple violations
        /// </summary>
        /// <param name="xdoc"></param>
        /// <returns></returns>
        public static IEnumerable<string> ReadCitationNumbersMultiViolation([NotNull]XDocument xdoc)
        {
            if (xdoc == null)
                throw new ArgumentNullException("xdoc");
            // Identical query to ReadCitationNumbers; both return the same values for the same
            // document.
            return from x in xdoc.Descendants()
                   where x.Name.ToString().Contains(CITATION_NUMBER)
                   select x.Value;
        }

        /// <summary>
        /// this function will bind the data into an incident object to send to show me services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <returns></returns>
        private static Incident ReadIncident([NotNull] IDictionary<string, string> citationValues)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");

            // IncidentCaseNumber, IncidentTrackingNumber and IncidentArrestingAgencyID are
            // required keys. The custody indicator is null unless it parses as a bool.
            var incident = new Incident
            {
                LawEnforcementCaseNumber = citationValues[INCIDENT_CASE_NUMBER],
                LawEnforcementTrackingNumber = citationValues[INCIDENT_TRACKING_NUMBER],
                ArrestingAgencyID = citationValues[INCIDENT_ARRESTING_AGENCY_ID],
                IsSubjectInCustodyIndicator = TryRead(citationValues,
                    INCIDENT_IS_SUBJECT_IN_CUSTODY_INDICATOR,
                    out bool custody)
                    ? custody
                    : default(bool?)


            };
            _Logger.Debug("Incident Object was created");

            //processing officer
            incident.ArrestingOfficer = ReadOfficer(citationValues);
            _Logger.Debug("Officer Object was Created and Added to Incident the Incident Object");

            //incident location
            var incidentLocation = ReadIncidentLocation(citationValues);
            incident.Locations.Add(incidentLocation);
            _Logger.Debug("Incident Location Object Created and Added to the Incident Object");

            return incident;
        }

        /// <summary>
        /// this function will bind the data into an object to send to show me services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <returns></returns>
        private static IncidentLocation ReadIncidentLocation([NotNull] IDictionary<string, string> citationValues)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");

            //creates a new IncidentLocation object and populates it with data
            var incidentLocation = new IncidentLocation();

            // The traffic or boating location tag is required; the street lines, city and zip are
            // optional and default to null.
            incidentLocation.TrafficOrBoatingLocation = citationValues[INCIDENT_BOATING_OR_TRAFFIC_LOCATION];

            string address;
            // Assumes IncidentLocation creates StreetAddress with at least three slots.
            incidentLocation.StreetAddress[0] = citationValues.TryGetValue(INCIDENT_LOCATION_STREET_ADDRESS0,
                out address)
                ? address
                : null;

            incidentLocation.StreetAddress[1] = citationValues.TryGetValue(INCIDENT_LOCATION_STREET_ADDRESS1,
                out address)
                ? address
                : null;

            incidentLocation.StreetAddress[2] = citationValues.TryGetValue(INCIDENT_LOCATION_STREET_ADDRESS2,
                out address)
                ? address
                : null;

            incidentLocation.City = citationValues.TryGetValue(INCIDENT_LOCATION_CITY,
                out address)
                ? address
                : null;

            incidentLocation.ZipCode = citationValues.TryGetValue(INCIDENT_LOCATION_ZIP_CODE,
                out address)
                ? address
                : null;

            return incidentLocation;
        }

        /// <summary>
        /// this function will bind the Officer information into an object to send to show me services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <returns></returns>
        private static Officer ReadOfficer([NotNull] IDictionary<string, string> citationValues)
        {
            if (citationValues == null)
                throw new ArgumentNullException("citationValues");

           
            // Officer first name, last name and badge number tags must all be present.
            var officer = new Officer
            {
                Name = new PersonName
                {
                    FirstName = citationValues[OFFICER_FIRST_NAME],
                    LastName = citationValues[OFFICER_LAST_NAME]
                },

                BadgeNumber = citationValues[OFFICER_BADGE_NUMBER]
            };

            return officer;
        }

        //-----------------------------------Try Read methods ------------------------------------

        //  this is a simplification that we use for all the dates
        //  just function as a TryParse for DateTime.TryParse()
        //
        /// <summary>
        /// this function is used to bind the DateTime Data types coming in from the Xml document and binds it to 
        /// the object fields we've created
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryRead(IDictionary<string, string> dict, string key, out DateTime result)
        {
            // DateTime.TryParse uses the current culture, so a date such as "03/04/2024" reads as
            // March 4 or April 3 depending on the machine. On failure the result stays
            // default(DateTime), and callers map that to null.
            result = default(DateTime);
            string rawVal;
            return dict != null
                   && key != null
                   && dict.TryGetValue(key, out rawVal)
                   && !string.IsNullOrEmpty(rawVal)
                   && DateTime.TryParse(rawVal, out result);
        }

        /// <summary>
        /// this function is used to bind the int Data types coming in from the Xml document and binds it to 
        /// the object fields we've created
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryRead(IDictionary<string, string> dict, string key, out int result)
        {
            // int.TryParse rejects decimals, so a height of "70.5" fails and becomes null.
            result = 0;
            string rawVal;
            return dict != null &&
                   key != null &&
                   dict.TryGetValue(key, out rawVal) &&
                   !string.IsNullOrEmpty(rawVal) &&
                   int.TryParse(rawVal, out result);
        }

        /// <summary>
        /// this function is used to bind the decimal Data types coming in from the Xml document and binds it to 
        /// the object fields we've created
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryRead(IDictionary<string, string> dict, string key, out decimal result)
        {
            result = default(decimal);
            string rawVal;
            return dict != null
                   && key != null
                   && dict.TryGetValue(key, out rawVal)
                   && !string.IsNullOrEmpty(rawVal)
                   && decimal.TryParse(rawVal, out result);
        }

        /// <summary>
        /// this function is used to bind the byte[] Data types coming in from the Xml document and binds it to 
        /// the object fields we've created
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryRead(IDictionary<string, string> dict, string key, out byte[] result)
        {
            // The text is encoded as UTF-8 as it stands, with no Base64 decoding. Null and empty
            // values both give null.
            string rawVal;
            result = dict != null
                     && key != null
                     && dict.TryGetValue(key, out rawVal)
                     && !string.IsNullOrEmpty(rawVal)
                ? Encoding.UTF8.GetBytes(rawVal)
                : null;

            return result != null;
        }

        /// <summary>
        /// this function is used to bind the bool Data types coming in from the Xml document and binds it to 
        /// the object fields we've created
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryRead(IDictionary<string, string> dict, string key, out bool result)
        {
            result = false;
            string rawVal;
            return dict != null
                   && key != null
                   && dict.TryGetValue(key, out rawVal)
                   && !string.IsNullOrEmpty(rawVal)
                   && bool.TryParse(rawVal, out result);
        }

        /// <summary>
        /// The raw text under key, or null when the key is missing; used by the failed-parse log
        /// lines.
        /// </summary>
        private static string GetRawValue(IDictionary<string, string> dict, string key)
        {
            string rawVal;
            return dict.TryGetValue(key, out rawVal) ? rawVal : null;
        }

        /// <summary>
        /// this function will bind data coming in from an Xml file into an Binary Document Object to send to 
        /// ShowMe web services.
        /// this version will bind the information from the CITATION tag
        /// </summary>
        /// <param name="citationValues"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryReadBinaryDocument(IDictionary<string, string> citationValues, out BinaryDocument result)
        {
            result = null;
            // A missing BinaryDocumentBytes reports no document. Description and format are
            // then required whenever bytes are present.
            string bytes;
            if (citationValues != null
                && citationValues.TryGetValue(BINARY_DOCUMENT_BYTES, out bytes)
                && !String.IsNullOrWhiteSpace(bytes))
            {
                result = new BinaryDocument
                {
                    Description = citationValues[BINARY_DOCUMENT_DESCRIPTION],
                    Format = citationValues[BINARY_DOCUMENT_FORMAT],
                    Bytes = citationValues[BINARY_DOCUMENT_BYTES]
                };
            }
            return result != null;
        }

        /// <summary>
        /// this function will bind data coming in from an Xml file into an Binary Document Object to send to 
        /// ShowMe web services.
        /// This version will bind the information from the CHARGE tag
        /// </summary>
        /// <param name="citationValues"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryReadBinaryDocument([NotNull]IDictionary<string, string> citationValues, [NotNull]IDictionary<string,string> chargeValues, int chargeIndex, out BinaryDocument result)
        {
            result = null;
            // Only citationValues is checked for null; a null chargeValues throws
            // NullReferenceException from the indexer.
            if (citationValues != null
                && !String.IsNullOrWhiteSpace(chargeValues[string.Format(BINARY_DOCUMENT_BYTES_FORMAT, chargeIndex)]))
            {
                result = new BinaryDocument
                {
                    Description = citationValues[string.Format(BINARY_DOCUMENT_DESCRIPTION_FORMAT, chargeIndex)],
                    Format = citationValues[string.Format(BINARY_DOCUMENT_FORMAT_FORMAT, chargeIndex)],
                    Bytes = citationValues[string.Format(BINARY_DOCUMENT_BYTES_FORMAT, chargeIndex)]
                };
            }
            return result != null;
        }

        /// <summary>
        /// this function will bind data coming in from the Xml file into an object to send
        /// to show me services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryReadDefendant([NotNull] IDictionary<string, string> citationValues,
            out PersonOffender result)
        {
            result = null;
            string last;

            // A defendant is built only when DefendantLastName exists, even with an empty value.
            // First name, middle name, eye and hair color, race and sex then become required keys.
            if (citationValues != null &&
                citationValues.TryGetValue(DEFENDANT_LAST_NAME, out last))
            {
                result = new PersonOffender
                {
                    Name = new PersonName
                    {
                        FirstName = citationValues[DEFENDANT_FIRST_NAME],
                        MiddleName = citationValues[DEFENDANT_MIDDLE_NAME],
                        LastName = last,
                    },

                    DateOfBirth = TryRead(citationValues,
                        DEFENDANT_DATE_OF_BIRTH,
                        out DateTime xdate)
                            ? xdate
                            : default(DateTime?),

                    EyeColor = citationValues[DEFENDANT_EYE_COLOR],
                    HairColor = citationValues[DEFENDANT_HAIR_COLOR],
                    Race = citationValues[DEFENDANT_RACE],
                    Sex = citationValues[DEFENDANT_SEX]
                };

                // When the parse fails, the raw height, if any, is logged and the height is null.
                if (!TryRead(citationValues,
                        DEFENDANT_HEIGHT,
                        out int height))
                {
                    _Logger.Info(GetRawValue(citationValues, DEFENDANT_HEIGHT) + " failed to Parse");
                    result.Height = null;
                }
                else
                {
                    result.Height = height;
                }

                // The weight key is spelled "DefendantsWeight".
                if (!TryRead(citationValues,
                        DEFENDANTS_WEIGHT,
                        out int weight))
                {
                    _Logger.Info(GetRawValue(citationValues, DEFENDANTS_WEIGHT) + " failed to Parse");
                    result.Weight = null;
                }
                else
                {
                    result.Weight = weight;
                }
                

                _Logger.Debug("Created Defendant Object was created");

                Location address;
                if (TryReadDefendantAddress(citationValues,
                    out address))
                {
                    result.Addresses.Add(address);
                    _Logger.Debug("Defendant Address was created and Added to the Defendant Object");
                }

                DriversLicense driversLicense;
                if (TryReadDefendantDriversLicense(citationValues,
                    out driversLicense))
                {
                    result.DriversLicenses.Add(driversLicense);
                    _Logger.Debug("Defendant License Object was created and Added to the Defendant Object");
                }
            }

            return result != null;
        }

        /// <summary>
        /// this function ll bind the address information comung in from the Xml file and
        /// add it to an object to send to show me services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryReadDefendantAddress([NotNull] IDictionary<string, string> citationValues,
            out Location result)
        {
            result = null;
            string temp;

            // An address is read only when street line 0 exists; type code, city, state and zip
            // are then required keys.
            if (citationValues != null &&
                citationValues.TryGetValue(DEFENDANT_ADDRESS_STREET_ADDRESS0, out temp))
            {
                result = new Location
                {
                    Type = citationValues[DEFENDANT_ADDRESS_TYPE_CODE]
                };

                result.StreetAddress[0] = temp;
                result.StreetAddress[1] = citationValues.TryGetValue(DEFENDANT_ADDRESS_STREET_ADDRESS1, out temp)
                    ? temp
                    : null;
                result.StreetAddress[2] = citationValues.TryGetValue(DEFENDANT_ADDRESS_STREET_ADDRESS2, out temp)
                    ? temp
                    : null;

                result.City = citationValues[DEFENDANT_ADDRESS_CITY];
                result.State = citationValues[DEFENDANT_ADDRESS_STATE];
                result.ZipCode = citationValues[DEFENDANT_ADDRESS_ZIP_CODE];

            }

            return result != null;
        }

        /// <summary>
        /// this function ll bind the drivers license information comung in from the Xml file and
        /// add it to an object to send to show me services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryReadDefendantDriversLicense([NotNull] IDictionary<string, string> citationValues,
            out DriversLicense result)
        {
            result = null;
            string temp;
            // A licence needs the number tag; its state is then required and the CDL flag is null
            // unless it parses as a bool.
            if (citationValues != null &&
                citationValues.TryGetValue(DEFENDANT_DRIVERS_LICENSE_NUMBER, out temp))
            {
                result = new DriversLicense
                {
                    LicenseNumber = temp,
                    State = citationValues[DEFENDANT_DRIVERS_LICENSE_STATE],
                    CommercialDriversLicenseIndicator = TryRead(citationValues,
                        DEFENDANT_DRIVERS_LICENSE_CDL,
                        out bool cdl)
                        ? cdl
                        : default(bool?)
                };
            }
            return result != null;
        }

        /// <summary>
        /// this function ll bind the vehicle information comung in from the Xml file and
        /// add it to an object to send to show me services
        /// </summary>
        /// <param name="citationValues"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryReadDefendantVehicle([NotNull] IDictionary<string, string> citationValues,
            out Vehicle result, out bool? isCmv)
        {
            result = null;
            isCmv = default(bool?);
            string temp;

            // VehicleMake gates the vehicle. VIN, model, year, style, color and the licence fields
            // must all exist when it does.
            if (citationValues != null &&
                citationValues.TryGetValue(VEHICLE_MAKE, out temp))
            {
                result = new Vehicle
                {
                    VIN = citationValues[VEHICLE_VIN],
                    Make = temp,
                    Model = citationValues[VEHICLE_MODEL],
                    Year = citationValues[VEHICLE_YEAR],
                    Style = citationValues[VEHICLE_STYLE],
                    Color = citationValues[VEHICLE_COLOR],
                    LicenseNumber = citationValues[VEHICLE_LICENSE_NUMBER],
                    LicenseState = citationValues[VEHICLE_LICENSE_STATE],
                    LicenseYear = citationValues[VEHICLE_LICENSE_YEAR]
                };
                _Logger.Debug("Vehicle Object was Created");

                isCmv = TryRead(citationValues,
                        VEHICLE_CMV_INDICATOR,
                        out bool localIsCmv)
                        ? localIsCmv
                        : default(bool?);
            }
            return result != null;
        }

        /// <summary>
        /// Gets Fine and Cost Information based on unique "Fine" key within citation class
        /// this function will format the fine and cost values to send to show me services
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryReadFineAndCosts([NotNull]IDictionary<string, string> citationValues, out decimal result)
        {
            var success = false;
            result = default(decimal);
            // The presence of a CitationFine tag gates reading CitationFCCFinesAndCosts, not its
            // own value. Once gated, a missing FCC tag is logged as a failed parse.
            if (citationValues != null &&
                citationValues.ContainsKey(CITATION_FINE))
            {
                // decimal.TryParse uses the current culture, so "1,50" is read differently
                // depending on the machine's culture.
                success = TryRead(citationValues,
                    CITATION_FCC_FINES_AND_COSTS,
                    out result);
                if (!success)
                {
                    _Logger.Info(GetRawValue(citationValues, CITATION_FCC_FINES_AND_COSTS) + " Failed to Parse");
                }
            }
            return success;
        }

        private static bool TryReadFineAndCosts([NotNull] IDictionary<string, string> citationValues, int chargeIndex, out decimal result)
        {
            var success = false;
            result = default(decimal);
            // Indexed form of the fine gate, e.g. chargeIndex 2 checks "CitationFine_2" and parses
            // "CitationFCCFinesAndCosts_2".
            if (citationValues != null &&
                citationValues.ContainsKey(string.Format(CITATION_FINE_FORMAT, chargeIndex)))
            {
                success = TryRead(citationValues,
                    string.Format(CITATION_FCC_FINES_AND_COSTS_FORMAT, chargeIndex),
                    out result);
                if (!success)
                {
                    _Logger.Info(citationValues[string.Format(CITATION_FCC_FINES_AND_COSTS_FORMAT, chargeIndex)] + " Failed to Parse");
                }
            }
            return success;
        }

        /// <summary>
        /// this function "unpacks" data coming in from the XMl file report
        /// 
        /// ie: the parent is a label and we need to take out the text from the 
        /// corresponding child element.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private static Dictionary<string, string> GetChildValues(XElement parent)
        {
            var result = new Dictionary<string, string>();
            // Flattens every descendant at any depth, not just direct children, keyed by local tag
            // name. A repeated tag name anywhere under the parent makes Dictionary.Add throw
            // ArgumentException, so each field tag must appear once per citation. Container
            // elements are added too, with their value being the concatenated text of all their
            // children.
            foreach (var child in parent.Descendants())
            {
                // Keys come from XName.ToString(), so a namespaced tag becomes "{namespace}Name"
                // and will not match the plain constant names used for lookups.
                result.Add(child.Name.ToString(), child.Value);
            }
            return result;
        }

        #endregion
    }
}
