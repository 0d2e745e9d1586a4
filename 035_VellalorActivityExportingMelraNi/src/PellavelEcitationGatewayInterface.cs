/*
 * Builds a citation dataset from an XML byte payload, sends it to a SOAP citation gateway in one
 * InsertCitations call, and turns the gateway's answer into comma-joined ticket-ID keys for
 * successes and failures. The constructor stores credentials and settings and publishes the
 * instance through the static Current. InsertDataFromXml is the entry point: it calls
 * CreateClient, maps each element from GetCitationElements (using GetDateTime and GetBoolean for
 * optional fields), and fills a static citation-number-to-ticket-ID dictionary that maps response
 * rows back to tickets. When the gateway's message is not SUCCESS, failed citations are logged
 * and, unless email is disabled, mailed through a temporary NLog mail target. Failures are
 * returned as an exception instead of being thrown.
 */
namespace Vellalor.Activity.Exporting.MelraNia
{
    using global::Vellalor.Activity.Common.digiTICKET.Activities.Exporting.Types;
    using global::Vellalor.Activity.Exporting.MelraNia.ServiceReference1;
    using global::Vellalor.Activity.Security.Encryption;
    using global::Vellalor.Activity.Utils;
    using global::Vellalor.Activity.Utils.Extensions;
    using NLog;
    using NLog.Config;
    using NLog.Layouts;
    using NLog.Targets;
    using NLog.Targets.Wrappers;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Xml.Linq;

    /// <summary>
    /// Each InsertDataFromXml call rebuilds ApiClient, CitationDataset and
    /// CitationNumberTicketIdDict, so the results of one call last only until the next call on any
    /// instance.
    /// </summary>
    public class PellavelEcitationGatewayInterface
    {
        /// <summary>
        /// CreateClient uses this endpoint when _IsTest is false and the next one when it is true;
        /// both use the https scheme, which the binding's Transport security mode requires.
        /// </summary>
        private const string PRODUCTION_URI = "https://citation-gateway.example/CitationGateway.asmx";
        private const string TEST_URI = "https://citation-testgateway.example/CitationGateway.asmx";

        /// <summary>
        /// Static and shared by all instances; it is replaced at the start of each
        /// InsertDataFromXml call. Response rows are looked up here by citation number, so a number
        /// the gateway returns that was not sent raises KeyNotFoundException, which the outer catch
        /// then reports.
        /// </summary>
        public static Dictionary<string, int> CitationNumberTicketIdDict { get; private set; }

        /// <summary>
        /// Holds the most recently constructed instance, because every constructor call overwrites
        /// it before doing anything else.
        /// </summary>
        public static PellavelEcitationGatewayInterface Current;

        public WyCitationGatewayWebServiceSoapClient ApiClient { get; private set; }

        public TCitationDataset CitationDataset { get; private set; }

        public List<string> ExportedCitationNumbers { get; private set; }

        /// <summary>
        /// Set to a new list only when a failure report is built, so after a successful call it
        /// still holds the previous report or null.
        /// </summary>
        public List<string> messages;
        private string _EntityId { get; set; }

        /// <summary>
        /// Held in the form EncryptionHelper.Decrypt accepts and decrypted each time it is used:
        /// once for the client credentials and once for the entity info sent with the data.
        /// </summary>
        private string _Password { get; set; }

        private string _Office365UserName { get; set; }

        /// <summary>
        /// Decrypted only when the failure mail target is built, as the SMTP password.
        /// </summary>
        private string _Office365Password { get; set; }

        private string _EmailTo { get; set; }

        private string _EmailFrom { get; set; }

        /// <summary>
        /// When true, failures are still logged and collected in messages, but no mail is sent.
        /// </summary>
        private bool _IsEmailDisabled { get; set; }

        private string _ProxyURI { get; set; }

        /// <summary>
        /// Receives all progress logging and supplies the customer environment names for the mail
        /// subject. Its first use in InsertDataFromXml is outside the try block, so a failure there
        /// reaches the caller instead of being returned.
        /// </summary>
        private global::Vellalor.Activity.Instantiables.ISequence _ParentSequence;

        private bool _IsTest { get; set; }

        /// <summary>
        /// Only stores its arguments; no connection is made and nothing is decrypted until
        /// InsertDataFromXml runs.
        /// </summary>
        public PellavelEcitationGatewayInterface(string entityId, string password,
                string office365UserName, string office365Password,
                string emailTo, string emailFrom, bool isEmailDisabled,
                string proxyURI,
                bool isTest,
                global::Vellalor.Activity.Instantiables.ISequence parentSequence)
        {
            Current = this;
            this._EntityId = entityId;
            this._Password = password;
            this._Office365UserName = office365UserName;
            this._Office365Password = office365Password;
            this._EmailTo = emailTo;
            this._EmailFrom = emailFrom;
            this._IsEmailDisabled = isEmailDisabled;
            this._ProxyURI = proxyURI;
            this._IsTest = isTest;
            this._ParentSequence = parentSequence;
            this.ExportedCitationNumbers = new List<string>();
        }

        /// <summary>
        /// Builds a basic HTTP binding secured at the transport level, picks the test or production
        /// endpoint, and puts the entity ID and decrypted password into the client's user-name
        /// credentials. Any failure, including the explicit null-credentials check, is logged and
        /// rethrown wrapped in an InvalidOperationException, which InsertDataFromXml then wraps
        /// again.
        /// </summary>
        private WyCitationGatewayWebServiceSoapClient CreateClient()
        {
            WyCitationGatewayWebServiceSoapClient client;
            try
            {
                this._ParentSequence.LogInfo(Environment.NewLine + "Inside CreateClient. Before calling ServiceModelConfigurationHelper.CreateBinding");

                var binding = new BasicHttpBinding();

                binding.Name = "WyCitationGatewayWebServiceSoap";

                binding.Security = new BasicHttpSecurity();

                // Transport mode secures the channel through HTTPS, which is why both endpoint
                // constants use the https scheme.
                binding.Security.Mode = BasicHttpSecurityMode.Transport;

                this._ParentSequence.LogInfo(Environment.NewLine + "Inside CreateClient. Before calling ServiceModelConfigurationHelper.CreateEndpointAddress");

                var endpointAddress = this._IsTest ? new EndpointAddress(TEST_URI) : new EndpointAddress(PRODUCTION_URI);

                this._ParentSequence.LogInfo($"{Environment.NewLine}Sending to Url: {endpointAddress.Uri}");

                this._ParentSequence.LogInfo(Environment.NewLine + "Inside CreateClient. Before creating the api client");

                // 2147483647 is int.MaxValue, so both limits are raised to the largest size
                // allowed. With buffered transfer, WCF requires MaxBufferSize to equal
                // MaxReceivedMessageSize, so the two must be changed together.
                binding.MaxReceivedMessageSize = 2147483647;
                binding.MaxBufferSize = int.MaxValue;

                client = new WyCitationGatewayWebServiceSoapClient(binding, endpointAddress);

                if (client.ClientCredentials == null)
                {
                    this._ParentSequence.LogInfo(Environment.NewLine + "Inside CreateClient. Client credentials is null");

                    throw new InvalidOperationException("Client credentials is null");
                }

                client.ClientCredentials.UserName.UserName = this._EntityId;
                // The same decrypted password is sent again inside TEntityInfo with the
                // InsertCitations call.
                client.ClientCredentials.UserName.Password = EncryptionHelper.Decrypt(this._Password);
                this._ParentSequence.LogInfo(Environment.NewLine + " Sending with " + _EntityId);

                this._ParentSequence.LogInfo(Environment.NewLine + "Inside CreateClient. After setting the API credentials");
            }
            catch (Exception ex)
            {
                // This also catches the InvalidOperationException thrown just above for missing
                // credentials, so that case reaches the caller wrapped twice.
                this._ParentSequence.LogInfo($"Inside CreateClient. ApiClient could not be created Ex : {ex}");

                throw new InvalidOperationException("ApiClient could not be created", ex);
            }

            return client;
        }

        /// <summary>
        /// Returns null when the call completes and otherwise an InvalidOperationException that
        /// wraps the cause. Both out objects are always created, but each XmlKey is set only when
        /// the gateway returns at least one ticket of that kind. For example, tickets 12 and 15
        /// succeeding and 20 failing gives "12,15|true" and "20|false".
        /// </summary>
        public Exception InsertDataFromXml(byte[] xml, out AutoExportDataLite autoExportDataSuccess, out AutoExportDataLite autoExportDataFail)
        {
            this._ParentSequence.LogInfo(Environment.NewLine + "Inside InsertDataFromXml. Line #1");

            Exception exception = null;
            autoExportDataSuccess = new AutoExportDataLite();
            autoExportDataFail = new AutoExportDataLite();
            // These are reset before the try block, so even a failed call leaves an empty dataset
            // and dictionary instead of the previous call's data.
            CitationDataset = new TCitationDataset();
            CitationNumberTicketIdDict = new Dictionary<string, int>();

            try
            {
                this._ParentSequence.LogInfo(Environment.NewLine + "Inside InsertDataFromXml. Before calling CreateClient()");

                this.ApiClient = CreateClient();

                // XDocument.Load on the stream detects the document's encoding from its bytes.
                var ms = new MemoryStream(xml);
                var xdoc = XDocument.Load(ms);

                this.CitationDataset.Citations = new List<TCitation>();

                // GetCitationElements is evaluated twice: here only to log the numbers, and again
                // in the mapping loop below.
                var citationNumbers = GetCitationElements(xdoc).Select(x => x.GetChildValues()).Select(citation => citation["CitationNumber"]).ToList();

                this._ParentSequence.LogInfo(Environment.NewLine + "**************CitationNumbers to import***************");

                for (int i = 0; i < citationNumbers.Count; i++)
                {
                    this._ParentSequence.LogInfo($"{Environment.NewLine} {i + 1}. {citationNumbers.ElementAt(i)}");
                }

                this._ParentSequence.LogInfo(Environment.NewLine + "*********************************************************");

                foreach (var begin in GetCitationElements(xdoc))
                {
                    // The result is used as a lookup from child element name to text. Every key
                    // read below without a ContainsKey check is required, and a missing element
                    // ends the whole batch in the catch.
                    var citation = XElementHelper.GetChildValues(begin);

                    var tCitation = new TCitation();

                    tCitation.EntityID = citation["EntityID"];
                    // The current time is formatted as text and parsed back, which drops
                    // fractional seconds; both the format and the parse use the invariant culture.
                    tCitation.Entered = Convert.ToDateTime(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                    // The fields below are copied one by one by element name. Any conversion that
                    // throws aborts the whole batch before anything is sent, because the gateway
                    // call happens only after the loop.
                    tCitation.VersionID = citation["VersionID"];
                    tCitation.AppearAtCourtCode = citation["AppearAtCourtCode"];
                    tCitation.CitationNumber = citation["CitationNumber"];
                    tCitation.CitationComplaintType = citation["CitationComplaintType"];
                    tCitation.CourtJudgeType = citation["CourtJudgeType"];
                    tCitation.CourtJudgeName = citation["CourtJudgeName"];
                    tCitation.CountyCityTownType = citation["CountyCityTownType"];
                    tCitation.CountyCityTownCode = citation["CountyCityTownCode"];
                    tCitation.CountyCityTownName = citation["CountyCityTownName"];
                    tCitation.DefendantLastName = citation["DefendantLastName"];
                    tCitation.DefendantFirstName = citation["DefendantFirstName"];
                    tCitation.DefendantMI = citation["DefendantMI"];
                    tCitation.DefendantAddress1 = citation["DefendantAddress1"];
                    tCitation.DefendantAddress2 = citation["DefendantAddress2"];
                    tCitation.DefendantCity = citation["DefendantCity"];
                    tCitation.DefendantState = citation["DefendantState"];
                    tCitation.DefendantCountryCode = citation["DefendantCountryCode"];
                    tCitation.DefendantZip = citation["DefendantZip"];
                    tCitation.DefendantMailAddress1 = citation["DefendantMailAddress1"];
                    tCitation.DefendantMailAddress2 = citation["DefendantMailAddress2"];
                    tCitation.DefendantMailCity = citation["DefendantMailCity"];
                    tCitation.DefendantMailState = citation["DefendantMailState"];
                    tCitation.DefendantMailCountryCode = citation["DefendantMailCountryCode"];
                    tCitation.DefendantMailZip = citation["DefendantMailZip"];
                    tCitation.DefendantSex = citation["DefendantSex"];
                    tCitation.DefendantRaceCode = citation["DefendantRaceCode"];
                    tCitation.DefendantRaceDescription = citation["DefendantRaceDescription"];
                    tCitation.DefendantEthnicityCode = citation["DefendantEthnicityCode"];
                    tCitation.DefendantHeight = citation["DefendantHeight"];
                    tCitation.DefendantWeight = citation["DefendantWeight"];
                    tCitation.DefendantHairColorCode = citation["DefendantHairColorCode"];
                    tCitation.DefendantHairColorDescription = citation["DefendantHairColorDescription"];
                    tCitation.DefendantEyeColorCode = citation["DefendantEyeColorCode"];
                    tCitation.DefendantEyeColorDescription = citation["DefendantEyeColorDescription"];
                    tCitation.DefendantDriversLicenseNumber = citation["DefendantDriversLicenseNumber"];
                    tCitation.DefendantDriversLicenseClassCode = citation["DefendantDriversLicenseClassCode"];
                    tCitation.DefendantDriversLicenseClass = citation["DefendantDriversLicenseClass"];
                    tCitation.DefendantDriversLicenseState = citation["DefendantDriversLicenseState"];
                    tCitation.DefendantDriversLicenseCountry = citation["DefendantDriversLicenseCountry"];

                    tCitation.VehicleLicenseNumber = citation["VehicleLicenseNumber"];
                    tCitation.VehicleRegisteredState = citation["VehicleRegisteredState"];
                    tCitation.VehicleMakeCode = citation["VehicleMakeCode"];
                    tCitation.VehicleMakeDescription = citation["VehicleMakeDescription"];
                    tCitation.VehicleModelDescription = citation["VehicleModelDescription"];
                    tCitation.VehicleYear = citation["VehicleYear"];
                    tCitation.VehicleColorCode = citation["VehicleColorCode"];
                    tCitation.VehicleColorDescription = citation["VehicleColorDescription"];
                    tCitation.VehicleTypeCode = citation["VehicleTypeCode"];
                    tCitation.VehicleTypeDescription = citation["VehicleTypeDescription"];
                    // Convert.ToBoolean accepts "true" or "false" in any letter case, with
                    // surrounding spaces. It returns false for a null string and throws
                    // FormatException for an empty string or for text such as "1" or "yes".
                    tCitation.CommercialViolationFlag = Convert.ToBoolean(citation["CommercialViolationFlag"]);
                    tCitation.CommercialPounds10To26Flag = Convert.ToBoolean(citation["CommercialPounds10To26Flag"]);
                    tCitation.CommercialPoundsOver26Flag = Convert.ToBoolean(citation["CommercialPoundsOver26Flag"]);
                    tCitation.VehicleDOTNumber = citation["VehicleDOTNumber"];
                    tCitation.VehicleHazMatID = citation["VehicleHazMatID"];
                    tCitation.DefendantCompanyName = citation["DefendantCompanyName"];
                    tCitation.CompanyAddress1 = citation["CompanyAddress1"];
                    tCitation.CompanyAddress2 = citation["CompanyAddress2"];
                    tCitation.CompanyCity = citation["CompanyCity"];
                    tCitation.CompanyState = citation["CompanyState"];
                    tCitation.CompanyCountry = citation["CompanyCountry"];
                    tCitation.CompanyZip = citation["CompanyZip"];
                    tCitation.DefendantGnFLicenseNumber = citation["DefendantGnFLicenseNumber"];
                    tCitation.SectionNumber = citation["SectionNumber"];
                    // Convert.ToDecimal parses with the current culture. "12.5" gives 12.5 under a
                    // culture that uses a period for decimals, but is read differently or rejected
                    // under a culture that uses a comma. A null value gives 0.
                    tCitation.MilePost = Convert.ToDecimal(citation["MilePost"]);
                    tCitation.RoadTypeCode = citation["RoadTypeCode"];
                    tCitation.RoadTypeDescription = citation["RoadTypeDescription"];
                    tCitation.TravelDirection = citation["TravelDirection"];
                    tCitation.LocationDescription = citation["LocationDescription"];
                    tCitation.LocationComment = citation["LocationComment"];
                    tCitation.AgainstCountyCityTownType = citation["AgainstCountyCityTownType"];
                    tCitation.AgainstCountyCityTownCode = citation["AgainstCountyCityTownCode"];
                    tCitation.AgainstCountyCityTownName = citation["AgainstCountyCityTownName"];
                    tCitation.IncidentDescription = citation["IncidentDescription"];
                    // Convert.ToInt32 accepts only integer text, so "65" gives 65, "65.0" throws
                    // FormatException, and a null value gives 0.
                    tCitation.PostedSpeed = Convert.ToInt32(citation["PostedSpeed"]);
                    tCitation.CitedSpeed = Convert.ToInt32(citation["CitedSpeed"]);
                    tCitation.StatuteOrdinanceType = citation["StatuteOrdinanceType"];
                    tCitation.StatuteOrdinanceNumber = citation["StatuteOrdinanceNumber"];
                    tCitation.StatuteOrdinanceDescription = citation["StatuteOrdinanceDescription"];
                    tCitation.VIN = citation["VIN"];
                    tCitation.ComplainantFirstName = citation["ComplainantFirstName"];
                    tCitation.ComplainantLastName = citation["ComplainantLastName"];
                    tCitation.CrashFlag = Convert.ToBoolean(citation["CrashFlag"]);
                    tCitation.BAC = Convert.ToDecimal(citation["BAC"]);
                    tCitation.JudgeNotaryType = citation["JudgeNotaryType"];
                    tCitation.JudgeNotaryName = citation["JudgeNotaryName"];
                    tCitation.AppearAtCourtType = citation["AppearAtCourtType"];
                    tCitation.CourtLocationAddress1 = citation["CourtLocationAddress1"];
                    tCitation.CourtLocationAddress2 = citation["CourtLocationAddress2"];
                    tCitation.CourtLocationCityCode = citation["CourtLocationCityCode"];
                    tCitation.CourtLocationCityName = citation["CourtLocationCityName"];
                    // The element is read as CourtLocationZIP, in upper case, while the property
                    // is CourtLocationZip. Keys must match the element names exactly.
                    tCitation.CourtLocationZip = citation["CourtLocationZIP"];
                    tCitation.MustAppearFlag = Convert.ToBoolean(citation["MustAppearFlag"]);
                    tCitation.ForfeitBondFlag = Convert.ToBoolean(citation["ForfeitBondFlag"]);
                    // Invalid base64 throws FormatException, and the signature and PDF are
                    // required, so either one being malformed rejects the whole batch.
                    tCitation.DefendantSignature = Convert.FromBase64String(citation["DefendantSignature"]);
                    tCitation.OfficerFirstName = citation["OfficerFirstName"];
                    tCitation.OfficerLastName = citation["OfficerLastName"];
                    tCitation.OfficerBadgeNumber = citation["OfficerBadgeNumber"];
                    tCitation.OfficerDepartment = citation["OfficerDepartment"];
                    tCitation.OfficerAgencyORICode = citation["OfficerAgencyORICode"];
                    tCitation.OfficerAgencyDescription = citation["OfficerAgencyDescription"];

                    tCitation.BondAmount = Convert.ToDecimal(citation["BondAmount"]);
                    tCitation.NoBondTakenFlag = Convert.ToBoolean(citation["NoBondTakenFlag"]);
                    tCitation.SeatBeltInUseFlag = Convert.ToBoolean(citation["SeatBeltInUseFlag"]);
                    tCitation.CitationPDF = Convert.FromBase64String(citation["CitationPDF"]);
                    tCitation.ImportStatus = citation["ImportStatus"];
                    tCitation.ImportMessage = citation["ImportMessage"];
                    tCitation.NiemXML = citation["NiemXML"];
                    // The source element is named Vehicle16PlusPassengers, not Vehicle16PlusFlag.
                    tCitation.Vehicle16PlusFlag = Convert.ToBoolean(citation["Vehicle16PlusPassengers"]);

                    // PoundsOverWeight is the only field that may be missing. When absent, the
                    // property keeps its default. When present but unparsable, TryParse leaves 0;
                    // for example "1,200" gives 0, because thousands separators are not accepted.
                    int tempInt = 0;

                    if (citation.ContainsKey("PoundsOverWeight"))
                    {
                        int.TryParse(citation["PoundsOverWeight"], out tempInt);

                        tCitation.PoundsOverWeight = tempInt;
                    }
                                        
                    // Each date field is set only when its text is non-empty, so GetDateTime never
                    // returns null here and .Value is always safe. The text is parsed with the
                    // current culture, so its day and month order must match that culture.
                    if (!string.IsNullOrEmpty(citation["DefendantDateOfBirth"]))
                    {
                        tCitation.DefendantDateOfBirth = GetDateTime(citation["DefendantDateOfBirth"]).Value;
                    }

                    if (!string.IsNullOrEmpty(citation["InfractionDateTime"]))
                    {
                        tCitation.InfractionDateTime = GetDateTime(citation["InfractionDateTime"]).Value;
                    }

                    if (!string.IsNullOrEmpty(citation["SwornDateTime"]))
                    {
                        tCitation.SwornDateTime = GetDateTime(citation["SwornDateTime"]).Value;
                    }

                    if (!string.IsNullOrEmpty(citation["AppearanceDateTime"]))
                    {
                        tCitation.AppearanceDateTime = GetDateTime(citation["AppearanceDateTime"]).Value;
                    }

                    // VehicleCommercialFlag and VehiclePlacardedFlag are set only in this way.
                    // When the text is empty they keep their defaults instead of failing.
                    if (!string.IsNullOrEmpty(citation["VehicleCommercialFlag"]))
                    {
                        tCitation.VehicleCommercialFlag = GetBoolean(citation["VehicleCommercialFlag"]).Value;
                    }


                    // For non-empty text this gives the same value as the unconditional conversion
                    // above, which runs first.
                    if (!string.IsNullOrEmpty(citation["CommercialPounds10To26Flag"]))
                    {
                        tCitation.CommercialPounds10To26Flag = GetBoolean(citation["CommercialPounds10To26Flag"]).Value;
                    }

                    if (!string.IsNullOrEmpty(citation["CommercialPoundsOver26Flag"]))
                    {
                        tCitation.CommercialPoundsOver26Flag = GetBoolean(citation["CommercialPoundsOver26Flag"]).Value;
                    }

                    if (!string.IsNullOrEmpty(citation["VehiclePlacardedFlag"]))
                    {
                        tCitation.VehiclePlacardedFlag = GetBoolean(citation["VehiclePlacardedFlag"]).Value;
                    }

                    // A citation is added only after all of its fields have converted.
                    this.CitationDataset.Citations.Add(tCitation);

                    // Dictionary.Add throws on a repeated citation number, so two citations with
                    // the same number in one payload end the call in the catch. TicketID is
                    // converted with Convert.ToInt32, so it must be integer text.
                    CitationNumberTicketIdDict.Add(tCitation.CitationNumber, Convert.ToInt32(citation["TicketID"]));
                }

                this._ParentSequence.LogInfo(Environment.NewLine + "Before Calling InsertCitations");

                var entityInfo = new TEntityInfo { EntityID = this._EntityId, Password = EncryptionHelper.Decrypt(this._Password) };

                // The whole dataset goes in one request. Nothing is sent if any citation failed to
                // map, and no result is recorded for individual citations if this call throws.
                var response = this.ApiClient.InsertCitations(entityInfo, this.CitationDataset);
                this._ParentSequence.LogInfo(Environment.NewLine + "After Calling InsertCitations");

                // Result is only logged. Message decides below whether a failure report is built.
                string Result = response.Result;
                string Message = response.Message;

                List<int> successfulTicketIds = new List<int>();
                List<int> failureTicketIds = new List<int>();

                // A response row fails only when its ImportStatus equals "ERROR" exactly (ordinal,
                // case-sensitive); any other status counts as success. Each row is mapped back to
                // its ticket ID through the citation number.
                if (response.CitationDataSet != null)
                {
                    successfulTicketIds.AddRange(response.CitationDataSet.Citations
                                                .Where(citation => !(citation.ImportStatus.Equals("ERROR")))
                                                .Select(citation => CitationNumberTicketIdDict[citation.CitationNumber]));

                    failureTicketIds.AddRange(response.CitationDataSet.Citations
                                            .Where(citation => citation.ImportStatus.Equals("ERROR"))
                                            .Select(citation => CitationNumberTicketIdDict[citation.CitationNumber]));

                    if (successfulTicketIds.Count > 0)
                    {
                        // The IDs are joined first and the outcome suffix is added second, so 12
                        // and 15 become "12,15" and then "12,15|true". The IDs are integers, so
                        // the text has no braces and string.Format returns it unchanged.
                        autoExportDataSuccess.XmlKey = string.Join(",", successfulTicketIds);

                        autoExportDataSuccess.XmlKey =
                            string.Format(string.Concat(autoExportDataSuccess.XmlKey, "|true"));
                    }

                    if (failureTicketIds.Count > 0)
                    {
                        autoExportDataFail.XmlKey = string.Join(",", failureTicketIds);

                        autoExportDataFail.XmlKey =
                            string.Format(string.Concat(autoExportDataFail.XmlKey, "|false"));
                    }
                }

                // A report is built only when Message is not exactly "SUCCESS" and the response
                // includes a dataset.
                if (!Message.Equals("SUCCESS") && response.CitationDataSet != null)
                {

                    // The same ERROR filter used for failureTicketIds, so every ticket counted as
                    // failed above gets a line in the report.
                    var failedCitations = response.CitationDataSet.Citations
                                                    .Where(citation => citation.ImportStatus.Equals("ERROR"));

                    this.messages = new List<string>();

                    this._ParentSequence.LogInfo(Environment.NewLine + "****  List of CitationNumbers that failed ****");

                    this.messages.Add("****  List of CitationNumbers that failed ****");


                    foreach (var citation in failedCitations)
                    {
                        this._ParentSequence.LogInfo(Environment.NewLine + "CitationNumber : " + citation.CitationNumber +
                                                 ". ErrorMessage : " + citation.ImportMessage);

                        this.messages.Add("CitationNumber : " + citation.CitationNumber +
                                                ". ErrorMessage : " + citation.ImportMessage);

                        // A duplicate-key error gets an extra log note, and its error line is
                        // added to messages a second time. The ticket still stays in
                        // failureTicketIds and in the "|false" key, because that split uses only
                        // ImportStatus.
                        if (citation.ImportMessage.Contains("Cannot insert duplicate key",
                                                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            this._ParentSequence.LogInfo(Environment.NewLine + "CitationNumber : " + citation.CitationNumber +
                                                                           ". ExportItem created anyway since duplicate implies that data " +
                                                                           "was inserted successfully.");

                            this.messages.Add("CitationNumber : " + citation.CitationNumber +
                                                   ". ErrorMessage : " + citation.ImportMessage);
                        }
                    }

                    this._ParentSequence.LogInfo(Environment.NewLine + "********************************************");

                    this.messages.Add("********************************************");

                    // Mail is sent only when email is enabled and at least one row failed.
                    if (!_IsEmailDisabled && failureTicketIds.Count > 0)
                    {
                        // Sends through Office 365 SMTP on port 587 with SSL and basic
                        // authentication, as HTML with newlines turned into br tags. The subject
                        // uses the customer environment name, the environment, the text of the
                        // From address before its first '@', and the current local time.
                        var mailTarget = new MailTarget()
                        {
                            EnableSsl = true,
                            SmtpServer = new SimpleLayout("smtp.office365.com"),
                            SmtpAuthentication = SmtpAuthenticationMode.Basic,
                            SmtpUserName = new SimpleLayout(this._Office365UserName),
                            SmtpPassword = new SimpleLayout((EncryptionHelper.Decrypt(this._Office365Password))),
                            From = new SimpleLayout(this._EmailFrom),
                            To = new SimpleLayout(this._EmailTo),
                            Html = true,
                            ReplaceNewlineWithBrTagInHtml = true,
                            Subject = new SimpleLayout(string.Format($@"WyCite ({_ParentSequence.ParentJob.CustomerEnvironment.Name}) - {_ParentSequence.ParentJob.CustomerEnvironment.Environment} Failure Report {_EmailFrom.Split('@')[0]} ({DateTime.Now})")),
                            Body = new SimpleLayout("${message}${newline}"),
                            SmtpPort = 587,
                            AddNewLines = true
                        };

                        // The buffer size equals the number of collected lines, so the buffer
                        // fills on the last logger.Info call, and all lines are written to the
                        // mail target together as one message.
                        var bufferingWrapper = new BufferingTargetWrapper(mailTarget, messages.Count);
                        // This replaces the global NLog configuration with this one target at Info
                        // level, so any logger writing in the meantime also goes to the mail
                        // target until the reload below.
                        SimpleConfigurator.ConfigureForTargetLogging(bufferingWrapper, LogLevel.Info);

                        var logger = LogManager.GetLogger("MailLogger");
                        foreach (var message in this.messages)
                        {
                            logger.Info(message);
                        }

                        // Runs after every message has been logged and the buffer has been filled,
                        // so the mail target is configured only for the duration of the loop.
                        NLogConfigurationHelper.ReloadDefaultConfiguration();
                    }
                }

                // Reached only when no step above threw.
                this._ParentSequence.LogInfo(Environment.NewLine + $"Response.Result : {Result} Response.Message {Message}");
            }
            catch (Exception ex)
            {
                // The out objects keep whatever was set before the failure. An error raised after
                // the keys were built, such as during mailing, can therefore return filled XmlKeys
                // together with an exception.
                exception = new InvalidOperationException("Unable to insert data", ex);
            }

            return exception;
        }

        /// <summary>
        /// Returns every descendant element named exactly Citation, without a namespace, at any
        /// depth, and skips those with no child elements. Because the query is lazy, it runs again
        /// each time it is enumerated.
        /// </summary>
        private static IEnumerable<XElement> GetCitationElements(XDocument xdoc)
        {
            return xdoc.Descendants("Citation").Where(singleCase => singleCase.HasElements);
        }

        /// <summary>
        /// Returns null for null or empty text, and otherwise the Convert.ToBoolean result, which
        /// throws FormatException for text other than true or false. The trailing "?? null" returns
        /// the same value.
        /// </summary>
        private static bool? GetBoolean(string value)
        {
            bool? boolean = null;

            if (!string.IsNullOrEmpty(value))
            {
                boolean = Convert.ToBoolean(value);
            }


            return boolean ?? null;
        }

        /// <summary>
        /// Returns null for null or empty text. Otherwise Convert.ToDateTime parses with the
        /// current culture and throws FormatException when the text does not match it.
        /// </summary>
        private static DateTime? GetDateTime(string value)
        {
            DateTime? dateTime = null;

            if (!string.IsNullOrEmpty(value))
            {
                dateTime = Convert.ToDateTime(value);
            } 

            return dateTime ?? null;
        }
    }
}
