using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	/// <summary>
	/// Represents a pedestrian stop associated with an Incident.
	/// </summary>
	/// <remarks>
	/// <para>Category[x] (where x is 1 through 5) properties represent the parameters (selected from
	/// the characteristics configured for the law enforcement
	/// agency) that were categorical in nature (i.e. race, sex, etc.).</para>
	/// </remarks>
	public class PedestrianStop : DataFrameworkObject, IChildOf<Incident>, IDataFrameworkConditions
	{
		#region Declarations
		internal const string PEDESTRIAN_STOP_ID = "PedestrianStopId";
		private int _PedestrianStopId;
		private const string PARAMETER_GROUP = "ParameterGroup";
		private IList<GroupedParameter> _ParameterGroup;
		/// <summary>
		/// OwnerId is the foreign-key column on GroupedParameter that points back to
		/// PedestrianStopId.
		/// </summary>
		private const string OWNER_ID = "OwnerId";
		private const string INCIDENT = "Incident";
		private Incident _Incident;
		private const string CATEGORY1_PARAMETER_ID = "Category1ParameterId";
		private const string CATEGORY1 = "Category1";
		private int? _Category1ParameterId;
		private const string CATEGORY2_PARAMETER_ID = "Category2ParameterId";
		private const string CATEGORY2 = "Category2";
		private int? _Category2ParameterId;
		private const string CATEGORY3_PARAMETER_ID = "Category3ParameterId";
		private const string CATEGORY3 = "Category3";
		private int? _Category3ParameterId;
		private const string CATEGORY4_PARAMETER_ID = "Category4ParameterId";
		private const string CATEGORY4 = "Category4";
		private int? _Category4ParameterId;
		private const string CATEGORY5_PARAMETER_ID = "Category5ParameterId";
		private const string CATEGORY5 = "Category5";
		private int? _Category5ParameterId;
		private const string STOP_REASON_DETAILS = "StopReasonDetails";
		private string _StopReasonDetails;
		private const string IS_FRISK_CONDUCTED = "IsFriskConducted";
		private bool? _IsFriskConducted;
		private const string FRISK_CONDUCTED_BY_PARAMETER_ID = "FriskConductedByParameterId";
		private const string FRISK_CONDUCTED_BY = "FriskConductedBy";
		private int? _FriskConductedByParameterId;
		private const string FRISK_DETAILS = "FriskDetails";
		private string _FriskDetails;
		private const string IS_FRISK_LEAD_TO_SEARCH = "IsFriskLeadToSearch";
		private bool? _IsFriskLeadToSearch;
		private const string IS_SEARCH_BEYOND_CONDUCTED = "IsSearchBeyondConducted";
		private bool? _IsSearchBeyondConducted;
		private const string SEARCH_BEYOND_CONDUCTED_BY_PARAMETER_ID = "SearchBeyondConductedByParameterId";
		private const string SEARCH_BEYOND_CONDUCTED_BY = "SearchBeyondConductedBy";
		private int? _SearchBeyondConductedByParameterId;
		private const string SEARCH_BEYOND_DETAILS = "SearchBeyondDetails";
		private string _SearchBeyondDetails;
		private const string IS_SEARCH_BEYOND_CONTRABAND_FOUND = "IsSearchBeyondContrabandFound";
		private bool? _IsSearchBeyondContrabandFound;
		private const string SEARCH_BEYOND_CONTRABAND_AMOUNT = "SearchBeyondContrabandAmount";
		private string _SearchBeyondContrabandAmount;
		private const string IS_ARREST = "IsArrest";
		private bool? _IsArrest;
		private IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> _Parameters;
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the unique ID for this PedestrianStop.
		/// </summary>
		[PrimaryKeyColumn]
		public int PedestrianStopId
		{
			get
			{
				return _PedestrianStopId;
			}
			set
			{
				// Setters raise PropertyChanged only when the value actually changes. Assigning
				// the same value again does not notify.
				if (_PedestrianStopId != value)
				{
					_PedestrianStopId = value;
					OnPropertyChanged<PedestrianStop>(PEDESTRIAN_STOP_ID);
				}
			}
		}

		/// <summary>
		/// Gets or sets the structured biased categories for this PedestrianStop.
		/// </summary>
		[RelatedColumn(
			PrimaryKeyDeclaringType = typeof(PedestrianStop),
			PrimaryKeyName = PEDESTRIAN_STOP_ID,
			ForeignKeyDeclaringType = typeof(GroupedParameter),
			ForeignKeyName = OWNER_ID,
			RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<GroupedParameter> ParameterGroup
		{
			get
			{
				return _ParameterGroup;
			}
			private set
			{
				// Replacing the collection raises no notification. Loading instead clears and
				// refills the existing collection.
				_ParameterGroup = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Incident"/> to which this <see cref="PedestrianStop"/> belongs.
		/// </summary>
		public Incident Incident
		{
			get
			{
				return _Incident;
			}
			set
			{
				// object.Equals handles null on either side, so setting null on a stop with no
				// incident raises nothing.
				if (!object.Equals(_Incident, value))
				{
					_Incident = value;
					OnPropertyChanged<PedestrianStop>(INCIDENT);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the ParameterId for Category1.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY1_PARAMETER_ID, ObjectName = CATEGORY1)]
		public int? Category1ParameterId
		{
			get
			{
				return _Category1ParameterId;
			}
			set
			{
				if (_Category1ParameterId != value)
				{
					_Category1ParameterId = value;
					OnPropertyChanged<PedestrianStop>(CATEGORY1_PARAMETER_ID);
					// Category1 is derived from this ID, so listeners are also told the object
					// property changed. Keep both notifications whenever a new ID/object pair is
					// added.
					OnPropertyChanged<PedestrianStop>(CATEGORY1);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the Category1 for this <see cref="PedestrianStop"/>.
		/// </summary>
		/// <remarks>
		/// Must be in the context of the characteristics that are configured for the law enforcement agency where the
		/// incident occurred.
		/// </remarks>
		[ParameterCategory("PedestrianStopCategories1")]
		public IParameter Category1
		{
			get
			{
				// The parameter is looked up in the shared cache on each read, not stored here. A
				// null ID gives null without touching the cache.
				return _Category1ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category1ParameterId.Value) : null;
			}
			set
			{
				// Assigning the object goes through the ID setter, so the change check and both
				// notifications still apply. Null clears the ID.
				Category1ParameterId = (value != null) ? value.ParameterId : (int?)null;
			}
		}
		
		/// <summary>
		/// Gets or sets the ParameterId for Category2.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY2_PARAMETER_ID, ObjectName = CATEGORY2)]
		public int? Category2ParameterId
		{
			get
			{
				return _Category2ParameterId;
			}
			set
			{
				if (_Category2ParameterId != value)
				{
					_Category2ParameterId = value;
					OnPropertyChanged<PedestrianStop>(CATEGORY2_PARAMETER_ID);
					OnPropertyChanged<PedestrianStop>(CATEGORY2);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the Category2 for this <see cref="PedestrianStop"/>.
		/// </summary>
		/// <remarks>
		/// Must be in the context of the characteristics that are configured for the law enforcement agency where the
		/// incident occurred.
		/// </remarks>
		[ParameterCategory("PedestrianStopCategories2")]
		public IParameter Category2
		{
			get
			{
				return _Category2ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category2ParameterId.Value) : null;
			}
			set
			{
				Category2ParameterId = (value != null) ? value.ParameterId : (int?)null;
			}
		}
		
		/// <summary>
		/// Gets or sets the ParameterId for Category3.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY3_PARAMETER_ID, ObjectName = CATEGORY3)]
		public int? Category3ParameterId
		{
			get
			{
				return _Category3ParameterId;
			}
			set
			{
				if (_Category3ParameterId != value)
				{
					_Category3ParameterId = value;
					OnPropertyChanged<PedestrianStop>(CATEGORY3_PARAMETER_ID);
					OnPropertyChanged<PedestrianStop>(CATEGORY3);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the Category3 for this <see cref="PedestrianStop"/>.
		/// </summary>
		/// <remarks>
		/// Must be in the context of the characteristics that are configured for the law enforcement agency where the
		/// incident occurred.
		/// </remarks>
		[ParameterCategory("PedestrianStopCategories3")]
		public IParameter Category3
		{
			get
			{
				return _Category3ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category3ParameterId.Value) : null;
			}
			set
			{
				Category3ParameterId = (value != null) ? value.ParameterId : (int?)null;
			}
		}
		
		/// <summary>
		/// Gets or sets the ParameterId for Category4.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY4_PARAMETER_ID, ObjectName = CATEGORY4)]
		public int? Category4ParameterId
		{
			get
			{
				return _Category4ParameterId;
			}
			set
			{
				if (_Category4ParameterId != value)
				{
					_Category4ParameterId = value;
					OnPropertyChanged<PedestrianStop>(CATEGORY4_PARAMETER_ID);
					OnPropertyChanged<PedestrianStop>(CATEGORY4);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the Category4 for this <see cref="PedestrianStop"/>.
		/// </summary>
		/// <remarks>
		/// Must be in the context of the characteristics that are configured for the law enforcement agency where the
		/// incident occurred.
		/// </remarks>
		[ParameterCategory("PedestrianStopCategories4")]
		public IParameter Category4
		{
			get
			{
				return _Category4ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category4ParameterId.Value) : null;
			}
			set
			{
				Category4ParameterId = (value != null) ? value.ParameterId : (int?)null;
			}
		}
		
		/// <summary>
		/// Gets or sets the ParameterId for Category5.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = CATEGORY5_PARAMETER_ID, ObjectName = CATEGORY5)]
		public int? Category5ParameterId
		{
			get
			{
				return _Category5ParameterId;
			}
			set
			{
				if (_Category5ParameterId != value)
				{
					_Category5ParameterId = value;
					OnPropertyChanged<PedestrianStop>(CATEGORY5_PARAMETER_ID);
					OnPropertyChanged<PedestrianStop>(CATEGORY5);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the Category5 for this <see cref="PedestrianStop"/>.
		/// </summary>
		/// <remarks>
		/// Must be in the context of the characteristics that are configured for the law enforcement agency where the
		/// incident occurred.
		/// </remarks>
		[ParameterCategory("PedestrianStopCategories5")]
		public IParameter Category5
		{
			get
			{
				return _Category5ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category5ParameterId.Value) : null;
			}
			set
			{
				Category5ParameterId = (value != null) ? value.ParameterId : (int?)null;
			}
		}
		
		/// <summary>
		/// Gets or sets the StopReasonDetails value for this <see cref="PedestrianStop"/>.
		/// </summary>
		[Column, StringLength(60)]
		public string StopReasonDetails
		{
			get
			{
				return _StopReasonDetails;
			}
			set
			{
				if (_StopReasonDetails != value)
				{
					_StopReasonDetails = value;
					OnPropertyChanged<PedestrianStop>(STOP_REASON_DETAILS);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="PedestrianStop"/>ed person's IsFriskConducted value.
		/// </summary>
		[Column]
		public bool? IsFriskConducted
		{
			get
			{
				return _IsFriskConducted;
			}
			set
			{
				if (_IsFriskConducted != value)
				{
					_IsFriskConducted = value;
					OnPropertyChanged<PedestrianStop>(IS_FRISK_CONDUCTED);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the ParameterId for the person who conducted the Frisk.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = FRISK_CONDUCTED_BY_PARAMETER_ID, ObjectName = FRISK_CONDUCTED_BY)]
		public int? FriskConductedByParameterId
		{
			get
			{
				return _FriskConductedByParameterId;
			}
			set
			{
				if (_FriskConductedByParameterId != value)
				{
					_FriskConductedByParameterId = value;
					OnPropertyChanged<PedestrianStop>(FRISK_CONDUCTED_BY_PARAMETER_ID);
					OnPropertyChanged<PedestrianStop>(FRISK_CONDUCTED_BY);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the person who conducted the Frisk for this <see cref="PedestrianStop"/>.
		/// </summary>
		[ParameterCategory("PedestrianStopFriskConductedBy")]
		public IParameter FriskConductedBy
		{
			get
			{
				return _FriskConductedByParameterId.HasValue ? ParameterCache.Default.Lookup(_FriskConductedByParameterId.Value) : null;
			}
			set
			{
				FriskConductedByParameterId = (value != null) ? value.ParameterId : (int?)null;
			}
		}
		
		/// <summary>
		/// Gets or sets the FriskDetails value for this <see cref="PedestrianStop"/>.
		/// </summary>
		[Column, StringLength(60)]
		public string FriskDetails
		{
			get
			{
				return _FriskDetails;
			}
			set
			{
				if (_FriskDetails != value)
				{
					_FriskDetails = value;
					OnPropertyChanged<PedestrianStop>(FRISK_DETAILS);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="PedestrianStop"/>ed person's IsFriskLeadToSearch value.
		/// </summary>
		[Column]
		public bool? IsFriskLeadToSearch
		{
			get
			{
				return _IsFriskLeadToSearch;
			}
			set
			{
				if (_IsFriskLeadToSearch != value)
				{
					_IsFriskLeadToSearch = value;
					OnPropertyChanged<PedestrianStop>(IS_FRISK_LEAD_TO_SEARCH);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="PedestrianStop"/>ed person's IsSearchBeyondConducted value.
		/// </summary>
		[Column]
		public bool? IsSearchBeyondConducted
		{
			get
			{
				return _IsSearchBeyondConducted;
			}
			set
			{
				if (_IsSearchBeyondConducted != value)
				{
					_IsSearchBeyondConducted = value;
					OnPropertyChanged<PedestrianStop>(IS_SEARCH_BEYOND_CONDUCTED);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the ParameterId for the person who conducted the SearchBeyond.
		/// </summary>
		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = SEARCH_BEYOND_CONDUCTED_BY_PARAMETER_ID, ObjectName = SEARCH_BEYOND_CONDUCTED_BY)]
		public int? SearchBeyondConductedByParameterId
		{
			get
			{
				return _SearchBeyondConductedByParameterId;
			}
			set
			{
				if (_SearchBeyondConductedByParameterId != value)
				{
					_SearchBeyondConductedByParameterId = value;
					OnPropertyChanged<PedestrianStop>(SEARCH_BEYOND_CONDUCTED_BY_PARAMETER_ID);
					OnPropertyChanged<PedestrianStop>(SEARCH_BEYOND_CONDUCTED_BY);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the person who conducted the SearchBeyond for this <see cref="PedestrianStop"/>.
		/// </summary>
		[ParameterCategory("PedestrianStopSearchBeyondConductedBy")]
		public IParameter SearchBeyondConductedBy
		{
			get
			{
				return _SearchBeyondConductedByParameterId.HasValue ? ParameterCache.Default.Lookup(_SearchBeyondConductedByParameterId.Value) : null;
			}
			set
			{
				SearchBeyondConductedByParameterId = (value != null) ? value.ParameterId : (int?)null;
			}
		}
		
		/// <summary>
		/// Gets or sets the SearchBeyondDetails value for this <see cref="PedestrianStop"/>.
		/// </summary>
		[Column, StringLength(60)]
		public string SearchBeyondDetails
		{
			get
			{
				return _SearchBeyondDetails;
			}
			set
			{
				if (_SearchBeyondDetails != value)
				{
					_SearchBeyondDetails = value;
					OnPropertyChanged<PedestrianStop>(SEARCH_BEYOND_DETAILS);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the IsSearchBeyondContrabandFound value for this <see cref="PedestrianStop"/>.
		/// </summary>
		[Column]
		public bool? IsSearchBeyondContrabandFound
		{
			get
			{
				return _IsSearchBeyondContrabandFound;
			}
			set
			{
				if (_IsSearchBeyondContrabandFound != value)
				{
					_IsSearchBeyondContrabandFound = value;
					OnPropertyChanged<PedestrianStop>(IS_SEARCH_BEYOND_CONTRABAND_FOUND);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the value of SearchBeyondContrabandAmount.
		/// </summary>
		[StringLength(50), Column]
		public string SearchBeyondContrabandAmount
		{
			get
			{
				return _SearchBeyondContrabandAmount;
			}
			set
			{
				if (_SearchBeyondContrabandAmount != value)
				{
					_SearchBeyondContrabandAmount = value;
					OnPropertyChanged<PedestrianStop>(SEARCH_BEYOND_CONTRABAND_AMOUNT);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets whether this <see cref="PedestrianStop"/> resulted in an arrest or not.
		/// </summary>
		[Column]
		public bool? IsArrest
		{
			get
			{
				return _IsArrest;
			}
			set
			{
				if (_IsArrest != value)
				{
					_IsArrest = value;
					OnPropertyChanged<PedestrianStop>(IS_ARREST);
				}
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PedestrianStop"/> class.
		/// </summary>
		public PedestrianStop() : this(TemplateParts.None)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="PedestrianStop"/> class with the specified template parts.
		/// </summary>
		/// <param name="templateParts">The template parts.</param>
		public PedestrianStop(TemplateParts templateParts)
		{
			// The collection is created with this stop as its owner, which ties the groups to this
			// instance.
			_ParameterGroup = new GroupedParameterCollection(this);
			// Every new stop starts with one group built from the requested template parts.
			// TemplateParts.None is the parameterless default.
			_ParameterGroup.Add(new GroupedParameter(templateParts));
		}

		#endregion

		#region IReadDatabaseEntity Members

		/// <summary>
		/// Gets or sets the primary key value.
		/// </summary>
		protected override object PKeyValue
		{
			get
			{
				// An ID of 0 means the stop has not been saved yet, so it is reported as having no
				// primary key (null) instead of 0.
				return _PedestrianStopId != 0 ? (object)_PedestrianStopId : null;
			}
			set
			{
				// A null key is stored as 0, which reads back as "no key" through the getter
				// above. A non-int value fails the cast.
				PedestrianStopId = (int?)value ?? default(int);
			}
		}

		#endregion

		#region IXmlConvertible Members

		/// <summary>
		/// When overridden in a derived class, writes the derived item as an Xml string.
		/// </summary>
		/// <param name="writer">The writer with which to write the value.</param>
		protected override void WriteXml(System.Xml.XmlWriter writer)
		{
			// ParameterGroup and the category fields are written as raw values and IDs, not
			// resolved objects. SetValueFromXml reads the same element names, so keep the two
			// lists in step.
			writer.AddItem(PEDESTRIAN_STOP_ID, _PedestrianStopId);
			writer.AddItem(PARAMETER_GROUP, ParameterGroup);
			writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
			writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
			writer.AddItem(CATEGORY3_PARAMETER_ID, _Category3ParameterId);
			writer.AddItem(CATEGORY4_PARAMETER_ID, _Category4ParameterId);
			writer.AddItem(CATEGORY5_PARAMETER_ID, _Category5ParameterId);
			writer.AddItem(STOP_REASON_DETAILS, _StopReasonDetails);
			writer.AddItem(IS_FRISK_CONDUCTED, _IsFriskConducted);
			writer.AddItem(FRISK_CONDUCTED_BY_PARAMETER_ID, _FriskConductedByParameterId);
			writer.AddItem(FRISK_DETAILS, _FriskDetails);
			writer.AddItem(IS_FRISK_LEAD_TO_SEARCH, _IsFriskLeadToSearch);
			writer.AddItem(IS_SEARCH_BEYOND_CONDUCTED, _IsSearchBeyondConducted);
			writer.AddItem(SEARCH_BEYOND_CONDUCTED_BY_PARAMETER_ID, _SearchBeyondConductedByParameterId);
			writer.AddItem(SEARCH_BEYOND_DETAILS, _SearchBeyondDetails);
			writer.AddItem(IS_SEARCH_BEYOND_CONTRABAND_FOUND, _IsSearchBeyondContrabandFound);
			writer.AddItem(SEARCH_BEYOND_CONTRABAND_AMOUNT, _SearchBeyondContrabandAmount);
			writer.AddItem(IS_ARREST, _IsArrest);
			// Base-class fields go last. Element names the switch below does not know are passed
			// to the base reader.
			base.WriteXml(writer);
		}

		/// <summary>
		/// Sets the value of the object based on the given node.
		/// </summary>
		/// <param name="reader">The reader of the value.</param>
		protected override void SetValueFromXml(System.Xml.XmlReader reader)
		{
			switch (reader.Name)
			{
				case PEDESTRIAN_STOP_ID:
					// The loaders write the backing fields directly, so loading raises no
					// PropertyChanged notifications. This differs from the setters.
					_PedestrianStopId = reader.ReadElementContentAsInt();
					break;
				case PARAMETER_GROUP:
					// The constructor always puts one GroupedParameter in the collection. Clearing
					// first keeps that default group from sitting next to the loaded groups.
					_ParameterGroup.Clear();
					// Groups are added in document order. An element with no groups leaves the
					// collection empty, not holding the default one.
					_ParameterGroup.AddRange(reader.ReadElementContentAsEnumerable<GroupedParameter>());
					break;
				case CATEGORY1_PARAMETER_ID:
					// Reading assigns a non-null ID. A category whose element is absent from the
					// XML keeps its current value, which is null on a new instance.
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
				case STOP_REASON_DETAILS:
					_StopReasonDetails = reader.ReadElementContentAsString();
					break;
				case IS_FRISK_CONDUCTED:
					_IsFriskConducted = XmlReaderExtends.ReadElementContentAsBool(reader);
					break;
				case FRISK_CONDUCTED_BY_PARAMETER_ID:
					_FriskConductedByParameterId = reader.ReadElementContentAsInt();
					break;
				case FRISK_DETAILS:
					_FriskDetails = reader.ReadElementContentAsString();
					break;
				case IS_FRISK_LEAD_TO_SEARCH:
					_IsFriskLeadToSearch = XmlReaderExtends.ReadElementContentAsBool(reader);
					break;
				case IS_SEARCH_BEYOND_CONDUCTED:
					_IsSearchBeyondConducted = XmlReaderExtends.ReadElementContentAsBool(reader);
					break;
				case SEARCH_BEYOND_CONDUCTED_BY_PARAMETER_ID:
					_SearchBeyondConductedByParameterId = reader.ReadElementContentAsInt();
					break;
				case SEARCH_BEYOND_DETAILS:
					_SearchBeyondDetails = reader.ReadElementContentAsString();
					break;
				case IS_SEARCH_BEYOND_CONTRABAND_FOUND:
					_IsSearchBeyondContrabandFound = XmlReaderExtends.ReadElementContentAsBool(reader);
					break;
				case SEARCH_BEYOND_CONTRABAND_AMOUNT:
					_SearchBeyondContrabandAmount = reader.ReadElementContentAsString();
					break;
				case IS_ARREST:
					_IsArrest = XmlReaderExtends.ReadElementContentAsBool(reader);
					break;
				// Any element not handled here, such as the base-class fields, is left to the base
				// class.
				default:
					base.SetValueFromXml(reader);
					break;
			}
		}

		/// <summary>
		/// Occurs when the document is being written as a print document (not for saving or loading).
		/// </summary>
		/// <param name="writer">The writer that should receive the print XML content.</param>
		protected override void WritePrintXml(System.Xml.XmlWriter writer)
		{
			// The ID is printed as a plain value because it is not a parameter reference.
			writer.AddItem(PEDESTRIAN_STOP_ID, _PedestrianStopId);
			// The print form writes the resolved parameter objects (Category1, FriskConductedBy
			// and so on) instead of their IDs. This document is for display only and is never read
			// back by SetValueFromXml.
			writer.AddPrintItem(PARAMETER_GROUP, _ParameterGroup);
			writer.AddPrintItem(CATEGORY1, Category1);
			writer.AddPrintItem(CATEGORY2, Category2);
			writer.AddPrintItem(CATEGORY3, Category3);
			writer.AddPrintItem(CATEGORY4, Category4);
			writer.AddPrintItem(CATEGORY5, Category5);
			writer.AddItem(STOP_REASON_DETAILS, _StopReasonDetails);
			writer.AddItem(IS_FRISK_CONDUCTED, _IsFriskConducted);
			// A null FriskConductedByParameterId resolves to null here, so the printed item has no
			// parameter.
			writer.AddPrintItem(FRISK_CONDUCTED_BY, FriskConductedBy);
			writer.AddItem(FRISK_DETAILS, _FriskDetails);
			writer.AddItem(IS_FRISK_LEAD_TO_SEARCH, _IsFriskLeadToSearch);
			writer.AddItem(IS_SEARCH_BEYOND_CONDUCTED, _IsSearchBeyondConducted);
			writer.AddPrintItem(SEARCH_BEYOND_CONDUCTED_BY, SearchBeyondConductedBy);
			writer.AddItem(SEARCH_BEYOND_DETAILS, _SearchBeyondDetails);
			writer.AddItem(IS_SEARCH_BEYOND_CONTRABAND_FOUND, _IsSearchBeyondContrabandFound);
			writer.AddItem(SEARCH_BEYOND_CONTRABAND_AMOUNT, _SearchBeyondContrabandAmount);
			writer.AddItem(IS_ARREST, _IsArrest);
			base.WritePrintXml(writer);
		}

		#endregion

		#region IChildOf<Incident> Members

		/// <summary>
		/// The parent goes through the Incident property, so a notification fires only when the
		/// incident actually changes.
		/// </summary>
		void IChildOf<Incident>.SetParent(Incident value)
		{
			this.Incident = value;
		}

		#endregion

		#region Enum

		/// <summary>
		/// Returns the PedestrianStop template object (with no predefined characteristics).
		/// </summary>
		public static PedestrianStop GetTemplate()
		{
			// Same result as the parameterless constructor: a single group with no predefined
			// characteristics.
			return new PedestrianStop(TemplateParts.None);
		}

		/// <summary>
		/// Returns the PedestrianStop template object.
		/// </summary>
		/// <param name="templateParts">To include all predefined characteristics, pass in
		/// TemplateParts.CharacteristicSubTypes in the parts parameter.</param>
		/// <returns>A template of a generic <see cref="PedestrianStop"/> object.</returns>
		public static PedestrianStop GetTemplate(TemplateParts templateParts)
		{
			// The template parts only shape the first GroupedParameter. All the other fields start
			// unset (null or 0).
			return new PedestrianStop(templateParts);
		}

		#endregion

		public IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> Parameters
		{
			get
			{
				// The dictionary is built on first access and then reused for the life of this
				// instance.
				if (_Parameters == null)
				{
					_Parameters = new ConditionsDictionary(this);
				}
				return _Parameters;
			}
		}

		/// <summary>
		/// Each field name must match the column name used by the matching property, because the
		/// lookup is by string.
		/// </summary>
		public class Where
		{
			public static Field PedestrianStopId { get { return Table<PedestrianStop>.Field(PEDESTRIAN_STOP_ID); } }
			/// <summary>
			/// The query fields are the ID columns. The derived object properties such as Category1
			/// have no field of their own.
			/// </summary>
			public static Field Category1ParameterId { get { return Table<PedestrianStop>.Field(CATEGORY1_PARAMETER_ID); } }
			public static Field Category2ParameterId { get { return Table<PedestrianStop>.Field(CATEGORY2_PARAMETER_ID); } }
			public static Field Category3ParameterId { get { return Table<PedestrianStop>.Field(CATEGORY3_PARAMETER_ID); } }
			public static Field Category4ParameterId { get { return Table<PedestrianStop>.Field(CATEGORY4_PARAMETER_ID); } }
			public static Field Category5ParameterId { get { return Table<PedestrianStop>.Field(CATEGORY5_PARAMETER_ID); } }
			public static Field StopReasonDetails { get { return Table<PedestrianStop>.Field(STOP_REASON_DETAILS); } }
			public static Field IsFriskConducted { get { return Table<PedestrianStop>.Field(IS_FRISK_CONDUCTED); } }
			public static Field FriskConductedByParameterId { get { return Table<PedestrianStop>.Field(FRISK_CONDUCTED_BY_PARAMETER_ID); } }
			public static Field FriskDetails { get { return Table<PedestrianStop>.Field(FRISK_DETAILS); } }
			public static Field IsFriskLeadToSearch { get { return Table<PedestrianStop>.Field(IS_FRISK_LEAD_TO_SEARCH); } }
			public static Field IsSearchBeyondConducted { get { return Table<PedestrianStop>.Field(IS_SEARCH_BEYOND_CONDUCTED); } }
			public static Field SearchBeyondConductedByParameterId { get { return Table<PedestrianStop>.Field(SEARCH_BEYOND_CONDUCTED_BY_PARAMETER_ID); } }
			public static Field SearchBeyondDetails { get { return Table<PedestrianStop>.Field(SEARCH_BEYOND_DETAILS); } }
			public static Field IsSearchBeyondContrabandFound { get { return Table<PedestrianStop>.Field(IS_SEARCH_BEYOND_CONTRABAND_FOUND); } }
			public static Field SearchBeyondContrabandAmount { get { return Table<PedestrianStop>.Field(SEARCH_BEYOND_CONTRABAND_AMOUNT); } }
			public static Field IsArrest { get { return Table<PedestrianStop>.Field(IS_ARREST); } }

			// DataFrameworkObject
			public static Field ModifiedBy { get { return Table<PedestrianStop>.Field("ModifiedBy"); } }
			/// <summary>
			/// These columns come from the base class, so they are named here by literal strings,
			/// not by this class's constants.
			/// </summary>
			public static Field ModifiedDate { get { return Table<PedestrianStop>.Field("ModifiedDate"); } }
			public static Field Active { get { return Table<PedestrianStop>.Field("Active"); } }
		}
	}
}
