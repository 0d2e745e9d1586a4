/*
 * Holds one record made of an integer key, five optional category parameter ids, an optional
 * stop-reason parameter id, and two child lists (grouped parameters and searches) that link back
 * through the key. Each id setter raises change notifications for the id and for the matching
 * parameter-object property. The object properties look up ids through ParameterCache.Default and
 * write back through the id setters. The DataFrameworkObject overrides supply the primary key
 * value, XML writing, reading one XML element at a time, and a print form that writes looked-up
 * parameters instead of raw ids.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;

using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class RacialProfile : DataFrameworkObject, IDataFrameworkConditions
    {
        #region Keys

        /// <summary>
        /// This key serves as the column name, the XML element name, the change-notification name
        /// and the foreign-key name that Searches uses. It is internal, so other types in this
        /// assembly can refer to it.
        /// </summary>
        internal const String RACIAL_PROFILE_ID = "RacialProfileId";
        /// <summary>
        /// PARAMETER_GROUP and SEARCHES appear only as XML element names. OWNER_ID names the
        /// foreign-key column on GroupedParameter.
        /// </summary>
        private const String PARAMETER_GROUP = "ParameterGroup";
        private const String OWNER_ID = "OwnerId";
        private const String SEARCHES = "Searches";
        private const String CATEGORY1_PARAMETER_ID = "Category1ParameterId";
        /// <summary>
        /// The CATEGORYn names without "ParameterId" are names of object properties. They are used
        /// for the second change notification and for print elements, not for XML data elements.
        /// </summary>
        private const String CATEGORY1 = "Category1";
        private const String CATEGORY2_PARAMETER_ID = "Category2ParameterId";
        private const String CATEGORY2 = "Category2";
        private const String CATEGORY3_PARAMETER_ID = "Category3ParameterId";
        private const String CATEGORY3 = "Category3";
        private const String CATEGORY4_PARAMETER_ID = "Category4ParameterId";
        private const String CATEGORY4 = "Category4";
        private const String CATEGORY5_PARAMETER_ID = "Category5ParameterId";
        private const String CATEGORY5 = "Category5";
        private const String STOP_REASON_PARAMETER_ID = "StopReasonParameterId";
        private const String STOP_REASON = "StopReason";

        #endregion Keys

        #region Fields

        /// <summary>
        /// Zero means no key has been assigned yet, and PKeyValue reports null for it.
        /// </summary>
        private int _RacialProfileId;
        /// <summary>
        /// Null in any of these id fields means no parameter is chosen for that slot.
        /// </summary>
        private Int32? _Category1ParameterId;
        private Int32? _Category2ParameterId;
        private Int32? _Category3ParameterId;
        private Int32? _Category4ParameterId;
        private Int32? _Category5ParameterId;
        private Int32? _StopReasonParameterId;

        #endregion Fields

        /// <summary>
        /// Exposes static Field handles for building query conditions. Each getter calls
        /// Table&lt;RacialProfile&gt;.Field again on every access. ModifiedBy, ModifiedDate and
        /// Active use literal names because this class declares no constants for them.
        /// </summary>
        public class Where
        {
            #region Fields

            public static Field RacialProfileId { get { return Table<RacialProfile>.Field(RACIAL_PROFILE_ID); } }
            public static Field Category1ParameterId { get { return Table<RacialProfile>.Field(CATEGORY1_PARAMETER_ID); } }
            public static Field Category2ParameterId { get { return Table<RacialProfile>.Field(CATEGORY2_PARAMETER_ID); } }
            public static Field Category3ParameterId { get { return Table<RacialProfile>.Field(CATEGORY3_PARAMETER_ID); } }
            public static Field Category4ParameterId { get { return Table<RacialProfile>.Field(CATEGORY4_PARAMETER_ID); } }
            public static Field Category5ParameterId { get { return Table<RacialProfile>.Field(CATEGORY5_PARAMETER_ID); } }
            public static Field StopReasonParameterId { get { return Table<RacialProfile>.Field(STOP_REASON_PARAMETER_ID); } }
            public static Field ModifiedBy { get { return Table<RacialProfile>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<RacialProfile>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<RacialProfile>.Field("Active"); } }

            #endregion Fields
        }

        #region Properties

        //IDataFrameworkConditions
        private IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> _Parameters;

        public IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> Parameters
        {
            // The dictionary is built on first access around this instance and then reused.
            get { return _Parameters ?? (_Parameters = new ConditionsDictionary((IDataFrameworkConditions)this)); }
        }

        //RacialProfile
        public IReadOnlyList<IParameter> Categories
        {
            // Builds a new array on every call, in slot order 1 to 5. The list always has five
            // entries, and unset slots hold null, for example [P, null, null, null, null] when
            // only Category1ParameterId is set.
            get { return new[] { Category1, Category2, Category3, Category4, Category5 }.AsReadOnlyList(); }
        }

        //RacialProfileSearches
        private IDataFrameworkPropertyDictionary<RacialProfileSearch> _SearchesDictionary;

        public IDataFrameworkPropertyDictionary<RacialProfileSearch> SearchesDictionary
        {
            get
            {
                // Created once, over the Searches list with the key "SearchTypes". Searches is
                // assigned only in the constructor, so the wrapped list instance never changes
                // afterwards.
                if (_SearchesDictionary == null)
                    _SearchesDictionary = DataFrameworkPropertyDictionary<RacialProfileSearch>.Create(Searches, "SearchTypes");
                return _SearchesDictionary;
            }
        }

        //Fields

        [PrimaryKeyColumn]
        public int RacialProfileId
        {
            get { return _RacialProfileId; }
            // The change notification fires only when the value actually differs, so assigning the
            // same key again raises nothing.
            set { if (_RacialProfileId != value) { _RacialProfileId = value; OnPropertyChanged<RacialProfile>(RACIAL_PROFILE_ID); } }
        }

        /// <summary>
        /// One-to-many link: grouped parameters whose OwnerId equals this RacialProfileId.
        /// </summary>
        [RelatedColumn(PrimaryKeyDeclaringType = typeof(RacialProfile), PrimaryKeyName = RACIAL_PROFILE_ID,
                ForeignKeyDeclaringType = typeof(GroupedParameter), ForeignKeyName = OWNER_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<GroupedParameter> ParameterGroup { get; private set; }

        /// <summary>
        /// One-to-many link: searches whose own RacialProfileId column equals this record's key.
        /// </summary>
        [RelatedColumn(PrimaryKeyDeclaringType = typeof(RacialProfile), PrimaryKeyName = RACIAL_PROFILE_ID,
             ForeignKeyDeclaringType = typeof(RacialProfileSearch), ForeignKeyName = RACIAL_PROFILE_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<RacialProfileSearch> Searches { get; private set; }

        /// <summary>
        /// Foreign key to Parameter.ParameterId. ObjectName ties this column to the Category1
        /// object property.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId",
                                          ForeignKeyName = CATEGORY1_PARAMETER_ID, ObjectName = "Category1")]
        public Int32? Category1ParameterId
        {
            get { return _Category1ParameterId; }
            // Two notifications are raised, first for the id and then for Category1, because
            // Category1 is computed from the id.
            set { if (_Category1ParameterId != value) { _Category1ParameterId = value; OnPropertyChanged<RacialProfile>(CATEGORY1_PARAMETER_ID); OnPropertyChanged<RacialProfile>(CATEGORY1); } }
        }

        /// <summary>
        /// The attribute names the parameter category that values for this slot belong to.
        /// </summary>
        [ParameterCategory("RacialProfileCategories1")]
        public IParameter Category1
        {
            // The cache is consulted on every read, so no resolved object is stored here, and the
            // result is null when no id is set.
            get { return _Category1ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category1ParameterId.Value) : default(IParameter); }
            // Goes through the id setter, so null clears the id, and the equality check and both
            // notifications still apply.
            set { Category1ParameterId = value == null ? default(Int32?) : value.ParameterId; }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId",
                                          ForeignKeyName = CATEGORY2_PARAMETER_ID, ObjectName = "Category2")]
        public Int32? Category2ParameterId
        {
            get { return _Category2ParameterId; }
            // Categories 2 through 5 repeat the Category1 pattern exactly, each with its own
            // field, key and category name.
            set { if (_Category2ParameterId != value) { _Category2ParameterId = value; OnPropertyChanged<RacialProfile>(CATEGORY2_PARAMETER_ID); OnPropertyChanged<RacialProfile>(CATEGORY2); } }
        }

        [ParameterCategory("RacialProfileCategories2")]
        public IParameter Category2
        {
            get { return _Category2ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category2ParameterId.Value) : default(IParameter); }
            set { Category2ParameterId = value == null ? default(Int32?) : value.ParameterId; }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId",
                                          ForeignKeyName = CATEGORY3_PARAMETER_ID, ObjectName = "Category3")]
        public Int32? Category3ParameterId
        {
            get { return _Category3ParameterId; }
            set { if (_Category3ParameterId != value) { _Category3ParameterId = value; OnPropertyChanged<RacialProfile>(CATEGORY3_PARAMETER_ID); OnPropertyChanged<RacialProfile>(CATEGORY3); } }
        }

        [ParameterCategory("RacialProfileCategories3")]
        public IParameter Category3
        {
            get { return _Category3ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category3ParameterId.Value) : default(IParameter); }
            set { Category3ParameterId = value == null ? default(Int32?) : value.ParameterId; }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId",
                                          ForeignKeyName = CATEGORY4_PARAMETER_ID, ObjectName = "Category4")]
        public Int32? Category4ParameterId
        {
            get { return _Category4ParameterId; }
            set { if (_Category4ParameterId != value) { _Category4ParameterId = value; OnPropertyChanged<RacialProfile>(CATEGORY4_PARAMETER_ID); OnPropertyChanged<RacialProfile>(CATEGORY4); } }
        }

        [ParameterCategory("RacialProfileCategories4")]
        public IParameter Category4
        {
            get { return _Category4ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category4ParameterId.Value) : default(IParameter); }
            set { Category4ParameterId = value == null ? default(Int32?) : value.ParameterId; }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId",
                                          ForeignKeyName = CATEGORY5_PARAMETER_ID, ObjectName = "Category5")]
        public Int32? Category5ParameterId
        {
            get { return _Category5ParameterId; }
            set { if (_Category5ParameterId != value) { _Category5ParameterId = value; OnPropertyChanged<RacialProfile>(CATEGORY5_PARAMETER_ID); OnPropertyChanged<RacialProfile>(CATEGORY5); } }
        }

        [ParameterCategory("RacialProfileCategories5")]
        public IParameter Category5
        {
            get { return _Category5ParameterId.HasValue ? ParameterCache.Default.Lookup(_Category5ParameterId.Value) : default(IParameter); }
            set { Category5ParameterId = value == null ? default(Int32?) : value.ParameterId; }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId",
                                          ForeignKeyName = STOP_REASON_PARAMETER_ID, ObjectName = "StopReason")]
        public Int32? StopReasonParameterId
        {
            get { return _StopReasonParameterId; }
            set { if (_StopReasonParameterId != value) { _StopReasonParameterId = value; OnPropertyChanged<RacialProfile>(STOP_REASON_PARAMETER_ID); OnPropertyChanged<RacialProfile>(STOP_REASON); } }
        }

        /// <summary>
        /// StopReason follows the same id-plus-object pattern, drawing from the "StopReasons"
        /// category.
        /// </summary>
        [ParameterCategory("StopReasons")]
        public IParameter StopReason
        {
            get { return _StopReasonParameterId.HasValue ? ParameterCache.Default.Lookup(_StopReasonParameterId.Value) : default(IParameter); }
            set { StopReasonParameterId = value == null ? default(Int32?) : value.ParameterId; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Even this constructor starts ParameterGroup with one GroupedParameter, because it passes
        /// TemplateParts.None on to the full constructor.
        /// </summary>
        public RacialProfile()
            : this(TemplateParts.None)
        {
        }

        public RacialProfile(TemplateParts templateParts)
        {
            // ParameterGroup always starts with exactly one GroupedParameter. It is built with the
            // same templateParts, so that object receives the same flags.
            ParameterGroup = new GroupedParameterCollection(this) { new GroupedParameter(templateParts) };
            Searches = new ChildCollection<RacialProfile, RacialProfileSearch>(this);
            // All bits of RacialProfileSearches must be set. With TemplateParts.None, Searches
            // stays empty; with the flag, it starts with one RacialProfileSearch built from the
            // same flags.
            if ((templateParts & TemplateParts.RacialProfileSearches) == TemplateParts.RacialProfileSearches)
                Searches.Add(new RacialProfileSearch(templateParts));
        }

        #endregion Constructors

        #region DataFrameworkObject

        protected override object PKeyValue
        {
            // Maps zero to null, so a record without a key reports no key. A key of 42 is returned
            // as a boxed 42.
            get { return _RacialProfileId == 0 ? default(Object) : _RacialProfileId; }
            // The value must be a boxed int or null, since it is cast to Nullable<int>. Null
            // becomes 0 through GetValueOrDefault. Assigning through the property keeps the change
            // notification.
            set { RacialProfileId = ((Nullable<int>)value).GetValueOrDefault(); }
        }

        //Serialization
        protected override void WriteXml(XmlWriter writer)
        {
            // Raw ids are written, not looked-up parameters. base.WriteXml runs last, so the base
            // elements follow these ones.
            writer.AddItem(RACIAL_PROFILE_ID, _RacialProfileId);
            writer.AddItem(PARAMETER_GROUP, ParameterGroup);
            writer.AddItem(SEARCHES, Searches);
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
            writer.AddItem(CATEGORY3_PARAMETER_ID, _Category3ParameterId);
            writer.AddItem(CATEGORY4_PARAMETER_ID, _Category4ParameterId);
            writer.AddItem(CATEGORY5_PARAMETER_ID, _Category5ParameterId);
            writer.AddItem(STOP_REASON_PARAMETER_ID, _StopReasonParameterId);
            base.WriteXml(writer);
        }

        //Deserialization
        protected override void SetValueFromXml(XmlReader reader)
        {
            // Handles one element per call, chosen by its name. Names that match no case fall
            // through to the base class.
            switch (reader.Name)
            {
                case RACIAL_PROFILE_ID:
                    // Assigns the field directly, bypassing the setter, so loading raises no
                    // change notifications.
                    _RacialProfileId = reader.ReadElementContentAsInt();
                    break;

                case PARAMETER_GROUP:
                    // Clearing first makes the XML content replace the constructor's default
                    // GroupedParameter instead of adding to it.
                    ParameterGroup.Clear();
                    ParameterGroup.AddRange(reader.ReadElementContentAsEnumerable<GroupedParameter>());
                    break;

                case SEARCHES:
                    // Clearing first drops any template search the constructor added before the
                    // loaded searches are added.
                    Searches.Clear();
                    Searches.AddRange(reader.ReadElementContentAsEnumerable<RacialProfileSearch>());
                    break;

                case CATEGORY1_PARAMETER_ID:
                    // An element that is present always yields a non-null value. A missing element
                    // leaves the field at its current value, which is null on a new instance.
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

                case STOP_REASON_PARAMETER_ID:
                    _StopReasonParameterId = reader.ReadElementContentAsInt();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        //Print
        protected override void WritePrintXml(XmlWriter writer)
        {
            // Print output writes categories and stop reason as looked-up IParameter objects under
            // their object names, while the key stays a plain item.
            writer.AddItem(RACIAL_PROFILE_ID, _RacialProfileId);
            writer.AddPrintItem(PARAMETER_GROUP, ParameterGroup);
            writer.AddPrintItem(SEARCHES, Searches);
            writer.AddPrintItem(CATEGORY1, Category1);
            writer.AddPrintItem(CATEGORY2, Category2);
            writer.AddPrintItem(CATEGORY3, Category3);
            writer.AddPrintItem(CATEGORY4, Category4);
            writer.AddPrintItem(CATEGORY5, Category5);
            writer.AddPrintItem(STOP_REASON, StopReason);
            base.WritePrintXml(writer);
        }

        #endregion DataFrameworkObject

        #region GetTemplate

        /// <summary>
        /// Equivalent to the parameterless constructor: one grouped parameter and no searches.
        /// </summary>
        public static RacialProfile GetTemplate() { return new RacialProfile(TemplateParts.None); }
        /// <summary>
        /// Passes the flags straight to the constructor, which decides whether a search is added.
        /// </summary>
        public static RacialProfile GetTemplate(TemplateParts templateParts) { return new RacialProfile(templateParts); }

        #endregion GetTemplate
    }
}
