/*
 * Holds the data for one criminal case and serializes it, through IXmlSerializable, into a single
 * XML exchange document. WriteXml first gathers every person, organization and address it can
 * reach from the victims, the defendant and the defendant's incidents. It then opens the root
 * element and calls the write methods of each entity and of this class in a fixed sequence, ending
 * with association and metadata elements. One XmlIDManager is created per document and passed to
 * every writer; an element is tied to another by asking that manager for an ID with an object and
 * a key string, so the same object and key must be used wherever that element is referenced.
 * Several code properties are checked against named lists in XmlFileListManager and fall back to
 * that list's default item when unset.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
	public class CaseInformation : IXmlSerializable
	{
		/// <summary>
		/// Written as the CourtDivisionText of the case court, as an empty element when null.
		/// </summary>
		public string FilingCourtLocation { get; set; }

		private string _caseLevelSecurity;
		/// <summary>
		/// Backed by the 'CaseSecurity' list. When no value has been set, the getter caches that
		/// list's default code and returns it, or returns null if the list has no default item. The
		/// setter throws ArgumentException for any value the list rejects, and the old value stays
		/// in place.
		/// </summary>
		public string CaseLevelSecurity
		{
			get
			{
				if (_caseLevelSecurity == null)
				{
					ListItem tmp;
					if ((tmp = XmlFileListManager.GetDefaultItem("CaseSecurity")) != null)
						_caseLevelSecurity = tmp.Code;
				}
				return _caseLevelSecurity;
			}
			set
			{
				if (XmlFileListManager.VerifyCode("CaseSecurity", value))
					_caseLevelSecurity = value;
				else
					throw new ArgumentException(value + " is not a valid code for the 'CaseSecurity' list.");
			}
		}

		/// <summary>
		/// Used both in the Case element's s:id and as the prosecutor's official case
		/// identification inside the augmentation block.
		/// </summary>
		public string ProsecutorCaseNumber { get; set; }
		public string CourtCaseNumber { get; set; }

		/// <summary>
		/// Filings are written inside the Case element in list order; null entries are skipped
		/// there.
		/// </summary>
		private List<CaseFiling> _filingDocuments = new List<CaseFiling>();
		public List<CaseFiling> CaseFilings { get => _filingDocuments; }

		/// <summary>
		/// Case-level fees; WriteXml writes these before the fees attached to each incident.
		/// </summary>
		private List<Fee> _fees = new List<Fee>();
		public List<Fee> Fees { get => _fees; }

		public string WarrantNumber { get; set; }

		/// <summary>
		/// -Optional-
		/// Indicates whether the crime was committed while operating a vehicle.
		/// </summary>
		public bool? OffenseOccurredWhileOperatingVehicleIndicator { get; set; }


		public bool? LicenseSurrenderedIndicator { get; set; }

		private string _filingPriorPersistentOffenderCode;
		/// <summary>
		/// Same lazy-default and validation pattern as CaseLevelSecurity, against the
		/// 'CasePriorOffender' list. WriteCaseXml emits this code only when it is non-empty, so if
		/// the list has no default and nothing was set, the element is left out.
		/// </summary>
		public string FilingPriorPersistentOffenderCode
		{
			get
			{
				if (_filingPriorPersistentOffenderCode == null)
				{
					ListItem tmp;
					if ((tmp = XmlFileListManager.GetDefaultItem("CasePriorOffender")) != null)
						_filingPriorPersistentOffenderCode = tmp.Code;
				}
				return _filingPriorPersistentOffenderCode;
			}
			set
			{
				if (XmlFileListManager.VerifyCode("CasePriorOffender", value))
					_filingPriorPersistentOffenderCode = value;
				else
					throw new ArgumentException(value + " is not a valid code for the 'CasePriorOffender' list.");
			}
		}

		/// <summary>
		/// -Optional-
		/// These fees are collected from the defendant as a court cost to be put back into the police department.
		/// </summary>
		public decimal? LawEnforcementArrestFees { get; set; }

		/// <summary>
		/// -Optional-
		/// Indicates whether a grand jury has formally accused an inividual(s) of a crime or crimes.
		/// </summary>
		public bool? GrandJuryIndictmentIndicator { get; set; }

		public bool? WarrantRequestIndicator { get; set; }

		/// <summary>
		/// Criminal, Civil, Small Claims, Probate, Association, Juvenile
		/// </summary>
		private string _caseType;
		/// <summary>
		/// Same pattern against the 'CaseCategory' list. Unlike the prior offender code,
		/// WriteCaseXml always emits CaseCategoryText, and it writes an empty element when neither
		/// a value nor a default exists.
		/// </summary>
		public string CaseType
		{
			get
			{
				if (_caseType == null)
				{
					ListItem tmp;
					if ((tmp = XmlFileListManager.GetDefaultItem("CaseCategory")) != null)
						_caseType = tmp.Code;
				}
				return _caseType;
			}
			set
			{
				if (XmlFileListManager.VerifyCode("CaseCategory", value))
					_caseType = value;
				else
					throw new ArgumentException(value + " is not a valid code for the 'CaseCategory' list.");
			}
		}

		/// <summary>
		/// The date and time of the court hearing will be an important part of the indictment event.
		/// This information is linked to the specific Court Appearance event in MACIC.
		/// If the Warrant Request or Summons had been Granted, no Court Hearing date and time will be sent.
		/// </summary>
		public DateTime? CourtHearingDate { get; set; }

		/// <summary>
		/// Created with the case and exposed without a setter, so Prosecutor is never null; its
		/// BarNumber and Type fill the prosecution attorney part of the Case element.
		/// </summary>
		private Prosecutor _prosecutor = new Prosecutor();
		public Prosecutor Prosecutor { get => _prosecutor; }

		/// <summary>
		/// Must be set before WriteXml runs, because it is read there without a null check. Its
		/// IsPerson flag decides whether it is collected as a person or as an organization, and
		/// which key its ID is looked up under.
		/// </summary>
		public IOffender Defendant { get; set; }
		/// <summary>
		/// Victims join the person set in WriteXml and are written a second time as victim
		/// elements.
		/// </summary>
		private List<PersonVictim> _victims = new List<PersonVictim>();
		public List<PersonVictim> Victims { get => _victims; }

		// NS consts
		internal const string NS_MO_CDEX = "http://www.courts.mo.gov/exchanges/MoCriminalDataExchange/1.0";
		internal const string NS_MO_CDEX_EXT = "http://www.courts.mo.gov/exchanges/MoCriminalDataExchangeExtensions/1.0";
		internal const string NS_NC = "http://niem.gov/niem/niem-core/2.0";
		internal const string NS_XSI = "http://www.w3.org/2001/XMLSchema-instance";
		internal const string NS_J = "http://niem.gov/niem/domains/jxdm/4.1";
		internal const string NS_S = "http://niem.gov/niem/structures/2.0";
		internal const string NS_ANSI_NIST = "http://niem.gov/niem/ansi-nist/2.0";
		/// <summary>
		/// Value for xsi:schemaLocation: the exchange namespace, a space, then the schema file
		/// name.
		/// </summary>
		internal const string NS_XSI_SCHEMA = NS_MO_CDEX + " MoCriminalDataExchange.xsd";

		/// <summary>
		/// The Case element's s:id is 'Case_' followed by the prosecutor case number, for example
		/// 'Case_1612'; a null number still yields 'Case_'. Of the ci parameter, only its security
		/// text is read, and WriteXml passes this same object for it.
		/// </summary>
		internal void WriteCaseXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			//<Case s:id=" xmlns = "http://www.courts.mo.gov/exchanges/MoCriminalDataExchangeExtensions/1.0" >
			//< ActivityIdentification xmlns = "http://niem.gov/niem/niem-core/2.0" >
			//< IdentificationID > 1612 === COURT CASE NUMBER</ IdentificationID >
			//</ ActivityIdentification >
			//< CaseCategoryText xmlns = "http://niem.gov/niem/niem-core/2.0" > Criminal </ CaseCategoryText ===CASETYPE DEFAULT TO CRIMINAL
			//< CaseAugmentation xmlns = "http://niem.gov/niem/domains/jxdm/4.1" >
			//  < CaseCourt >
			//    < CourtDivisionText >xxx GET VALUE FROM LI TABLE</CourtDivisionText>
			//  </CaseCourt>
			//  < CaseDefendantParty >
			//    < EntityPersonReference xmlns = "http://www.courts.mo.gov/exchanges/MoCriminalDataExchange/1.0" s:ref="ID_9" />
			//  </CaseDefendantParty>
			//  < CaseProsecutionAttorney >
			//    < JudicialOfficialBarMembership >
			//      < JudicialOfficialBarIdentification >
			//        < IdentificationID > 99999 === PROSECUTOR BAR ID </ IdentificationID >
			//      </ JudicialOfficialBarIdentification >
			//    </ JudicialOfficialBarMembership >
			//    <CaseOfficialCaseIdentification>
			//      < IdentificationID > 1612 === EPROS CASE NUMBER</ IdentificationID >
			//    </ CaseOfficialCaseIdentification >
			//    < CaseOfficialRoleText xmlns = "http://niem.gov/niem/domains/jxdm/4.1" > Prosecutor Assistant === MAKE SURE TO NOT ADD PROS AS AN ASSIST ROLE</CaseOfficialRoleText>
			//  </ CaseProsecutionAttorney >
			//  < CaseSecurityText >Public</CaseSecurityText>
			//</ CaseAugmentation >
			//</ Case >
			writer.WriteStartElement("Case", NS_MO_CDEX_EXT);
			writer.WriteAttributeString("id", NS_S, $"Case_{this.ProsecutorCaseNumber}");
			// ActivityIdentification is optional and is left out when there is no court case
			// number.
			if (!string.IsNullOrEmpty(this.CourtCaseNumber))
			{
				writer.WriteStartElement("ActivityIdentification", NS_NC);
				writer.WriteElementString("IdentificationID", NS_NC, this.CourtCaseNumber);
				writer.WriteEndElement();
			}
			writer.WriteElementString("CaseCategoryText", NS_NC, this.CaseType ?? "");

			// Filings are nested inside Case, between the category text and the augmentation
			// block.
			foreach (var document in this.CaseFilings)
				if (document != null) document.WriteCaseFilingXml(writer, xidm);

			//augmentation
			writer.WriteStartElement("CaseAugmentation", NS_J);
			writer.WriteStartElement("CaseCourt", NS_J);
			writer.WriteElementString("CourtDivisionText", NS_J, this.FilingCourtLocation ?? "");
			writer.WriteEndElement();
			writer.WriteStartElement("CaseDefendantParty", NS_J);
			writer.WriteStartElement("EntityPersonReference", NS_MO_CDEX);
			// Refers to the defendant's element instead of repeating it. The key is 'Person' or
			// 'Organization' to match the set the defendant was collected into in WriteXml.
			writer.WriteAttributeString("ref", NS_S, xidm.LookupID(Defendant, Defendant.IsPerson ? "Person" : "Organization"));
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement("CaseProsecutionAttorney", NS_J);
			writer.WriteStartElement("JudicialOfficialBarMembership", NS_J);
			writer.WriteStartElement("JudicialOfficialBarIdentification", NS_J);
			writer.WriteElementString("IdentificationID", NS_NC, this.Prosecutor.BarNumber ?? "");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement("CaseOfficialCaseIdentification", NS_J);
			writer.WriteElementString("IdentificationID", NS_NC, this.ProsecutorCaseNumber ?? "");
			writer.WriteEndElement();
			writer.WriteElementString("CaseOfficialRoleText", NS_J, this.Prosecutor.Type ?? "");
			writer.WriteEndElement();
			writer.WriteElementString("CaseSecurityText", NS_J, ci.CaseLevelSecurity ?? ""); // CODE LIST 118
			writer.WriteEndElement(); //end augmentation

			// The three trailing fields appear only when set. bool.ToString gives 'True' or
			// 'False', and that text is lowered to the 'true' or 'false' form of XML Schema
			// booleans.
			if (!string.IsNullOrEmpty(this.FilingPriorPersistentOffenderCode))
				writer.WriteElementString("CasePriorOffenderText", NS_MO_CDEX_EXT, this.FilingPriorPersistentOffenderCode);
			if (this.GrandJuryIndictmentIndicator != null)
				writer.WriteElementString("GrandJuryIndictmentIndicator", NS_MO_CDEX_EXT, this.GrandJuryIndictmentIndicator.Value.ToString().ToLower());
			if (this.WarrantRequestIndicator != null)
				writer.WriteElementString("WarrantRequestIndicator", NS_MO_CDEX_EXT, this.WarrantRequestIndicator.Value.ToString().ToLower());

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a CourtAppearance only when a hearing date is set. Its ID is requested for this
		/// case object under the 'CourtAppearance' key.
		/// </summary>
		internal void WriteCourtAppearanceXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			//<CourtAppearance xmlns="http://www.courts.mo.gov/exchanges/MoCriminalDataExchange/1.0" s:id="ID_10">
			//  <CourtAppearanceDate xmlns="http://niem.gov/niem/domains/jxdm/4.1">
			//    <DateTime xmlns="http://niem.gov/niem/niem-core/2.0">2014-12-01T00:00:00</DateTime>
			//  </CourtAppearanceDate>
			//</CourtAppearance>
			if (ci.CourtHearingDate.HasValue)
			{
				writer.WriteStartElement("CourtAppearance", NS_MO_CDEX);
				writer.WriteAttributeString("id", NS_S, xidm.AssignID(this, "CourtAppearance"));
				writer.WriteStartElement("CourtAppearanceDate", NS_J);
				var dt = this.CourtHearingDate.Value;
				// Builds the timestamp by zero-padding month, day, hour, minute and second to two
				// digits; for example, 1 Dec 2014 9:05:00 becomes '2014-12-01T09:05:00'. No time
				// zone is written, and the year is not padded.
				writer.WriteElementString("DateTime", NS_NC, $"{dt.Year}-{dt.Month.ToString().PadLeft(2, '0')}-{dt.Day.ToString().PadLeft(2, '0')}T{dt.Hour.ToString().PadLeft(2, '0')}:{dt.Minute.ToString().PadLeft(2, '0')}:{dt.Second.ToString().PadLeft(2, '0')}");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Emitted only when a warrant number is present. The same case object goes to the ID
		/// manager here, this time under the 'Warrant' key.
		/// </summary>
		internal void WriteWarrantXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			//<Warrant xmlns="http://niem.gov/niem/domains/jxdm/4.1" s:id="ID_11">
			//  <ActivityIdentification xmlns="http://niem.gov/niem/niem-core/2.0">
			//    <IdentificationID>87654321</IdentificationID>
			//  </ActivityIdentification>
			//</Warrant>
			if (!string.IsNullOrEmpty(this.WarrantNumber))
			{
				writer.WriteStartElement("Warrant", NS_J);
				writer.WriteAttributeString("id", NS_S, xidm.AssignID(this, "Warrant"));
				writer.WriteStartElement("ActivityIdentification", NS_NC);
				writer.WriteElementString("IdentificationID", NS_NC, this.WarrantNumber);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Bail is written whenever LicenseSurrenderedIndicator has a value, whether true or false.
		/// Its subject refers to the defendant under the same Person or Organization key used
		/// elsewhere.
		/// </summary>
		internal void WriteBailXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			//<Bail xmlns="http://www.courts.mo.gov/exchanges/MoCriminalDataExchangeExtensions/1.0" s:id="ID_20">
			//  <BailSubject xmlns="http://niem.gov/niem/domains/jxdm/4.1">
			//    <RoleOfPersonReference xmlns="http://niem.gov/niem/niem-core/2.0" s:ref="ID_9" />
			//  </BailSubject>
			//  <LicenseSurrenderedIndicator>false</LicenseSurrenderedIndicator>
			//</Bail>
			if (this.LicenseSurrenderedIndicator != null)
			{
				writer.WriteStartElement("Bail", NS_MO_CDEX_EXT);
				writer.WriteAttributeString("id", NS_S, xidm.AssignID(this, "Bail"));
				writer.WriteStartElement("BailSubject", NS_J);
				writer.WriteStartElement("RoleOfPersonReference", NS_NC);
				writer.WriteAttributeString("ref", NS_S, xidm.LookupID(this.Defendant, this.Defendant.IsPerson ? "Person" : "Organization"));
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteElementString("LicenseSurrenderedIndicator", NS_MO_CDEX_EXT, this.LicenseSurrenderedIndicator.Value.ToString().ToLower());
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// No schema is offered through the interface; the schema location is written instead as an
		/// attribute on the root element.
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
		}

		/// <summary>
		/// Writes a complete document, from the XML declaration to the closing root tag, then
		/// flushes and closes the writer it was given, so the caller cannot write to that writer
		/// afterward.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			// Sets are used so that an entity reached along more than one path is written once, as
			// judged by each type's equality; one example is an officer who both made an arrest
			// and issued a citation.
			HashSet<Person> allPersons = new HashSet<Person>();
			HashSet<Organization> allOrganizations = new HashSet<Organization>();
			HashSet<Location> allLocations = new HashSet<Location>();

			// Collect all persons
			allPersons.AddRange(Victims);
			if (this.Defendant.IsPerson) allPersons.Add((PersonOffender)this.Defendant);
			else allOrganizations.Add((OrganizationOffender)this.Defendant);

			// Officers are reachable only through incidents and their citations, so they are
			// pulled in here to get their own person elements.
			foreach (var incident in this.Defendant.Incidents)
			{
				if (incident.ArrestingOfficer != null)
					allPersons.Add(incident.ArrestingOfficer);
				foreach (var charge in incident.Charges)
					if (charge.Citation != null && charge.Citation.IssuingOfficer != null)
						allPersons.Add(charge.Citation.IssuingOfficer);
			}
			// Collect all locations
			foreach (var person in allPersons)
				allLocations.AddRange(person.Addresses);
			// Organization addresses join the same set as person addresses, so an address shared
			// by both is written once.
			foreach (var organization in allOrganizations)
				allLocations.AddRange(organization.Addresses);

			// One manager per document; every AssignID and LookupID below, and in the entity
			// writers, goes through it.
			XmlIDManager xidm = new XmlIDManager();

			writer.WriteStartDocument();
			// Every prefix is declared on the root, so XmlWriter reuses these prefixes for nested
			// elements in the same namespaces instead of repeating xmlns declarations.
			writer.WriteStartElement("mo-cdex", "MoCriminalDataExchange", NS_MO_CDEX);
			writer.WriteAttributeString("xmlns", "mo-cdex-ext", null, NS_MO_CDEX_EXT);
			writer.WriteAttributeString("xmlns", "nc", null, NS_NC);
			writer.WriteAttributeString("xmlns", "xsi", null, NS_XSI);
			writer.WriteAttributeString("xmlns", "j", null, NS_J);
			writer.WriteAttributeString("xmlns", "s", null, NS_S);
			writer.WriteAttributeString("xmlns", "ansi-nist", null, NS_ANSI_NIST);
			// The root element always takes the fixed ID 'ID_1'.
			writer.WriteAttributeString("s", "id", null, "ID_1");
			writer.WriteAttributeString("xsi", "schemaLocation", null, NS_XSI_SCHEMA);

			// Entities come first, in this order: persons, organizations, addresses, then
			// citations; the case and everything that links elements follow them.
			foreach (var person in allPersons)
				person.WritePersonXml(writer, xidm, this);
			foreach (var organization in allOrganizations)
				organization.WriteOrganizationXml(writer, xidm, this);
			foreach (var location in allLocations)
				location.WriteLocationXml(writer, xidm, this);
			// Each citation is written with its own ID under the 'Citation' key, and the
			// incident-vehicle and offense-citation associations later look it up with that same
			// key.
			foreach (var incident in this.Defendant.Incidents)
			{
				foreach (var charge in incident.Charges)
				{
					if (charge.Citation != null)
						charge.Citation.WriteCitationXml(writer, xidm, this);
				}
			}

			this.WriteCaseXml(writer, xidm, this);
			this.WriteCourtAppearanceXml(writer, xidm, this);

			// Charges are written per incident, through the incident's own writer.
			foreach (var incident in this.Defendant.Incidents)
				incident.WriteChargeXml(writer, xidm, this);

			this.WriteWarrantXml(writer, xidm, this);
			this.WriteBailXml(writer, xidm, this);
			// Vehicles come from incidents and from citations; the set keeps one copy of a vehicle
			// reached both ways.
			HashSet<Vehicle> allVehicles = new HashSet<Vehicle>();
			foreach (var incident in this.Defendant.Incidents)
				if (incident != null)
				{
					allVehicles.AddRange(incident.Vehicles);
					foreach (var charge in incident.Charges)
						if (charge != null && charge.Citation != null && charge.Citation.Vehicle != null)
							allVehicles.Add(charge.Citation.Vehicle);
				}
			// All Vehicle elements are written before any registration element, in two passes over
			// the same set.
			foreach (var vehicle in allVehicles)
				vehicle.WriteVehicleXml(writer, xidm, this);
			foreach (var vehicle in allVehicles)
				vehicle.WriteConveyanceRegistrationXml(writer, xidm, this);
			// A list rather than a set: case fees come first, then each incident's fees, and null
			// fees are skipped when writing.
			List<Fee> allFees = new List<Fee>(this.Fees);
			foreach (var incident in this.Defendant.Incidents)
				if (incident != null)
					allFees.AddRange(incident.Fees);
			foreach (var fee in allFees)
				if (fee != null)
					fee.WriteFeeXml(writer, xidm, this);

			// Each victim is written by the Person or the Organization writer, chosen by IsPerson,
			// with a cast that matches that flag.
			foreach (IEntity v in Victims)
				if (v != null)
				{
					if (v.IsPerson)
						((Person)v).WriteVictimXml(writer, xidm, this);
					else
						((Organization)v).WriteVictimXml(writer, xidm, this);
				}
			// Holds one placeholder object per confidential address association. Each object
			// serves only as a key, so that the association's metadata attribute and the Metadata
			// element written at the end get the same ID.
			List<object> objSensitive = new List<object>();
			// Writes one PersonContactInformationAssociation per person per address, linking the
			// person's 'Person' ID to the address's 'Location' ID.
			foreach (var person in allPersons)
				foreach (var location in person.Addresses)
				{
					writer.WriteStartElement("PersonContactInformationAssociation", NS_NC);

					// Only addresses flagged confidential get a metadata attribute; a null flag
					// counts as not confidential.
					if (location.ConfidentialIndicator != null && location.ConfidentialIndicator.Value)
					{
						object or = new object();
						objSensitive.Add(or);
						writer.WriteAttributeString("metadata", NS_S, xidm.AssignID(or, "PersonContactInformationAssociation"));
					}

					//Assign reference elements
					writer.WriteStartElement("PersonReference", NS_NC);
					writer.WriteAttributeString("ref", NS_S, xidm.LookupID(person, "Person"));
					writer.WriteEndElement();
					writer.WriteStartElement("ContactInformationReference", NS_NC);
					writer.WriteAttributeString("ref", NS_S, xidm.LookupID(location, "Location"));
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
			// Writes one DrivingIncidentPersonAssociation per charge that has a citation, linking
			// the citation (under the 'DrivingIncident' key) to the defendant. The intoxication
			// block appears only when a BAC level is given.
			foreach (var incident in this.Defendant.Incidents)
			{
				if (incident != null)
				foreach (var charge in incident.Charges)
				{
					if (charge != null && charge.Citation != null)
					{
						writer.WriteStartElement("DrivingIncidentPersonAssociation", NS_MO_CDEX_EXT);

						writer.WriteStartElement("ActivityReference", NS_NC);
						writer.WriteAttributeString("ref", NS_S, xidm.LookupID(charge.Citation, "DrivingIncident"));
						writer.WriteEndElement();

						writer.WriteStartElement("PersonReference", NS_NC);
						// Looked up under "Person" or "Organization" to match the key used when
						// the defendant's ID was assigned.
						writer.WriteAttributeString("ref", NS_S, xidm.LookupID(this.Defendant, this.Defendant.IsPerson ? "Person" : "Organization"));
						writer.WriteEndElement();

						if (!string.IsNullOrEmpty(charge.Citation.BACLevel))
						{
							writer.WriteStartElement("PersonIntoxication", NS_MO_CDEX_EXT);
							writer.WriteElementString("IntoxicationLevelText", NS_NC, charge.Citation.BACLevel);
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
				}
			}
			// A citation without a vehicle writes nothing in this pass.
			foreach (var incident in this.Defendant.Incidents)
			{
				if (incident != null)
				foreach (var charge in incident.Charges)
				{
					if (charge != null && charge.Citation != null)
						charge.Citation.WriteIncidentVehicleAssociationXml(writer, xidm, this);
				}
			}

			// Each vehicle listed on an incident is registered to the defendant by linking the
			// vehicle's 'ConveyanceRegistration' and 'Vehicle' IDs; a vehicle reached only through
			// a citation gets no association in this pass.
			foreach (var incident in this.Defendant.Incidents)
			{
				if (incident != null)
				foreach (var vehicle in incident.Vehicles)
				{
					if (vehicle != null)
					{
						writer.WriteStartElement("ConveyanceRegistrationAssociation", NS_NC);

						writer.WriteStartElement("ItemRegistrationReference", NS_NC);
						writer.WriteAttributeString("ref", NS_S, xidm.LookupID(vehicle, "ConveyanceRegistration"));
						writer.WriteEndElement();

						writer.WriteStartElement("ItemReference", NS_NC);
						writer.WriteAttributeString("ref", NS_S, xidm.LookupID(vehicle, "Vehicle"));
						writer.WriteEndElement();

						writer.WriteStartElement("ItemRegistrationHolderReference", NS_NC);
						writer.WriteAttributeString("ref", NS_S, xidm.LookupID(this.Defendant, this.Defendant.IsPerson ? "Person" : "Organization"));
						writer.WriteEndElement();

						writer.WriteEndElement();
					}
				}
			}

			// Fee associations are written by each incident's own writer.
			foreach (var incident in this.Defendant.Incidents)
				if (incident != null)
					incident.WriteActivityFeeAssociationXml(writer, xidm, this);
			// Links each cited charge to its citation through the 'Charge' and 'Citation' keys.
			foreach (var incident in this.Defendant.Incidents)
			{
				if (incident != null)
					foreach (var charge in incident.Charges)
					{
						if (charge != null && charge.Citation != null)
						{
							writer.WriteStartElement("OffenseCitationAssociation", NS_J);

							writer.WriteStartElement("OffenseReference", NS_J);
							writer.WriteAttributeString("ref", NS_S, xidm.LookupID(charge, "Charge"));
							writer.WriteEndElement();

							writer.WriteStartElement("CitationReference", NS_J);
							writer.WriteAttributeString("ref", NS_S, xidm.LookupID(charge.Citation, "Citation"));
							writer.WriteEndElement();

							writer.WriteEndElement();
						}
					}
			}

			// For each incident with a law enforcement case number, writes one Metadata element
			// per non-null charge, each keyed by its charge under 'ChargeIncident' and tagged with
			// the reporting organization text 'LE'.
			foreach (var incident in this.Defendant.Incidents)
			{
				if (incident != null && !string.IsNullOrEmpty(incident.LawEnforcementCaseNumber))
				{
					var charges = incident.Charges.FindAll(charge => charge != null);
					Charge chrg = null;
					int i = 0;
					if (charges.Count > 0)
						chrg = charges[i];
					// The do-while always runs once, so an incident with no charges still gets one
					// Metadata element, keyed by the incident itself. With three charges, i goes
					// 0, 1, 2 and the loop stops when ++i reaches 3.
					do
					{
						writer.WriteStartElement("Metadata", NS_NC);
						writer.WriteAttributeString("id", NS_S, xidm.LookupID(chrg ?? (object)incident, "ChargeIncident"));
						writer.WriteElementString("AdministrativeID", NS_NC, incident.LawEnforcementCaseNumber);
						writer.WriteElementString("ReportingOrganizationText", NS_NC, "LE");
						writer.WriteEndElement();
						chrg = null;
						if (charges.Count > ++i)
							chrg = charges[i];
					}
					while (chrg != null);
				}
			}

			// Each placeholder is looked up under the key it was assigned with, so this Metadata's
			// id equals the association's metadata attribute, and the SensitivityText 'Y' marks
			// that association.
			foreach (var pca in objSensitive)
			{
				writer.WriteStartElement("Metadata", NS_NC);
				writer.WriteAttributeString("id", NS_S, xidm.LookupID(pca, "PersonContactInformationAssociation"));
				writer.WriteElementString("SensitivityText", NS_NC, "Y");
				writer.WriteEndElement();
			}

			// END START NODE, CLOSE DOCUMENT
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();
		}
	}
}
