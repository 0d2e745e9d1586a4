/*
 * Represents one incident record as a data-framework object. It holds plain columns, foreign-key
 * ids that resolve to cached lookup objects, single child objects and child collections, and it
 * reads and writes all of them as XML. The constructor builds the child graph from TemplateParts
 * flags and always creates the collections, so later code can add to them without null checks.
 * WriteXml and SetValueFromXml round-trip the same element names, taken from the string constants,
 * while WritePrintXml writes each id's resolved object in place of the id. Setters raise change
 * notifications only on a real change, and each foreign-key id setter also notifies the name of
 * its resolved object.
 */
#region References

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml;

using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

#endregion

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Data.DataFramework
{
	public class Incident
		:
		DataFrameworkObject,
		IAltPrimaryKeyDatabaseObject,
		IDataFrameworkConditions,
		IModuleDataObject
	{
		#region Fields (Clients cannot know these are on the server.  WritePrintXml)

		#region Fields (Delta)

		/// <summary>
		/// Serves as the XML element name, the column name and the property-change name for the
		/// primary key. It is internal so other framework types can use the same name, for example
		/// as the back-reference column in the RelatedColumn attributes below.
		/// </summary>
		internal const string INCIDENT_ID = "IncidentId";

		#endregion

		#region Fields (One to One)

		/// <summary>
		/// These are the element names for the single children and the grouped-parameter
		/// collection. OWNER_ID is not a property of this class; it only names the back-reference
		/// column on GroupedParameter in the ParameterGroup attribute.
		/// </summary>
		private const string DEFENDANT = "Defendant";
		private const string PARAMETER_GROUP = "ParameterGroup";
		private const string OWNER_ID = "OwnerId";
		private const string PEDESTRIAN_STOP = "PedestrianStop";

		#endregion

		#region Fields (One to Many)

		/// <summary>
		/// These are the element names for the child collections. VEHICLE is listed with them, but
		/// the value it names is a single Vehicle object.
		/// </summary>
		private const string PHOTOS = "Photos";
		private const string RESTITUTIONS = "Restitutions";
		private const string SKETCHES = "Sketches";
		private const string TICKETS = "Tickets";
		private const string VEHICLE = "Vehicle";
		private const string VOICE_NOTES = "VoiceNotes";
		private const string WITNESSES = "Witnesses";

		#endregion

		#region Fields (Foreign Keys)

		//ForeignKey - OfficerId
		private const string OFFICER_ID = "OfficerId";
		/// <summary>
		/// Each foreign key pairs an id-column name with an object name. The object name is the
		/// element WritePrintXml uses for the resolved value, and it is the second property-change
		/// name the id setter raises.
		/// </summary>
		private const string OFFICER = "Officer";

		//ForeignKey - RacialProfileId
		private const string RACIAL_PROFILE_ID = "RacialProfileId";
		/// <summary>
		/// RACIAL_PROFILE_ID appears only in the RacialProfile attribute and the Where class. This
		/// class stores the RacialProfile object itself, not an id.
		/// </summary>
		private const string RACIAL_PROFILE = "RacialProfile";

		//ForeignKey - GroupId
		private const string GROUP_ID = "GroupId";
		private const string GROUP = "Group";

		//ForeignKey - AtOrNearId
		private const string AT_OR_NEAR_ID = "AtOrNearId";
		/// <summary>
		/// Like RACIAL_PROFILE_ID, AT_OR_NEAR_ID has no backing field here; the AtOrNear object is
		/// stored and serialized whole.
		/// </summary>
		private const string AT_OR_NEAR = "AtOrNear";

		#endregion

		#region Fields (Special)

		/// <summary>
		/// The ..._PARAMETER_ID names are stored id columns. Each paired name without the suffix is
		/// the resolved parameter, used as the print element and as the extra change notification.
		/// </summary>
		private const string INCIDENT_KEY = "IncidentKey";
		private const string INCIDENT_NUMBER = "IncidentNumber";
		private const string ALT_INCIDENT_NUMBER = "AltIncidentNumber";
		private const string CREATE_DATE = "CreateDate";
		private const string INCIDENT_DATE = "IncidentDate";
		private const string SYNC_DATE = "SyncDate";
		private const string CATEGORY1_PARAMETER_ID = "Category1ParameterId";
		private const string CATEGORY1 = "Category1";
		private const string CATEGORY2_PARAMETER_ID = "Category2ParameterId";
		private const string CATEGORY2 = "Category2";
		private const string CATEGORY3_PARAMETER_ID = "Category3ParameterId";
		private const string CATEGORY3 = "Category3";
		private const string CATEGORY4_PARAMETER_ID = "Category4ParameterId";
		private const string CATEGORY4 = "Category4";
		private const string CATEGORY5_PARAMETER_ID = "Category5ParameterId";
		private const string CATEGORY5 = "Category5";
		private const string UNLAWFUL_ACTIVITY_PARAMETER_ID = "UnlawfulActivityParameterId";
		private const string UNLAWFUL_ACTIVITY = "UnlawfulActivity";
		private const string COUNTY_PARAMETER_ID = "CountyParameterId";
		private const string COUNTY = "County";
		private const string TICKET_ZONE_PARAMETER_ID = "TicketZoneParameterId";
		private const string TICKET_ZONE = "TicketZone";
		private const string HIGHWAY_TYPE_PARAMETER_ID = "HighwayTypeParameterId";
		private const string HIGHWAY_TYPE = "HighwayType";
		private const string RESOLUTION_PARAMETER_ID = "ResolutionParameterId";
		private const string RESOLUTION = "Resolution";
		private const string RESOLUTION_INFO = "ResolutionInfo";
		private const string ARREST_DATE = "ArrestDate";
		private const string WEATHER_CONDITION_PARAMETER_ID = "WeatherConditionParameterId";
		private const string WEATHER_CONDITION = "WeatherCondition";
		private const string ROAD_CONDITION_PARAMETER_ID = "RoadConditionParameterId";
		private const string ROAD_CONDITION = "RoadCondition";
		private const string TRAFFIC_CONDITION_PARAMETER_ID = "TrafficConditionParameterId";
		private const string TRAFFIC_CONDITION = "TrafficCondition";
		private const string DAYLIGHT_CONDITION_PARAMETER_ID = "DaylightConditionParameterId";
		private const string DAYLIGHT_CONDITION = "DaylightCondition";
		private const string MALE_PASSENGERS = "MalePassengers";
		private const string FEMALE_PASSENGERS = "FemalePassengers";
		private const string IS_SEATBELT = "IsSeatbelt";
		private const string IS_LICENSE_WITHDRAWN = "IsLicenseWithdrawn";
		private const string IS_TOWED = "IsTowed";
		private const string WILL_READ_STATEMENT = "WillReadStatement";
		private const string STATEMENT_RESPONSE_PARAMETER_ID = "StatementResponseParameterId";
		private const string STATEMENT_RESPONSE = "StatementResponse";
		private const string TOWING_COMPANY_PARAMETER_ID = "TowingCompanyParameterId";
		private const string TOWING_COMPANY = "TowingCompany";
		private const string IS_DRIVER_REGISTERED_OWNER = "IsDriverRegisteredOwner";
		private const string HAS_DAMAGE = "HasDamage";
		private const string HAS_FATALITY = "HasFatality";
		private const string HAS_INJURIES = "HasInjuries";
		private const string IS_ENDANGER_OTHER = "IsEndangerOther";
		private const string IS_DWI_BAC = "IsDwiBac";
		private const string BAC = "Bac";
		private const string IS_RACE_KNOWN_PRIOR = "IsRaceKnownPrior";
		private const string IS_VICTIM_INVOLVED = "IsVictimInvolved";
		private const string IS_VICTIM_NOTIFIED = "IsVictimNotified";
		private const string HAS_PROOF_OF_INSURANCE = "HasProofOfInsurance";
		private const string ADMIN_FEE = "AdminFee";
		private const string LATITUDE = "Latitude";
		private const string LONGITUDE = "Longitude";
		private const string COMMENTS = "Comments";
		private const string OTHER_COMMENTS = "OtherComments";
		private const string ASSISTING_OFFICER_FIRST_NAME = "AssistingOfficerFirstName";
		private const string ASSISTING_OFFICER_LAST_NAME = "AssistingOfficerLastName";
		private const string ASSISTING_OFFICER_INFO = "AssistingOfficerInfo";
		private const string DEVICE_ID = "DeviceId";
		private const string DEVICE = "Device";

		#endregion

		#region Fields (BDC Only - Client not aware of these column on the server)

		/// <summary>
		/// SetValueFromXml assigns these backing fields directly and skips the property setters. As
		/// a result, loading raises no change notifications and applies none of the setter logic,
		/// such as coordinate rounding.
		/// </summary>
		private int _IncidentId;
		/// <summary>
		/// This stays null unless the IncidentDefendant template flag was given, an XML element
		/// supplied it, or the property was set.
		/// </summary>
		private Defendant _Defendant;
		private PedestrianStop _PedestrianStop;
		private Vehicle _Vehicle;
		/// <summary>
		/// Unlike the other ids, this one is non-nullable and stays 0 until an officer is assigned.
		/// This is why the Officer setter refuses null.
		/// </summary>
		private int _OfficerId;
		private RacialProfile _RacialProfile;
		private int? _GroupId;
		private AtOrNear _AtOrNear;
		/// <summary>
		/// This is the alternate key exposed through AltPrimaryKeyValue; an empty string is
		/// reported there the same way as null.
		/// </summary>
		private string _IncidentKey;
		private string _IncidentNumber;
		private string _AltIncidentNumber;
		private DateTime? _CreateDate;
		private DateTime? _IncidentDate;
		private DateTime? _SyncDate;
		private int? _Category1ParameterId;
		private int? _Category2ParameterId;
		private int? _Category3ParameterId;
		private int? _Category4ParameterId;
		private int? _Category5ParameterId;
		private int? _UnlawfulActivityParameterId;
		private int? _CountyParameterId;
		private int? _TicketZoneParameterId;
		private int? _HighwayTypeParameterId;
		private int? _ResolutionParameterId;
		private string _ResolutionInfo;
		private DateTime? _ArrestDate;
		private int? _WeatherConditionParameterId;
		private int? _RoadConditionParameterId;
		private int? _TrafficConditionParameterId;
		private int? _DaylightConditionParameterId;
		private int? _MalePassengers;
		private int? _FemalePassengers;
		private bool? _IsSeatbelt;
		private bool? _IsLicenseWithdrawn;
		private bool? _IsTowed;
		private bool? _WillReadStatement;
		private int? _StatementResponseParameterId;
		private int? _TowingCompanyParameterId;
		private bool? _IsDriverRegisteredOwner;
		private bool? _HasDamage;
		private bool? _HasFatality;
		private bool? _HasInjuries;
		private bool? _IsEndangerOther;
		private bool? _IsDwiBac;
		private double? _Bac;
		private bool? _IsRaceKnownPrior;
		private bool? _IsVictimInvolved;
		private bool? _IsVictimNotified;
		private bool? _HasProofOfInsurance;
		private decimal? _AdminFee;
		/// <summary>
		/// Holds a value rounded to 12 decimal places when it is set through Latitude, but values
		/// read from XML are stored exactly as read.
		/// </summary>
		private double? _Latitude;
		private double? _Longitude;
		private string _Comments;
		private string _OtherComments;
		private string _AssistingOfficerFirstName;
		private string _AssistingOfficerLastName;
		private string _AssistingOfficerInfo;
		private int? _DeviceId;

		#endregion

		#region Fields (Client and BDC)

		/// <summary>
		/// This name is read and written only by the special XML methods, never by WriteXml,
		/// SetValueFromXml or WritePrintXml.
		/// </summary>
		private const string MODULE_STATE = "ModuleState";
		private int? _ModuleState;

		#endregion

		/// <summary>
		/// Stays null until Parameters is first read, then holds the same ConditionsDictionary for
		/// the life of the object.
		/// </summary>
		private IReadOnlyDictionary<string, IReadOnlyDictionary<string, Supporting.ISelectableValue<IParameter>>> _Parameters;
		/// <summary>
		/// Stays null until WitnessesDictionary is first read; it is then built over the Witnesses
		/// list and reused.
		/// </summary>
		private IDataFrameworkPropertyDictionary<Witness> _WitnessesDictionary;
		/// <summary>
		/// These static caches are shared by every Incident. Null means the configuration has not
		/// been read yet, or that the read failed (for the citation flag).
		/// </summary>
		private static bool? _IsSingleCitationNumberPerIncident;
		private static int? _SyncThresholdKB;

		#endregion

		#region CTORs

		/// <summary>
		/// This is a default CTOR
		/// </summary>
		public Incident()
			: this(TemplateParts.None)
		{ }

		/// <summary>
		/// Each flag in templateParts decides whether a blank child of that kind is built, and the
		/// same flags are passed down so each child can build its own parts. Collections are
		/// created whatever the flags, so they are never null, while Defendant, PedestrianStop,
		/// Vehicle and RacialProfile stay null without their flag. For example,
		/// TemplateParts.IncidentTickets alone gives one blank Ticket, empty Photos, Restitutions,
		/// Sketches, VoiceNotes and Witnesses, a null Defendant, one GroupedParameter and one
		/// AtOrNear.
		/// </summary>
		public Incident(TemplateParts templateParts)
		{
			#region Set One To One children

			//Absorb Defendant
			if ((templateParts & TemplateParts.IncidentDefendant) == TemplateParts.IncidentDefendant)
			{
				// The test (flags & F) == F needs every bit of the flag, not just one. After the
				// child is built it is passed to Adopt, and the same call follows every later
				// replacement in SetValueFromXml and in the property setters.
				_Defendant = new Defendant(templateParts);
				this.Adopt(_Defendant);
			}

			//Absorb Parameters
			ParameterGroup = new Supporting.GroupedParameterCollection(this);
			// Unlike the other children, one GroupedParameter is added whatever the flags, so
			// every template carries one parameter-group entry. The collection receives this
			// incident through its constructor.
			ParameterGroup.Add(new GroupedParameter(templateParts));

			//Absorb PedestrianStop
			if ((templateParts & TemplateParts.IncidentPedestrianStop) == TemplateParts.IncidentPedestrianStop)
			{
				// PedestrianStop follows the same build-then-Adopt pattern as Defendant.
				_PedestrianStop = new PedestrianStop(templateParts);
				this.Adopt(_PedestrianStop);
			}

			#endregion

			#region Set One To Many children

			//Absorb Photo
			Photos = new ChildCollection<Incident, Photo>(this);
			// The flag only decides whether one blank Photo is added; the list itself already
			// exists.
			if ((templateParts & TemplateParts.IncidentPhotos) == TemplateParts.IncidentPhotos)
				Photos.Add(new Photo(templateParts));

			//Absorb Restitution
			Restitutions = new ChildCollection<Incident, Restitution>(this);
			// The same pattern applies here: the list always exists and one blank Restitution is
			// added only with its flag.
			if ((templateParts & TemplateParts.IncidentRestitutions) == TemplateParts.IncidentRestitutions)
				Restitutions.Add(new Restitution(templateParts));

			//Absorb Sketch
			Sketches = new ChildCollection<Incident, Sketch>(this);
			if ((templateParts & TemplateParts.IncidentSketches) == TemplateParts.IncidentSketches)
				Sketches.Add(new Sketch(templateParts));

			//Absorb Ticket
			Tickets = new ChildCollection<Incident, Ticket>(this);
			if ((templateParts & TemplateParts.IncidentTickets) == TemplateParts.IncidentTickets)
				Tickets.Add(new Ticket(templateParts));

			//Absorb Vehicle
			if ((templateParts & TemplateParts.IncidentVehicle) == TemplateParts.IncidentVehicle)
			{
				// Vehicle is held as a single object and adopted like Defendant, although it sits
				// among the collections.
				_Vehicle = new Vehicle(templateParts);
				this.Adopt(_Vehicle);
			}

			//Absorb VoiceNote
			VoiceNotes = new ChildCollection<Incident, VoiceNote>(this);
			// VoiceNotes follows the same collection pattern as Photos.
			if ((templateParts & TemplateParts.IncidentVoiceNotes) == TemplateParts.IncidentVoiceNotes)
				VoiceNotes.Add(new VoiceNote(templateParts));

			//Absorb Witness
			Witnesses = new ChildCollection<Incident, Witness>(this);
			// Witnesses is created here once and never reassigned, because its setter is private.
			// WitnessesDictionary relies on this list instance.
			if ((templateParts & TemplateParts.IncidentWitnesses) == TemplateParts.IncidentWitnesses)
				Witnesses.Add(new Witness(templateParts));

			#endregion

			#region Set Foreign Keys

			//Absorb RacialProfile
			if ((templateParts & TemplateParts.IncidentRacialProfile) == TemplateParts.IncidentRacialProfile)
			{
				// RacialProfile is built but not passed to Adopt, unlike the children above.
				// AtOrNear below is treated the same way, except that it is created whatever the
				// flags.
				_RacialProfile = new RacialProfile(templateParts);
			}

			//Absorb AtOrNear
			_AtOrNear = new AtOrNear(templateParts);

			#endregion
		}

		#endregion

		#region Synchronization Methods

		/// <summary>
		/// Maps the int key to the framework's object key: 0 means unsaved and reads as null, and
		/// null written back becomes 0. The setter goes through IncidentId, so a real change raises
		/// a notification. A non-null value must be a boxed int, or the cast throws
		/// InvalidCastException. For example, setting 42 stores 42 and reads back 42, while setting
		/// null stores 0 and reads back null.
		/// </summary>
		protected override object PKeyValue
		{
			get { return _IncidentId == 0 ? (object)null : _IncidentId; }
			set { IncidentId = value == null ? 0 : (int)value; }
		}

		/// <summary>
		///  Writes the data of the component to an XmlWriter.
		/// </summary>
		/// <param name="writer">
		///  The XmlWriter to write to.
		/// </param>
		protected override void WriteXml(XmlWriter writer)
		{
			// Writes the ids for Officer, Group, the parameters and Device, but writes
			// RacialProfile and AtOrNear as whole objects, matching what SetValueFromXml reads
			// back. ModuleState is left to WriteSpecialXml. Every element name written here needs
			// a matching case in SetValueFromXml, or on the way back the element falls through to
			// the base reader.
			writer.AddItem(INCIDENT_ID, _IncidentId);
			writer.AddItem(DEFENDANT, _Defendant);
			writer.AddItem(PARAMETER_GROUP, ParameterGroup);
			writer.AddItem(PEDESTRIAN_STOP, _PedestrianStop);
			writer.AddItem(PHOTOS, Photos);
			writer.AddItem(RESTITUTIONS, Restitutions);
			writer.AddItem(SKETCHES, Sketches);
			writer.AddItem(TICKETS, Tickets);
			writer.AddItem(VEHICLE, _Vehicle);
			writer.AddItem(VOICE_NOTES, VoiceNotes);
			writer.AddItem(WITNESSES, Witnesses);
			writer.AddItem(OFFICER_ID, _OfficerId);
			writer.AddItem(RACIAL_PROFILE, _RacialProfile);
			writer.AddItem(GROUP_ID, _GroupId);
			writer.AddItem(AT_OR_NEAR, _AtOrNear);
			writer.AddItem(INCIDENT_KEY, _IncidentKey);
			writer.AddItem(INCIDENT_NUMBER, _IncidentNumber);
			writer.AddItem(ALT_INCIDENT_NUMBER, _AltIncidentNumber);
			writer.AddItem(CREATE_DATE, _CreateDate);
			writer.AddItem(INCIDENT_DATE, _IncidentDate);
			writer.AddItem(SYNC_DATE, _SyncDate);
			writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
			writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
			writer.AddItem(CATEGORY3_PARAMETER_ID, _Category3ParameterId);
			writer.AddItem(CATEGORY4_PARAMETER_ID, _Category4ParameterId);
			writer.AddItem(CATEGORY5_PARAMETER_ID, _Category5ParameterId);
			writer.AddItem(UNLAWFUL_ACTIVITY_PARAMETER_ID, _UnlawfulActivityParameterId);
			writer.AddItem(COUNTY_PARAMETER_ID, _CountyParameterId);
			writer.AddItem(TICKET_ZONE_PARAMETER_ID, _TicketZoneParameterId);
			writer.AddItem(HIGHWAY_TYPE_PARAMETER_ID, _HighwayTypeParameterId);
			writer.AddItem(RESOLUTION_PARAMETER_ID, _ResolutionParameterId);
			writer.AddItem(RESOLUTION_INFO, _ResolutionInfo);
			writer.AddItem(ARREST_DATE, _ArrestDate);
			writer.AddItem(WEATHER_CONDITION_PARAMETER_ID, _WeatherConditionParameterId);
			writer.AddItem(ROAD_CONDITION_PARAMETER_ID, _RoadConditionParameterId);
			writer.AddItem(TRAFFIC_CONDITION_PARAMETER_ID, _TrafficConditionParameterId);
			writer.AddItem(DAYLIGHT_CONDITION_PARAMETER_ID, _DaylightConditionParameterId);
			writer.AddItem(MALE_PASSENGERS, _MalePassengers);
			writer.AddItem(FEMALE_PASSENGERS, _FemalePassengers);
			writer.AddItem(IS_SEATBELT, _IsSeatbelt);
			writer.AddItem(IS_LICENSE_WITHDRAWN, _IsLicenseWithdrawn);
			writer.AddItem(IS_TOWED, _IsTowed);
			writer.AddItem(WILL_READ_STATEMENT, _WillReadStatement);
			writer.AddItem(STATEMENT_RESPONSE_PARAMETER_ID, _StatementResponseParameterId);
			writer.AddItem(TOWING_COMPANY_PARAMETER_ID, _TowingCompanyParameterId);
			writer.AddItem(IS_DRIVER_REGISTERED_OWNER, _IsDriverRegisteredOwner);
			writer.AddItem(HAS_DAMAGE, _HasDamage);
			writer.AddItem(HAS_FATALITY, _HasFatality);
			writer.AddItem(HAS_INJURIES, _HasInjuries);
			writer.AddItem(IS_ENDANGER_OTHER, _IsEndangerOther);
			writer.AddItem(IS_DWI_BAC, _IsDwiBac);
			writer.AddItem(BAC, _Bac);
			writer.AddItem(IS_RACE_KNOWN_PRIOR, _IsRaceKnownPrior);
			writer.AddItem(IS_VICTIM_INVOLVED, _IsVictimInvolved);
			writer.AddItem(IS_VICTIM_NOTIFIED, _IsVictimNotified);
			writer.AddItem(HAS_PROOF_OF_INSURANCE, _HasProofOfInsurance);
			writer.AddItem(ADMIN_FEE, _AdminFee);
			writer.AddItem(LATITUDE, _Latitude);
			writer.AddItem(LONGITUDE, _Longitude);
			writer.AddItem(COMMENTS, _Comments);
			writer.AddItem(OTHER_COMMENTS, _OtherComments);
			writer.AddItem(ASSISTING_OFFICER_FIRST_NAME, _AssistingOfficerFirstName);
			writer.AddItem(ASSISTING_OFFICER_LAST_NAME, _AssistingOfficerLastName);
			writer.AddItem(ASSISTING_OFFICER_INFO, _AssistingOfficerInfo);
			writer.AddItem(DEVICE_ID, _DeviceId);
			// The base class writes its own elements after this class's, so they appear last in
			// the output.
			base.WriteXml(writer);
		}

		/// <summary>
		///  Sets a value as specified by the current XML element.
		/// </summary>
		/// <param name="reader">
		///  The XmlReader to read from.
		/// </param>
		protected override void SetValueFromXml(XmlReader reader)
		{
			// Dispatches on the current element name, and each case consumes its element. Any name
			// not listed goes to the base class. Fields are assigned directly, so no change events
			// fire while loading.
			switch (reader.Name)
			{
				// ReadElementContentAsInt converts the element text and moves the reader past the
				// end tag. Text that is not a valid xs:int throws a FormatException from
				// XmlReader.
				case INCIDENT_ID:
					_IncidentId = reader.ReadElementContentAsInt();
					break;
				case DEFENDANT:
					_Defendant = reader.ReadContentAs<Defendant>();
					// A Defendant read from XML is adopted just as one built by the constructor
					// is, so a loaded graph and a template graph are wired the same way.
					this.Adopt(_Defendant);
					break;
				case PARAMETER_GROUP:
					// The collection is cleared and refilled rather than replaced. Its setter is
					// private, and the same list instance must stay in use, including the one
					// WitnessesDictionary may already have been built over.
					ParameterGroup.Clear();
					ParameterGroup.AddRange(reader.ReadElementContentAsEnumerable<GroupedParameter>());
					break;
				case PEDESTRIAN_STOP:
					_PedestrianStop = reader.ReadContentAs<PedestrianStop>();
					this.Adopt(_PedestrianStop);
					break;
				case PHOTOS:
					// If the element contains no items, the list is left empty rather than keeping
					// the constructor's template item.
					Photos.Clear();
					Photos.AddRange(reader.ReadElementContentAsEnumerable<Photo>());
					break;
				case RESTITUTIONS:
					Restitutions.Clear();
					Restitutions.AddRange(reader.ReadElementContentAsEnumerable<Restitution>());
					break;
				case SKETCHES:
					Sketches.Clear();
					Sketches.AddRange(reader.ReadElementContentAsEnumerable<Sketch>());
					break;
				case TICKETS:
					Tickets.Clear();
					Tickets.AddRange(reader.ReadElementContentAsEnumerable<Ticket>());
					break;
				case VEHICLE:
					_Vehicle = reader.ReadContentAs<Vehicle>();
					this.Adopt(_Vehicle);
					break;
				case VOICE_NOTES:
					VoiceNotes.Clear();
					VoiceNotes.AddRange(reader.ReadElementContentAsEnumerable<VoiceNote>());
					break;
				case WITNESSES:
					Witnesses.Clear();
					Witnesses.AddRange(reader.ReadElementContentAsEnumerable<Witness>());
					break;
				case OFFICER_ID:
					_OfficerId = reader.ReadElementContentAsInt();
					break;
				// RacialProfile and AtOrNear are read as whole objects but not adopted, matching
				// how the constructor treats them.
				case RACIAL_PROFILE:
					_RacialProfile = reader.ReadContentAs<RacialProfile>();
					break;
				case GROUP_ID:
					// When a GroupId element is present, it always yields a value. When it is
					// absent, the field keeps its prior value, which is null on a fresh object.
					_GroupId = reader.ReadElementContentAsInt();
					break;
				case AT_OR_NEAR:
					_AtOrNear = reader.ReadContentAs<AtOrNear>();
					break;
				case INCIDENT_KEY:
					_IncidentKey = reader.ReadElementContentAsString();
					break;
				case INCIDENT_NUMBER:
					_IncidentNumber = reader.ReadElementContentAsString();
					break;
				case ALT_INCIDENT_NUMBER:
					_AltIncidentNumber = reader.ReadElementContentAsString();
					break;
				case CREATE_DATE:
					// ReadElementContentAsDateTime parses xs:dateTime text. Any time-zone handling
					// is left to XmlReader.
					_CreateDate = reader.ReadElementContentAsDateTime();
					break;
				case INCIDENT_DATE:
					_IncidentDate = reader.ReadElementContentAsDateTime();
					break;
				case SYNC_DATE:
					_SyncDate = reader.ReadElementContentAsDateTime();
					break;
				case CATEGORY1_PARAMETER_ID:
					_Category1ParameterId = reader.ReadElementContentAsInt();
					break;
				case CATEGORY2_PARAMETER_ID:
					_Category2ParameterId = reader.ReadElementContentAsInt();
					break;
				case CATEGORY3_PARAMETER_ID:
					_Category3ParameterId = reader.ReadElementContentAsInt();
					break;
				case CATEGORY4_PARAMETER_ID:
					_Category4ParameterId = reader.ReadElementContentAsInt();
					break;
				case CATEGORY5_PARAMETER_ID:
					_Category5ParameterId = reader.ReadElementContentAsInt();
					break;
				case UNLAWFUL_ACTIVITY_PARAMETER_ID:
					_UnlawfulActivityParameterId = reader.ReadElementContentAsInt();
					break;
				case COUNTY_PARAMETER_ID:
					_CountyParameterId = reader.ReadElementContentAsInt();
					break;
				case TICKET_ZONE_PARAMETER_ID:
					_TicketZoneParameterId = reader.ReadElementContentAsInt();
					break;
				case HIGHWAY_TYPE_PARAMETER_ID:
					_HighwayTypeParameterId = reader.ReadElementContentAsInt();
					break;
				case RESOLUTION_PARAMETER_ID:
					_ResolutionParameterId = reader.ReadElementContentAsInt();
					break;
				case RESOLUTION_INFO:
					_ResolutionInfo = reader.ReadElementContentAsString();
					break;
				case ARREST_DATE:
					_ArrestDate = reader.ReadElementContentAsDateTime();
					break;
				case WEATHER_CONDITION_PARAMETER_ID:
					_WeatherConditionParameterId = reader.ReadElementContentAsInt();
					break;
				case ROAD_CONDITION_PARAMETER_ID:
					_RoadConditionParameterId = reader.ReadElementContentAsInt();
					break;
				case TRAFFIC_CONDITION_PARAMETER_ID:
					_TrafficConditionParameterId = reader.ReadElementContentAsInt();
					break;
				case DAYLIGHT_CONDITION_PARAMETER_ID:
					_DaylightConditionParameterId = reader.ReadElementContentAsInt();
					break;
				case MALE_PASSENGERS:
					_MalePassengers = reader.ReadElementContentAsInt();
					break;
				case FEMALE_PASSENGERS:
					_FemalePassengers = reader.ReadElementContentAsInt();
					break;
				// XmlReader boolean parsing follows xs:boolean, so true, false, 1 and 0 are
				// accepted.
				case IS_SEATBELT:
					_IsSeatbelt = reader.ReadElementContentAsBool();
					break;
				case IS_LICENSE_WITHDRAWN:
					_IsLicenseWithdrawn = reader.ReadElementContentAsBool();
					break;
				case IS_TOWED:
					_IsTowed = reader.ReadElementContentAsBool();
					break;
				case WILL_READ_STATEMENT:
					_WillReadStatement = reader.ReadElementContentAsBool();
					break;
				case STATEMENT_RESPONSE_PARAMETER_ID:
					_StatementResponseParameterId = reader.ReadElementContentAsInt();
					break;
				case TOWING_COMPANY_PARAMETER_ID:
					_TowingCompanyParameterId = reader.ReadElementContentAsInt();
					break;
				case IS_DRIVER_REGISTERED_OWNER:
					_IsDriverRegisteredOwner = reader.ReadElementContentAsBool();
					break;
				case HAS_DAMAGE:
					_HasDamage = reader.ReadElementContentAsBool();
					break;
				case HAS_FATALITY:
					_HasFatality = reader.ReadElementContentAsBool();
					break;
				case HAS_INJURIES:
					_HasInjuries = reader.ReadElementContentAsBool();
					break;
				case IS_ENDANGER_OTHER:
					_IsEndangerOther = reader.ReadElementContentAsBool();
					break;
				case IS_DWI_BAC:
					_IsDwiBac = reader.ReadElementContentAsBool();
					break;
				case BAC:
					_Bac = reader.ReadElementContentAsDouble();
					break;
				case IS_RACE_KNOWN_PRIOR:
					_IsRaceKnownPrior = reader.ReadElementContentAsBool();
					break;
				case IS_VICTIM_INVOLVED:
					_IsVictimInvolved = reader.ReadElementContentAsBool();
					break;
				case IS_VICTIM_NOTIFIED:
					_IsVictimNotified = reader.ReadElementContentAsBool();
					break;
				case HAS_PROOF_OF_INSURANCE:
					_HasProofOfInsurance = reader.ReadElementContentAsBool();
					break;
				case ADMIN_FEE:
					// AdminFee is parsed as xs:decimal, which keeps exact decimal digits, unlike
					// the double columns.
					_AdminFee = reader.ReadElementContentAsDecimal();
					break;
				case LATITUDE:
					// Latitude and Longitude are stored as read, without the 12-decimal rounding
					// the property setters apply.
					_Latitude = reader.ReadElementContentAsDouble();
					break;
				case LONGITUDE:
					_Longitude = reader.ReadElementContentAsDouble();
					break;
				case COMMENTS:
					_Comments = reader.ReadElementContentAsString();
					break;
				case OTHER_COMMENTS:
					_OtherComments = reader.ReadElementContentAsString();
					break;
				case ASSISTING_OFFICER_FIRST_NAME:
					_AssistingOfficerFirstName = reader.ReadElementContentAsString();
					break;
				case ASSISTING_OFFICER_LAST_NAME:
					_AssistingOfficerLastName = reader.ReadElementContentAsString();
					break;
				case ASSISTING_OFFICER_INFO:
					_AssistingOfficerInfo = reader.ReadElementContentAsString();
					break;
				case DEVICE_ID:
					_DeviceId = reader.ReadElementContentAsInt();
					break;
				default:
					// Unknown names are left for the base class, which handles the columns shared
					// by all data-framework objects.
					base.SetValueFromXml(reader);
					break;
			}
		}

		/// <summary>
		/// Builds the printable form. Plain values are written as in WriteXml, but each foreign-key
		/// id is replaced by its resolved object under the object-name element: OFFICER instead of
		/// OFFICER_ID, CATEGORY1 instead of CATEGORY1_PARAMETER_ID, DEVICE instead of DEVICE_ID.
		/// Children and collections go through AddPrintItem so each writes its own print form. An
		/// id that is null resolves to a null object.
		/// </summary>
		protected override void WritePrintXml(XmlWriter writer)
		{
			// The key has no lookup object, so it is written as a plain item even in print form.
			writer.AddItem(INCIDENT_ID, _IncidentId);
			writer.AddPrintItem(DEFENDANT, _Defendant);
			writer.AddPrintItem(PARAMETER_GROUP, ParameterGroup);
			writer.AddPrintItem(PEDESTRIAN_STOP, _PedestrianStop);
			writer.AddPrintItem(PHOTOS, Photos);
			writer.AddPrintItem(RESTITUTIONS, Restitutions);
			writer.AddPrintItem(SKETCHES, Sketches);
			writer.AddPrintItem(TICKETS, Tickets);
			writer.AddPrintItem(VEHICLE, _Vehicle);
			writer.AddPrintItem(VOICE_NOTES, VoiceNotes);
			writer.AddPrintItem(WITNESSES, Witnesses);
			// Officer and Group each resolve through their cache at this point, so a print
			// performs one lookup per resolved property.
			writer.AddPrintItem(OFFICER, Officer);
			writer.AddPrintItem(RACIAL_PROFILE, _RacialProfile);
			writer.AddPrintItem(GROUP, Group);
			writer.AddPrintItem(AT_OR_NEAR, _AtOrNear);
			writer.AddItem(INCIDENT_KEY, _IncidentKey);
			writer.AddItem(INCIDENT_NUMBER, _IncidentNumber);
			writer.AddItem(ALT_INCIDENT_NUMBER, _AltIncidentNumber);
			writer.AddItem(CREATE_DATE, _CreateDate);
			writer.AddItem(INCIDENT_DATE, _IncidentDate);
			writer.AddItem(SYNC_DATE, _SyncDate);
			// Each category getter performs its own ParameterCache lookup, so these five items
			// cost five lookups.
			writer.AddPrintItem(CATEGORY1, Category1);
			writer.AddPrintItem(CATEGORY2, Category2);
			writer.AddPrintItem(CATEGORY3, Category3);
			writer.AddPrintItem(CATEGORY4, Category4);
			writer.AddPrintItem(CATEGORY5, Category5);
			writer.AddPrintItem(UNLAWFUL_ACTIVITY, UnlawfulActivity);
			writer.AddPrintItem(COUNTY, County);
			writer.AddPrintItem(TICKET_ZONE, TicketZone);
			writer.AddPrintItem(HIGHWAY_TYPE, HighwayType);
			writer.AddPrintItem(RESOLUTION, Resolution);
			writer.AddItem(RESOLUTION_INFO, _ResolutionInfo);
			writer.AddItem(ARREST_DATE, _ArrestDate);
			writer.AddPrintItem(WEATHER_CONDITION, WeatherCondition);
			writer.AddPrintItem(ROAD_CONDITION, RoadCondition);
			writer.AddPrintItem(TRAFFIC_CONDITION, TrafficCondition);
			writer.AddPrintItem(DAYLIGHT_CONDITION, DaylightCondition);
			writer.AddItem(MALE_PASSENGERS, _MalePassengers);
			writer.AddItem(FEMALE_PASSENGERS, _FemalePassengers);
			writer.AddItem(IS_SEATBELT, _IsSeatbelt);
			writer.AddItem(IS_LICENSE_WITHDRAWN, _IsLicenseWithdrawn);
			writer.AddItem(IS_TOWED, _IsTowed);
			writer.AddItem(WILL_READ_STATEMENT, _WillReadStatement);
			writer.AddPrintItem(STATEMENT_RESPONSE, StatementResponse);
			writer.AddPrintItem(TOWING_COMPANY, TowingCompany);
			writer.AddItem(IS_DRIVER_REGISTERED_OWNER, _IsDriverRegisteredOwner);
			writer.AddItem(HAS_DAMAGE, _HasDamage);
			writer.AddItem(HAS_FATALITY, _HasFatality);
			writer.AddItem(HAS_INJURIES, _HasInjuries);
			writer.AddItem(IS_ENDANGER_OTHER, _IsEndangerOther);
			writer.AddItem(IS_DWI_BAC, _IsDwiBac);
			writer.AddItem(BAC, _Bac);
			writer.AddItem(IS_RACE_KNOWN_PRIOR, _IsRaceKnownPrior);
			writer.AddItem(IS_VICTIM_INVOLVED, _IsVictimInvolved);
			writer.AddItem(IS_VICTIM_NOTIFIED, _IsVictimNotified);
			writer.AddItem(HAS_PROOF_OF_INSURANCE, _HasProofOfInsurance);
			writer.AddItem(ADMIN_FEE, _AdminFee);
			writer.AddItem(LATITUDE, _Latitude);
			writer.AddItem(LONGITUDE, _Longitude);
			writer.AddItem(COMMENTS, _Comments);
			writer.AddItem(OTHER_COMMENTS, _OtherComments);
			writer.AddItem(ASSISTING_OFFICER_FIRST_NAME, _AssistingOfficerFirstName);
			writer.AddItem(ASSISTING_OFFICER_LAST_NAME, _AssistingOfficerLastName);
			writer.AddItem(ASSISTING_OFFICER_INFO, _AssistingOfficerInfo);
			writer.AddPrintItem(DEVICE, Device);
			// The base class adds its own print items last, as in WriteXml.
			base.WritePrintXml(writer);
		}

		#endregion

		#region IDataFramework members

		#region Static Methods

		/// <summary>
		///  Gets an object template.
		/// </summary>
		/// <returns>
		///  The object template.
		/// </returns>
		public static Incident GetTemplate()
		{
			// Gives the same result as new Incident(): no optional children, but the collections,
			// one GroupedParameter and one AtOrNear are still created.
			return new Incident(TemplateParts.None);
		}

		/// <summary>
		///  Gets an object template.
		/// </summary>
		/// <returns>
		///  The object template.
		/// </returns>
		public static Incident GetTemplate(TemplateParts templateParts)
		{
			// Passes the flags straight to the constructor.
			return new Incident(templateParts);
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Builds a new read-only list on every read, with Category1 to Category5 in order. Each
		/// entry comes from its own cache lookup and is null when its id is null, so the list
		/// always has five entries. For example, with only Category2ParameterId set, index 1 holds
		/// that parameter and the other four entries are null.
		/// </summary>
		public IReadOnlyList<IParameter> Categories
		{
			get
			{
				return new[]
				{
					this.Category1,
					this.Category2,
					this.Category3,
					this.Category4,
					this.Category5,
				}.AsReadOnlyList();
			}
		}

		#region Primary Key

		/// <summary>
		/// Assigning the current value is ignored; only a real change is stored and announced under
		/// INCIDENT_ID.
		/// </summary>
		[PrimaryKeyColumn]
		public int IncidentId
		{
			get { return _IncidentId; }
			set
			{
				if (_IncidentId != value)
				{
					_IncidentId = value;
					OnPropertyChanged<Incident>(INCIDENT_ID);
				}
			}
		}

		#endregion

		#region Objects (Delta) | One To One Children

		/// <summary>
		/// The attribute says the child's INCIDENT_ID column points back at this incident's key.
		/// The setter compares with object.Equals, so a value equal to the current one is ignored.
		/// Otherwise the new value is stored, passed to Adopt and announced.
		/// </summary>
		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(Defendant), ForeignKeyName = INCIDENT_ID)]
		public Defendant Defendant
		{
			get { return _Defendant; }
			set
			{
				if (!object.Equals(_Defendant, value))
				{
					_Defendant = value;
					this.Adopt(value);
					OnPropertyChanged<Incident>(DEFENDANT);
				}
			}
		}

		/// <summary>
		/// This setter follows the same Equals, Adopt and notify sequence as Defendant.
		/// </summary>
		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(PedestrianStop), ForeignKeyName = INCIDENT_ID)]
		public PedestrianStop PedestrianStop
		{
			get { return _PedestrianStop; }
			set
			{
				if (!object.Equals(_PedestrianStop, value))
				{
					_PedestrianStop = value;
					this.Adopt(value);
					OnPropertyChanged<Incident>(PEDESTRIAN_STOP);
				}
			}
		}

		/// <summary>
		/// Vehicle is declared here as a single related child with the same setter sequence as
		/// Defendant, even though its constant sits among the collection names.
		/// </summary>
		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(Vehicle), ForeignKeyName = INCIDENT_ID)]
		public Vehicle Vehicle
		{
			get { return _Vehicle; }
			set
			{
				if (!object.Equals(_Vehicle, value))
				{
					_Vehicle = value;
					this.Adopt(value);
					OnPropertyChanged<Incident>(VEHICLE);
				}
			}
		}

		#endregion

		#region Objects (Delta) | One To Many Children

		/// <summary>
		/// The attribute links GroupedParameter rows through OWNER_ID instead of INCIDENT_ID. The
		/// list is assigned once in the constructor, so callers change its contents, never the
		/// reference.
		/// </summary>
		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(GroupedParameter), ForeignKeyName = OWNER_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<GroupedParameter> ParameterGroup { get; private set; }

		/// <summary>
		/// All the collections below are declared one-to-many, with the child's INCIDENT_ID column
		/// holding this incident's key.
		/// </summary>
		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(Photo), ForeignKeyName = INCIDENT_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<Photo> Photos { get; private set; }

		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(Restitution), ForeignKeyName = INCIDENT_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<Restitution> Restitutions { get; private set; }

		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(Sketch), ForeignKeyName = INCIDENT_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<Sketch> Sketches { get; private set; }

		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(Ticket), ForeignKeyName = INCIDENT_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<Ticket> Tickets { get; private set; }

		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(VoiceNote), ForeignKeyName = INCIDENT_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<VoiceNote> VoiceNotes { get; private set; }

		[RelatedColumn(PrimaryKeyDeclaringType = typeof(Incident), PrimaryKeyName = INCIDENT_ID, ForeignKeyDeclaringType = typeof(Witness), ForeignKeyName = INCIDENT_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<Witness> Witnesses { get; private set; }

		#endregion

		#region Foreign Keys

		//FK - OfficerId (IOfficer)
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Officer), PrimaryKeyName = OFFICER_ID, ForeignKeyName = OFFICER_ID, ObjectName = OFFICER)]
		[LocalIndex]
		public int OfficerId
		{
			get { return _OfficerId; }
			// A real change raises both OFFICER_ID and OFFICER, so anything bound to the resolved
			// Officer refreshes too. An equal value raises nothing.
			set
			{
				if (_OfficerId != value)
				{
					_OfficerId = value;
					OnPropertyChanged<Incident>(OFFICER_ID);
					OnPropertyChanged<Incident>(OFFICER);
				}
			}
		}

		/// <summary>
		/// Resolves the id through OfficerCache on every read, and nothing is stored here. The
		/// setter refuses null because OfficerId cannot be null. Otherwise it copies the officer's
		/// id through the OfficerId setter, so the equality check and both notifications apply.
		/// </summary>
		public IOfficer Officer
		{
			get { return OfficerCache.Default.Lookup(_OfficerId); }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				OfficerId = value.OfficerId;
			}
		}

		//FK - RacialProfileId (RacialProfile)
		[RelatedColumn(PrimaryKeyDeclaringType = typeof(RacialProfile), PrimaryKeyName = RACIAL_PROFILE_ID, ForeignKeyDeclaringType = typeof(Incident), ForeignKeyName = RACIAL_PROFILE_ID)]
		public RacialProfile RacialProfile
		{
			get { return _RacialProfile; }
			// Unlike the single children above, a new RacialProfile is not adopted; only the field
			// and the notification change.
			set
			{
				if (!object.Equals(_RacialProfile, value))
				{
					_RacialProfile = value;
					OnPropertyChanged<Incident>(RACIAL_PROFILE);
				}
			}
		}

		//FK - GroupId (IGroup)
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Group), PrimaryKeyName = GROUP_ID, ForeignKeyName = GROUP_ID, ObjectName = GROUP)]
		public int? GroupId
		{
			get { return _GroupId; }
			set
			{
				// Lifted int? comparison counts null-to-value and value-to-null as changes, so
				// clearing the group raises both GROUP_ID and GROUP.
				if (_GroupId != value)
				{
					_GroupId = value;
					OnPropertyChanged<Incident>(GROUP_ID);
					OnPropertyChanged<Incident>(GROUP);
				}
			}
		}

		/// <summary>
		/// Returns null when GroupId is null without consulting GroupCache. Otherwise it looks the
		/// group up on every read.
		/// </summary>
		public IGroup Group
		{
			// ReSharper disable once PossibleInvalidOperationException
			get { return _GroupId.HasValue ? GroupCache.Default.Lookup(_GroupId.Value) : null; }
			// Assigning null clears GroupId; any other group stores its GroupId through the id
			// setter.
			set { GroupId = value == null ? null : (int?)value.GroupId; }
		}

		//FK - AtOrNearId (AtOrNear)
		[RelatedColumn(PrimaryKeyDeclaringType = typeof(AtOrNear), PrimaryKeyName = AT_OR_NEAR_ID, ForeignKeyDeclaringType = typeof(Incident), ForeignKeyName = AT_OR_NEAR_ID)]
		public AtOrNear AtOrNear
		{
			get { return _AtOrNear; }
			set
			{
				// Uses the same Equals check as RacialProfile, and AtOrNear is likewise not
				// adopted.
				if (!object.Equals(_AtOrNear, value))
				{
					_AtOrNear = value;
					OnPropertyChanged<Incident>(AT_OR_NEAR);
				}
			}
		}

		#endregion

		#region Columns

		/// <summary>
		/// This column is the alternate key that AltPrimaryKeyName names. String != compares
		/// contents, so assigning an equal string raises nothing.
		/// </summary>
		[AltPrimaryKeyColumn]
		[StringLength(32)]
		public string IncidentKey
		{
			get { return _IncidentKey; }
			set
			{
				if (_IncidentKey != value)
				{
					_IncidentKey = value;
					OnPropertyChanged<Incident>(INCIDENT_KEY);
				}
			}
		}

		/// <summary>
		/// The 50-character limit is declared through StringLength; the setter itself stores any
		/// length.
		/// </summary>
		[Column]
		[StringLength(50)]
		public string IncidentNumber
		{
			get { return _IncidentNumber; }
			set
			{
				if (_IncidentNumber != value)
				{
					_IncidentNumber = value;
					OnPropertyChanged<Incident>(INCIDENT_NUMBER);
				}
			}
		}

		[Column]
		[StringLength(50)]
		public string AltIncidentNumber
		{
			get { return _AltIncidentNumber; }
			set
			{
				if (_AltIncidentNumber != value)
				{
					_AltIncidentNumber = value;
					OnPropertyChanged<Incident>(ALT_INCIDENT_NUMBER);
				}
			}
		}

		/// <summary>
		/// Nullable DateTime comparison treats null and a value as different, so setting or
		/// clearing a date raises a notification. Two values with the same ticks are equal whatever
		/// their Kind.
		/// </summary>
		[Column]
		public DateTime? CreateDate
		{
			get { return _CreateDate; }
			set
			{
				if (_CreateDate != value)
				{
					_CreateDate = value;
					OnPropertyChanged<Incident>(CREATE_DATE);
				}
			}
		}

		[Column]
		public DateTime? IncidentDate
		{
			get { return _IncidentDate; }
			set
			{
				if (_IncidentDate != value)
				{
					_IncidentDate = value;
					OnPropertyChanged<Incident>(INCIDENT_DATE);
				}
			}
		}

		[Column]
		public DateTime? SyncDate
		{
			get { return _SyncDate; }
			set
			{
				if (_SyncDate != value)
				{
					_SyncDate = value;
					OnPropertyChanged<Incident>(SYNC_DATE);
				}
			}
		}

		/// <summary>
		/// Every ..._PARAMETER_ID column points at Parameter.ParameterId. As with OfficerId, the id
		/// setter raises both the id name and the object name.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY1_PARAMETER_ID, ObjectName = CATEGORY1)]
		public int? Category1ParameterId
		{
			get { return _Category1ParameterId; }
			set
			{
				if (_Category1ParameterId != value)
				{
					_Category1ParameterId = value;
					OnPropertyChanged<Incident>(CATEGORY1_PARAMETER_ID);
					OnPropertyChanged<Incident>(CATEGORY1);
				}
			}
		}

		/// <summary>
		/// The ParameterCategory string names the parameter category this value belongs to. The
		/// getter looks the id up in ParameterCache on each read and returns null for a null id,
		/// and the setter stores the parameter's ParameterId or null.
		/// </summary>
		[ParameterCategory("IncidentCategories1")]
		public IParameter Category1
		{
			get { return _Category1ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category1ParameterId.Value) : null; }
			set { Category1ParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		/// <summary>
		/// Category2 to Category5 repeat the Category1 pattern, each with its own category name.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY2_PARAMETER_ID, ObjectName = CATEGORY2)]
		public int? Category2ParameterId
		{
			get { return _Category2ParameterId; }
			set
			{
				if (_Category2ParameterId != value)
				{
					_Category2ParameterId = value;
					OnPropertyChanged<Incident>(CATEGORY2_PARAMETER_ID);
					OnPropertyChanged<Incident>(CATEGORY2);
				}
			}
		}

		[ParameterCategory("IncidentCategories2")]
		public IParameter Category2
		{
			get { return _Category2ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category2ParameterId.Value) : null; }
			set { Category2ParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY3_PARAMETER_ID, ObjectName = CATEGORY3)]
		public int? Category3ParameterId
		{
			get { return _Category3ParameterId; }
			set
			{
				if (_Category3ParameterId != value)
				{
					_Category3ParameterId = value;
					OnPropertyChanged<Incident>(CATEGORY3_PARAMETER_ID);
					OnPropertyChanged<Incident>(CATEGORY3);
				}
			}
		}

		[ParameterCategory("IncidentCategories3")]
		public IParameter Category3
		{
			get { return _Category3ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category3ParameterId.Value) : null; }
			set { Category3ParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY4_PARAMETER_ID, ObjectName = CATEGORY4)]
		public int? Category4ParameterId
		{
			get { return _Category4ParameterId; }
			set
			{
				if (_Category4ParameterId != value)
				{
					_Category4ParameterId = value;
					OnPropertyChanged<Incident>(CATEGORY4_PARAMETER_ID);
					OnPropertyChanged<Incident>(CATEGORY4);
				}
			}
		}

		[ParameterCategory("IncidentCategories4")]
		public IParameter Category4
		{
			get { return _Category4ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category4ParameterId.Value) : null; }
			set { Category4ParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY5_PARAMETER_ID, ObjectName = CATEGORY5)]
		public int? Category5ParameterId
		{
			get { return _Category5ParameterId; }
			set
			{
				if (_Category5ParameterId != value)
				{
					_Category5ParameterId = value;
					OnPropertyChanged<Incident>(CATEGORY5_PARAMETER_ID);
					OnPropertyChanged<Incident>(CATEGORY5);
				}
			}
		}

		[ParameterCategory("IncidentCategories5")]
		public IParameter Category5
		{
			get { return _Category5ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category5ParameterId.Value) : null; }
			set { Category5ParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = UNLAWFUL_ACTIVITY_PARAMETER_ID, ObjectName = UNLAWFUL_ACTIVITY)]
		public int? UnlawfulActivityParameterId
		{
			get { return _UnlawfulActivityParameterId; }
			set
			{
				if (_UnlawfulActivityParameterId != value)
				{
					_UnlawfulActivityParameterId = value;
					OnPropertyChanged<Incident>(UNLAWFUL_ACTIVITY_PARAMETER_ID);
					OnPropertyChanged<Incident>(UNLAWFUL_ACTIVITY);
				}
			}
		}

		/// <summary>
		/// UnlawfulActivity follows the same lookup pattern as Category1, under the
		/// UnlawfulActivities category.
		/// </summary>
		[ParameterCategory("UnlawfulActivities")]
		public IParameter UnlawfulActivity
		{
			get { return _UnlawfulActivityParameterId.HasValue ? ParameterCache.Default.Lookup(_UnlawfulActivityParameterId.Value) : null; }
			set { UnlawfulActivityParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = COUNTY_PARAMETER_ID, ObjectName = COUNTY)]
		public int? CountyParameterId
		{
			get { return _CountyParameterId; }
			set
			{
				if (_CountyParameterId != value)
				{
					_CountyParameterId = value;
					OnPropertyChanged<Incident>(COUNTY_PARAMETER_ID);
					OnPropertyChanged<Incident>(COUNTY);
				}
			}
		}

		/// <summary>
		/// County resolves through ParameterCache under the Counties category; assigning null
		/// clears CountyParameterId.
		/// </summary>
		[ParameterCategory("Counties")]
		public IParameter County
		{
			get { return _CountyParameterId.HasValue ? ParameterCache.Default.Lookup(_CountyParameterId.Value) : null; }
			set { CountyParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = TICKET_ZONE_PARAMETER_ID, ObjectName = TICKET_ZONE)]
		public int? TicketZoneParameterId
		{
			get { return _TicketZoneParameterId; }
			set
			{
				if (_TicketZoneParameterId != value)
				{
					_TicketZoneParameterId = value;
					OnPropertyChanged<Incident>(TICKET_ZONE_PARAMETER_ID);
					OnPropertyChanged<Incident>(TICKET_ZONE);
				}
			}
		}

		[ParameterCategory("TicketZones")]
		public IParameter TicketZone
		{
			get { return _TicketZoneParameterId.HasValue ? ParameterCache.Default.Lookup(_TicketZoneParameterId.Value) : null; }
			set { TicketZoneParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = HIGHWAY_TYPE_PARAMETER_ID, ObjectName = HIGHWAY_TYPE)]
		public int? HighwayTypeParameterId
		{
			get { return _HighwayTypeParameterId; }
			set
			{
				if (_HighwayTypeParameterId != value)
				{
					_HighwayTypeParameterId = value;
					OnPropertyChanged<Incident>(HIGHWAY_TYPE_PARAMETER_ID);
					OnPropertyChanged<Incident>(HIGHWAY_TYPE);
				}
			}
		}

		[ParameterCategory("HighwayTypes")]
		public IParameter HighwayType
		{
			get { return _HighwayTypeParameterId.HasValue ? ParameterCache.Default.Lookup(_HighwayTypeParameterId.Value) : null; }
			set { HighwayTypeParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = RESOLUTION_PARAMETER_ID, ObjectName = RESOLUTION)]
		public int? ResolutionParameterId
		{
			get { return _ResolutionParameterId; }
			set
			{
				if (_ResolutionParameterId != value)
				{
					_ResolutionParameterId = value;
					OnPropertyChanged<Incident>(RESOLUTION_PARAMETER_ID);
					OnPropertyChanged<Incident>(RESOLUTION);
				}
			}
		}

		/// <summary>
		/// Resolution is a parameter lookup, while ResolutionInfo below is a separate free-text
		/// column limited to 100 characters.
		/// </summary>
		[ParameterCategory("TicketResolutions")]
		public IParameter Resolution
		{
			get { return _ResolutionParameterId.HasValue ? ParameterCache.Default.Lookup(_ResolutionParameterId.Value) : null; }
			set { ResolutionParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[StringLength(100)]
		[Column]
		public string ResolutionInfo
		{
			get { return _ResolutionInfo; }
			set
			{
				if (_ResolutionInfo != value)
				{
					_ResolutionInfo = value;
					OnPropertyChanged<Incident>(RESOLUTION_INFO);
				}
			}
		}

		/// <summary>
		/// ArrestDate is a plain nullable date column with no link to Resolution in this class.
		/// </summary>
		[Column]
		public DateTime? ArrestDate
		{
			get { return _ArrestDate; }
			set
			{
				if (_ArrestDate != value)
				{
					_ArrestDate = value;
					OnPropertyChanged<Incident>(ARREST_DATE);
				}
			}
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = WEATHER_CONDITION_PARAMETER_ID, ObjectName = WEATHER_CONDITION)]
		public int? WeatherConditionParameterId
		{
			get { return _WeatherConditionParameterId; }
			set
			{
				if (_WeatherConditionParameterId != value)
				{
					_WeatherConditionParameterId = value;
					OnPropertyChanged<Incident>(WEATHER_CONDITION_PARAMETER_ID);
					OnPropertyChanged<Incident>(WEATHER_CONDITION);
				}
			}
		}

		/// <summary>
		/// The four condition properties share the same id-plus-lookup pattern, each with its own
		/// category.
		/// </summary>
		[ParameterCategory("WeatherConditions")]
		public IParameter WeatherCondition
		{
			get { return _WeatherConditionParameterId.HasValue ? ParameterCache.Default.Lookup(_WeatherConditionParameterId.Value) : null; }
			set { WeatherConditionParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = ROAD_CONDITION_PARAMETER_ID, ObjectName = ROAD_CONDITION)]
		public int? RoadConditionParameterId
		{
			get { return _RoadConditionParameterId; }
			set
			{
				if (_RoadConditionParameterId != value)
				{
					_RoadConditionParameterId = value;
					OnPropertyChanged<Incident>(ROAD_CONDITION_PARAMETER_ID);
					OnPropertyChanged<Incident>(ROAD_CONDITION);
				}
			}
		}

		[ParameterCategory("RoadConditions")]
		public IParameter RoadCondition
		{
			get { return _RoadConditionParameterId.HasValue ? ParameterCache.Default.Lookup(_RoadConditionParameterId.Value) : null; }
			set { RoadConditionParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = TRAFFIC_CONDITION_PARAMETER_ID, ObjectName = TRAFFIC_CONDITION)]
		public int? TrafficConditionParameterId
		{
			get { return _TrafficConditionParameterId; }
			set
			{
				if (_TrafficConditionParameterId != value)
				{
					_TrafficConditionParameterId = value;
					OnPropertyChanged<Incident>(TRAFFIC_CONDITION_PARAMETER_ID);
					OnPropertyChanged<Incident>(TRAFFIC_CONDITION);
				}
			}
		}

		[ParameterCategory("TrafficConditions")]
		public IParameter TrafficCondition
		{
			get { return _TrafficConditionParameterId.HasValue ? ParameterCache.Default.Lookup(_TrafficConditionParameterId.Value) : null; }
			set { TrafficConditionParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = DAYLIGHT_CONDITION_PARAMETER_ID, ObjectName = DAYLIGHT_CONDITION)]
		public int? DaylightConditionParameterId
		{
			get { return _DaylightConditionParameterId; }
			set
			{
				if (_DaylightConditionParameterId != value)
				{
					_DaylightConditionParameterId = value;
					OnPropertyChanged<Incident>(DAYLIGHT_CONDITION_PARAMETER_ID);
					OnPropertyChanged<Incident>(DAYLIGHT_CONDITION);
				}
			}
		}

		[ParameterCategory("DaylightConditions")]
		public IParameter DaylightCondition
		{
			get { return _DaylightConditionParameterId.HasValue ? ParameterCache.Default.Lookup(_DaylightConditionParameterId.Value) : null; }
			set { DaylightConditionParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		/// <summary>
		/// The setter stores any int or null and compares with lifted int? equality.
		/// </summary>
		[Column]
		public int? MalePassengers
		{
			get { return _MalePassengers; }
			set
			{
				if (_MalePassengers != value)
				{
					_MalePassengers = value;
					OnPropertyChanged<Incident>(MALE_PASSENGERS);
				}
			}
		}

		[Column]
		public int? FemalePassengers
		{
			get { return _FemalePassengers; }
			set
			{
				if (_FemalePassengers != value)
				{
					_FemalePassengers = value;
					OnPropertyChanged<Incident>(FEMALE_PASSENGERS);
				}
			}
		}

		[Column]
		public bool? IsSeatbelt
		{
			get { return _IsSeatbelt; }
			set
			{
				if (_IsSeatbelt != value)
				{
					_IsSeatbelt = value;
					OnPropertyChanged<Incident>(IS_SEATBELT);
				}
			}
		}

		[Column]
		public bool? IsLicenseWithdrawn
		{
			get { return _IsLicenseWithdrawn; }
			set
			{
				if (_IsLicenseWithdrawn != value)
				{
					_IsLicenseWithdrawn = value;
					OnPropertyChanged<Incident>(IS_LICENSE_WITHDRAWN);
				}
			}
		}

		[Column]
		public bool? IsTowed
		{
			get { return _IsTowed; }
			set
			{
				if (_IsTowed != value)
				{
					_IsTowed = value;
					OnPropertyChanged<Incident>(IS_TOWED);
				}
			}
		}

		[Column]
		public bool? WillReadStatement
		{
			get { return _WillReadStatement; }
			set
			{
				if (_WillReadStatement != value)
				{
					_WillReadStatement = value;
					OnPropertyChanged<Incident>(WILL_READ_STATEMENT);
				}
			}
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = STATEMENT_RESPONSE_PARAMETER_ID, ObjectName = STATEMENT_RESPONSE)]
		public int? StatementResponseParameterId
		{
			get { return _StatementResponseParameterId; }
			set
			{
				if (_StatementResponseParameterId != value)
				{
					_StatementResponseParameterId = value;
					OnPropertyChanged<Incident>(STATEMENT_RESPONSE_PARAMETER_ID);
					OnPropertyChanged<Incident>(STATEMENT_RESPONSE);
				}
			}
		}

		/// <summary>
		/// StatementResponse follows the same id-plus-lookup pattern as the conditions, under the
		/// StatementResponses category.
		/// </summary>
		[ParameterCategory("StatementResponses")]
		public IParameter StatementResponse
		{
			get { return _StatementResponseParameterId.HasValue ? ParameterCache.Default.Lookup(_StatementResponseParameterId.Value) : null; }
			set { StatementResponseParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = TOWING_COMPANY_PARAMETER_ID, ObjectName = TOWING_COMPANY)]
		public int? TowingCompanyParameterId
		{
			get { return _TowingCompanyParameterId; }
			set
			{
				if (_TowingCompanyParameterId != value)
				{
					_TowingCompanyParameterId = value;
					OnPropertyChanged<Incident>(TOWING_COMPANY_PARAMETER_ID);
					OnPropertyChanged<Incident>(TOWING_COMPANY);
				}
			}
		}

		/// <summary>
		/// TowingCompany is stored as a parameter id under TowingCompanies, not as a separate
		/// entity.
		/// </summary>
		[ParameterCategory("TowingCompanies")]
		public IParameter TowingCompany
		{
			get { return _TowingCompanyParameterId.HasValue ? ParameterCache.Default.Lookup(_TowingCompanyParameterId.Value) : null; }
			set { TowingCompanyParameterId = value == null ? null : (int?)value.ParameterId; }
		}

		[Column]
		public bool? IsDriverRegisteredOwner
		{
			get { return _IsDriverRegisteredOwner; }
			set
			{
				if (_IsDriverRegisteredOwner != value)
				{
					_IsDriverRegisteredOwner = value;
					OnPropertyChanged<Incident>(IS_DRIVER_REGISTERED_OWNER);
				}
			}
		}

		[Column]
		public bool? HasDamage
		{
			get { return _HasDamage; }
			set
			{
				if (_HasDamage != value)
				{
					_HasDamage = value;
					OnPropertyChanged<Incident>(HAS_DAMAGE);
				}
			}
		}

		[Column]
		public bool? HasFatality
		{
			get { return _HasFatality; }
			set
			{
				if (_HasFatality != value)
				{
					_HasFatality = value;
					OnPropertyChanged<Incident>(HAS_FATALITY);
				}
			}
		}

		[Column]
		public bool? HasInjuries
		{
			get { return _HasInjuries; }
			set
			{
				if (_HasInjuries != value)
				{
					_HasInjuries = value;
					OnPropertyChanged<Incident>(HAS_INJURIES);
				}
			}
		}

		[Column]
		public bool? IsEndangerOther
		{
			get { return _IsEndangerOther; }
			set
			{
				if (_IsEndangerOther != value)
				{
					_IsEndangerOther = value;
					OnPropertyChanged<Incident>(IS_ENDANGER_OTHER);
				}
			}
		}

		[Column]
		public bool? IsDwiBac
		{
			get { return _IsDwiBac; }
			set
			{
				if (_IsDwiBac != value)
				{
					_IsDwiBac = value;
					OnPropertyChanged<Incident>(IS_DWI_BAC);
				}
			}
		}

		/// <summary>
		/// Double? comparison is exact, so any difference in the value, however small, raises a
		/// notification. Only Latitude and Longitude round first.
		/// </summary>
		[Column]
		public double? Bac
		{
			get { return _Bac; }
			set
			{
				if (_Bac != value)
				{
					_Bac = value;
					OnPropertyChanged<Incident>(BAC);
				}
			}
		}

		[Column]
		public bool? IsRaceKnownPrior
		{
			get { return _IsRaceKnownPrior; }
			set
			{
				if (_IsRaceKnownPrior != value)
				{
					_IsRaceKnownPrior = value;
					OnPropertyChanged<Incident>(IS_RACE_KNOWN_PRIOR);
				}
			}
		}

		[Column]
		public bool? IsVictimInvolved
		{
			get { return _IsVictimInvolved; }
			set
			{
				if (_IsVictimInvolved != value)
				{
					_IsVictimInvolved = value;
					OnPropertyChanged<Incident>(IS_VICTIM_INVOLVED);
				}
			}
		}

		[Column]
		public bool? IsVictimNotified
		{
			get { return _IsVictimNotified; }
			set
			{
				if (_IsVictimNotified != value)
				{
					_IsVictimNotified = value;
					OnPropertyChanged<Incident>(IS_VICTIM_NOTIFIED);
				}
			}
		}

		[Column]
		public bool? HasProofOfInsurance
		{
			get { return _HasProofOfInsurance; }
			set
			{
				if (_HasProofOfInsurance != value)
				{
					_HasProofOfInsurance = value;
					OnPropertyChanged<Incident>(HAS_PROOF_OF_INSURANCE);
				}
			}
		}

		/// <summary>
		/// Decimal keeps its scale, but 1.0 and 1.00 compare equal, so changing only the scale
		/// raises nothing.
		/// </summary>
		[Column]
		public decimal? AdminFee
		{
			get { return _AdminFee; }
			set
			{
				if (_AdminFee != value)
				{
					_AdminFee = value;
					OnPropertyChanged<Incident>(ADMIN_FEE);
				}
			}
		}

		/// <summary>
		/// Rounds the incoming value before comparing, so only a difference within the first 12
		/// decimal places counts as a change.
		/// </summary>
		[Column]
		public double? Latitude
		{
			get { return _Latitude; }
			set
			{
				// For example, 40.1234567890123 is stored as 40.123456789012, and a later
				// 40.1234567890124 rounds to the same value and is ignored. Math.Round with no
				// mode rounds exact midpoints to even.
				value = value.HasValue ? Math.Round(value.Value, 12) : (double?)null;
				if (_Latitude != value)
				{
					_Latitude = value;
					OnPropertyChanged<Incident>(LATITUDE);
				}
			}
		}

		[Column]
		public double? Longitude
		{
			get { return _Longitude; }
			set
			{
				// Longitude is rounded to 12 places the same way, and null stays null.
				value = value.HasValue ? Math.Round(value.Value, 12) : (double?)null;
				if (_Longitude != value)
				{
					_Longitude = value;
					OnPropertyChanged<Incident>(LONGITUDE);
				}
			}
		}

		/// <summary>
		/// The 2000-character limit is declared by the attribute; the setter stores any length.
		/// </summary>
		[StringLength(2000)]
		[Column]
		public string Comments
		{
			get { return _Comments; }
			set
			{
				if (_Comments != value)
				{
					_Comments = value;
					OnPropertyChanged<Incident>(COMMENTS);
				}
			}
		}

		[StringLength(2000)]
		[Column]
		public string OtherComments
		{
			get { return _OtherComments; }
			set
			{
				if (_OtherComments != value)
				{
					_OtherComments = value;
					OnPropertyChanged<Incident>(OTHER_COMMENTS);
				}
			}
		}

		/// <summary>
		/// The three assisting-officer columns are free text with no link to OfficerCache.
		/// </summary>
		[StringLength(255)]
		[Column]
		public string AssistingOfficerFirstName
		{
			get { return _AssistingOfficerFirstName; }
			set
			{
				if (_AssistingOfficerFirstName != value)
				{
					_AssistingOfficerFirstName = value;
					OnPropertyChanged<Incident>(ASSISTING_OFFICER_FIRST_NAME);
				}
			}
		}

		[StringLength(255)]
		[Column]
		public string AssistingOfficerLastName
		{
			get { return _AssistingOfficerLastName; }
			set
			{
				if (_AssistingOfficerLastName != value)
				{
					_AssistingOfficerLastName = value;
					OnPropertyChanged<Incident>(ASSISTING_OFFICER_LAST_NAME);
				}
			}
		}

		[StringLength(255)]
		[Column]
		public string AssistingOfficerInfo
		{
			get { return _AssistingOfficerInfo; }
			set
			{
				if (_AssistingOfficerInfo != value)
				{
					_AssistingOfficerInfo = value;
					OnPropertyChanged<Incident>(ASSISTING_OFFICER_INFO);
				}
			}
		}

		/// <summary>
		/// Points at Device. WriteXml writes this id, while WritePrintXml writes the resolved
		/// Device instead.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Device), PrimaryKeyName = DEVICE_ID, ForeignKeyName = DEVICE_ID, ObjectName = DEVICE)]
		public int? DeviceId
		{
			get { return _DeviceId; }
			set
			{
				if (_DeviceId != value)
				{
					_DeviceId = value;
					OnPropertyChanged<Incident>(DEVICE_ID);
					OnPropertyChanged<Incident>(DEVICE);
				}
			}
		}

		/// <summary>
		/// Returns null for a null id; otherwise it looks the device up in DeviceCache on every
		/// read.
		/// </summary>
		public IDevice Device
		{
			get { return _DeviceId.HasValue ? DeviceCache.Default.Lookup(_DeviceId.Value) : null; }
			set { DeviceId = value == null ? null : (int?)value.DeviceId; }
		}

		#endregion

		#region Collections

		#region Parameters

		/// <summary>
		/// Created on first read with this incident passed in, then reused; until the first read,
		/// no dictionary exists.
		/// </summary>
		public IReadOnlyDictionary<string, IReadOnlyDictionary<string, Supporting.ISelectableValue<IParameter>>> Parameters
		{
			get
			{
				if (_Parameters == null)
				{
					_Parameters = new Supporting.ConditionsDictionary(this);
				}
				return _Parameters;
			}
		}

		#endregion

		#region Witnesses

		/// <summary>
		/// Built once from the Witnesses list with the WitnessTypes category and then reused.
		/// Because Witnesses is never reassigned, it keeps referring to the same list that
		/// SetValueFromXml clears and refills.
		/// </summary>
		public IDataFrameworkPropertyDictionary<Witness> WitnessesDictionary
		{
			get
			{
				if (_WitnessesDictionary == null)
				{
					_WitnessesDictionary = DataFrameworkPropertyDictionary<Witness>.Create(this.Witnesses, "WitnessTypes");
				}
				return _WitnessesDictionary;
			}
		}

		#endregion

		#endregion

		#region AltPrimaryKeyName
		/// <summary>
		/// Returns the constant column name, so the alternate key is always IncidentKey.
		/// </summary>
		public string AltPrimaryKeyName { get { return INCIDENT_KEY; } }
		#endregion

		#region AltPrimaryKeyValue
		/// <summary>
		/// Reports an empty key as null, the same as a missing one. The setter stores
		/// value.ToString() for any non-null object and clears the key for null, in both cases
		/// through IncidentKey so the change is announced.
		/// </summary>
		public object AltPrimaryKeyValue
		{
			get
			{
				return string.IsNullOrEmpty(_IncidentKey) ? null : (object)_IncidentKey;
			}
			set
			{
				IncidentKey = value == null ? null : value.ToString();
			}
		}
		#endregion

		#region Local Settings

		/// <summary>
		/// This column is client-only and locally indexed. It is kept out of WriteXml and
		/// WritePrintXml and travels only through the special XML methods below.
		/// </summary>
		[LocalIndex]
		[ClientOnlyColumn]
		public int? ModuleState
		{
			get { return _ModuleState; }
			set
			{
				if (_ModuleState != value)
				{
					_ModuleState = value;
					OnPropertyChanged<Incident>(MODULE_STATE);
				}
			}
		}

		#endregion

		#endregion

		#region Methods

		/// <summary>
		/// Goes through the OfficerId property, so the same equality check and both notifications
		/// apply.
		/// </summary>
		public void SetOfficerId(int officerId)
		{
			this.OfficerId = officerId;
		}

		#region XmlConvertible

		/// <summary>
		/// Handles only ModuleState and hands any other element to the base class. Like
		/// SetValueFromXml, it writes the field directly without a notification. A null reader
		/// throws before any dispatch.
		/// </summary>
		protected override void SetSpecialValueFromXml(XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException(@"reader");
			switch (reader.Name)
			{
				case MODULE_STATE:
					_ModuleState = reader.ReadElementContentAsInt32();
					break;
				default:
					base.SetSpecialValueFromXml(reader);
					break;
			}
		}

		/// <summary>
		/// Writes ModuleState before the base class's special items. A null writer throws
		/// ArgumentNullException first.
		/// </summary>
		protected override void WriteSpecialXml(XmlWriter writer)
		{
			if (writer == null) throw new ArgumentNullException(@"writer");
			writer.AddItem(MODULE_STATE, _ModuleState);
			base.WriteSpecialXml(writer);
		}

		#endregion

		#endregion

		#region Miscellaneous

		/// <summary>
		/// Reads the configuration flag once and caches it for every Incident.
		/// </summary>
		public static bool IsSingleCitationNumberPerIncident
		{
			get
			{
				if (!_IsSingleCitationNumberPerIncident.HasValue)
				{
					try
					{
						// The whole configuration path is dereferenced inside the try, so a
						// failure at any level ends up in the catch.
						_IsSingleCitationNumberPerIncident = Configuration.Current.Customer.Ticket.BusinessRules.CitationNumbers.SingleCitationNumberPerIncident;
					}
					catch (Exception e)
					{
						// The exception is wrapped and reported as Fatal. The cache stays null, so
						// the next read tries again.
						ExceptionHandler.Handle(new InvalidOperationException("Configuration Not Loaded (Incident.extra.cs)", e), ErrorImportance.Fatal);
					}
				}
				// While the cache is empty, for example after a handled failure, GetValueOrDefault
				// returns false.
				return _IsSingleCitationNumberPerIncident.GetValueOrDefault();
			}
		}

		/// <summary>
		/// This value is not cached. Every read goes to the configuration, and any exception from
		/// that read reaches the caller.
		/// </summary>
		public static int MaxTickets
		{
			get
			{
				return Configuration.Current.Customer.Ticket.BusinessRules.Incident.MaxTicketsPerIncident;
			}
		}

		/// <summary>
		/// Cached after the first successful read. There is no try/catch here, so a failing read
		/// propagates and leaves the cache empty for the next attempt.
		/// </summary>
		public static int SyncThresholdKB
		{
			get
			{
				if (!_SyncThresholdKB.HasValue)
				{
					_SyncThresholdKB = Configuration.Current.Laptop.Ticket.Syncing.SyncSizeInKB;
				}
				return _SyncThresholdKB.GetValueOrDefault();
			}
		}

		#endregion

		#region Xsql

		/// <summary>
		/// Each property returns Table&lt;Incident&gt;.Field for one column name, so queries use
		/// the same names as the constants above. RacialProfileId and AtOrNearId name columns this
		/// class holds only as objects, and ModuleState has no entry.
		/// </summary>
		public class Where
		{
			public static Field IncidentId { get { return Table<Incident>.Field(INCIDENT_ID); } }
			public static Field OfficerId { get { return Table<Incident>.Field(OFFICER_ID); } }
			public static Field RacialProfileId { get { return Table<Incident>.Field(RACIAL_PROFILE_ID); } }
			public static Field GroupId { get { return Table<Incident>.Field(GROUP_ID); } }
			public static Field AtOrNearId { get { return Table<Incident>.Field(AT_OR_NEAR_ID); } }
			public static Field IncidentKey { get { return Table<Incident>.Field(INCIDENT_KEY); } }
			public static Field IncidentNumber { get { return Table<Incident>.Field(INCIDENT_NUMBER); } }
			public static Field AltIncidentNumber { get { return Table<Incident>.Field(ALT_INCIDENT_NUMBER); } }
			public static Field CreateDate { get { return Table<Incident>.Field(CREATE_DATE); } }
			public static Field IncidentDate { get { return Table<Incident>.Field(INCIDENT_DATE); } }
			public static Field SyncDate { get { return Table<Incident>.Field(SYNC_DATE); } }
			public static Field Category1ParameterId { get { return Table<Incident>.Field(CATEGORY1_PARAMETER_ID); } }
			public static Field Category2ParameterId { get { return Table<Incident>.Field(CATEGORY2_PARAMETER_ID); } }
			public static Field Category3ParameterId { get { return Table<Incident>.Field(CATEGORY3_PARAMETER_ID); } }
			public static Field Category4ParameterId { get { return Table<Incident>.Field(CATEGORY4_PARAMETER_ID); } }
			public static Field Category5ParameterId { get { return Table<Incident>.Field(CATEGORY5_PARAMETER_ID); } }
			public static Field UnlawfulActivityParameterId { get { return Table<Incident>.Field(UNLAWFUL_ACTIVITY_PARAMETER_ID); } }
			public static Field CountyParameterId { get { return Table<Incident>.Field(COUNTY_PARAMETER_ID); } }
			public static Field TicketZoneParameterId { get { return Table<Incident>.Field(TICKET_ZONE_PARAMETER_ID); } }
			public static Field HighwayTypeParameterId { get { return Table<Incident>.Field(HIGHWAY_TYPE_PARAMETER_ID); } }
			public static Field ResolutionParameterId { get { return Table<Incident>.Field(RESOLUTION_PARAMETER_ID); } }
			public static Field ResolutionInfo { get { return Table<Incident>.Field(RESOLUTION_INFO); } }
			public static Field ArrestDate { get { return Table<Incident>.Field(ARREST_DATE); } }
			public static Field WeatherConditionParameterId { get { return Table<Incident>.Field(WEATHER_CONDITION_PARAMETER_ID); } }
			public static Field RoadConditionParameterId { get { return Table<Incident>.Field(ROAD_CONDITION_PARAMETER_ID); } }
			public static Field TrafficConditionParameterId { get { return Table<Incident>.Field(TRAFFIC_CONDITION_PARAMETER_ID); } }
			public static Field DaylightConditionParameterId { get { return Table<Incident>.Field(DAYLIGHT_CONDITION_PARAMETER_ID); } }
			public static Field MalePassengers { get { return Table<Incident>.Field(MALE_PASSENGERS); } }
			public static Field FemalePassengers { get { return Table<Incident>.Field(FEMALE_PASSENGERS); } }
			public static Field IsSeatbelt { get { return Table<Incident>.Field(IS_SEATBELT); } }
			public static Field IsLicenseWithdrawn { get { return Table<Incident>.Field(IS_LICENSE_WITHDRAWN); } }
			public static Field IsTowed { get { return Table<Incident>.Field(IS_TOWED); } }
			public static Field WillReadStatement { get { return Table<Incident>.Field(WILL_READ_STATEMENT); } }
			public static Field StatementResponseParameterId { get { return Table<Incident>.Field(STATEMENT_RESPONSE_PARAMETER_ID); } }
			public static Field TowingCompanyParameterId { get { return Table<Incident>.Field(TOWING_COMPANY_PARAMETER_ID); } }
			public static Field IsDriverRegisteredOwner { get { return Table<Incident>.Field(IS_DRIVER_REGISTERED_OWNER); } }
			public static Field HasDamage { get { return Table<Incident>.Field(HAS_DAMAGE); } }
			public static Field HasFatality { get { return Table<Incident>.Field(HAS_FATALITY); } }
			public static Field HasInjuries { get { return Table<Incident>.Field(HAS_INJURIES); } }
			public static Field IsEndangerOther { get { return Table<Incident>.Field(IS_ENDANGER_OTHER); } }
			public static Field IsDwiBac { get { return Table<Incident>.Field(IS_DWI_BAC); } }
			public static Field Bac { get { return Table<Incident>.Field(BAC); } }
			public static Field IsRaceKnownPrior { get { return Table<Incident>.Field(IS_RACE_KNOWN_PRIOR); } }
			public static Field IsVictimInvolved { get { return Table<Incident>.Field(IS_VICTIM_INVOLVED); } }
			public static Field IsVictimNotified { get { return Table<Incident>.Field(IS_VICTIM_NOTIFIED); } }
			public static Field HasProofOfInsurance { get { return Table<Incident>.Field(HAS_PROOF_OF_INSURANCE); } }
			public static Field AdminFee { get { return Table<Incident>.Field(ADMIN_FEE); } }
			public static Field Latitude { get { return Table<Incident>.Field(LATITUDE); } }
			public static Field Longitude { get { return Table<Incident>.Field(LONGITUDE); } }
			public static Field Comments { get { return Table<Incident>.Field(COMMENTS); } }
			public static Field OtherComments { get { return Table<Incident>.Field(OTHER_COMMENTS); } }
			public static Field AssistingOfficerFirstName { get { return Table<Incident>.Field(ASSISTING_OFFICER_FIRST_NAME); } }
			public static Field AssistingOfficerLastName { get { return Table<Incident>.Field(ASSISTING_OFFICER_LAST_NAME); } }
			public static Field AssistingOfficerInfo { get { return Table<Incident>.Field(ASSISTING_OFFICER_INFO); } }
			public static Field DeviceId { get { return Table<Incident>.Field(DEVICE_ID); } }
			
			//Standard Fields
			public static Field ModifiedBy { get { return Table<Incident>.Field("ModifiedBy"); } }
			/// <summary>
			/// These standard columns are named by literal strings rather than by constants
			/// declared in this class.
			/// </summary>
			public static Field ModifiedDate { get { return Table<Incident>.Field("ModifiedDate"); } }
			public static Field Active { get { return Table<Incident>.Field("Active"); } }
		}

		#endregion
	}
}
