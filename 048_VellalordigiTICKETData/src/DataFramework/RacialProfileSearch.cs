/*
 * Defines a persisted record for one search, attached as a child to a RacialProfile and holding a
 * set of parameter-id foreign keys, nullable yes/no flags and two short strings. Each parameter id
 * has a companion IParameter property that resolves the id through ParameterCache.Default on every
 * read, and whose setter writes the id back. Every setter compares against the backing field and
 * calls OnPropertyChanged only on a real change, raising both the id name and the object name
 * where the two are linked. WriteXml and SetValueFromXml carry the state through XML by reading
 * and writing the backing fields. The nested Where class hands out column handles for building
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties;
using System.ComponentModel.DataAnnotations;
using System.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// The IDataFrameworkProperty key is the search type id, not the primary key. IChildOf lets a
    /// parent RacialProfile attach itself. IDataFrameworkConditions is met through the lazily built
    /// Parameters dictionary.
    /// </summary>
    public class RacialProfileSearch
        : DataFrameworkObject,
          IDataFrameworkProperty<RacialProfileSearch>,
          IChildOf<RacialProfile>,
          IDataFrameworkConditions
    {
        #region XML constants
        /// <summary>
        /// These strings do three jobs: XML element names in WriteXml, SetValueFromXml and
        /// WritePrintXml; names passed to OnPropertyChanged; and column names given to
        /// Table&lt;RacialProfileSearch&gt;.Field in Where. Renaming one changes all three uses at
        /// once. Only this one is internal; the rest are private.
        /// </summary>
        internal const string RACIAL_PROFILE_SEARCH_ID = "RacialProfileSearchId";
        private const string PARAMETER_GROUP = "ParameterGroup";
        private const string OWNER_ID = "OwnerId";
        private const string RACIAL_PROFILE = "RacialProfile";
        private const string SEARCH_TYPE_PARAMETER_ID = "SearchTypeParameterId";
        private const string SEARCH_TYPE = "SearchType";
        private const string SEARCH_REASON_PARAMETER_ID = "SearchReasonParameterId";
        private const string SEARCH_REASON = "SearchReason";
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
        private const string SEARCH_DURATION = "SearchDuration";
        private const string IS_CONSENT_REQUESTED = "IsConsentRequested";
        private const string IS_CONSENT_GIVEN = "IsConsentGiven";
        private const string IS_CONDUCTED = "IsConducted";
        private const string IS_CONTRABAND = "IsContraband";
        private const string CONTRABAND_AMOUNT = "ContrabandAmount";
        #endregion

        /// <summary>
        /// Left null until the Parameters getter first runs, then reused for the life of the
        /// instance.
        /// </summary>
        private IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> _Parameters;
        private int _RacialProfileSearchId;
        private RacialProfile _RacialProfile;
        /// <summary>
        /// A plain int, unlike the other parameter ids, so an unset search type reads as 0 rather
        /// than null.
        /// </summary>
        private int _SearchTypeParameterId;
        /// <summary>
        /// For the nullable ids, null means nothing is selected, and the matching IParameter
        /// property then returns null without a cache lookup.
        /// </summary>
        private int? _SearchReasonParameterId;
        private int? _Category1ParameterId;
        private int? _Category2ParameterId;
        private int? _Category3ParameterId;
        private int? _Category4ParameterId;
        private int? _Category5ParameterId;
        private string _SearchDuration;
        private bool? _IsConsentRequested;
        private bool? _IsConsentGiven;
        private bool? _IsConducted;
        private bool? _IsContraband;
        private string _ContrabandAmount;

        /// <summary>
        /// Builds a new five-element array on every read, always in order Category1 to Category5,
        /// so index 0 is Category1. Unset categories appear as null entries rather than being left
        /// out, so the count is always 5. Each read does up to five ParameterCache lookups.
        /// </summary>
        public IReadOnlyList<IParameter> Categories
        {
            get
            {
                return new IParameter[] {
                    Category1,
                    Category2,
                    Category3,
                    Category4,
                    Category5
                }.AsReadOnlyList();
            }
        }

        public IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> Parameters
        {
            get
            {
                // Created on first access and passed this instance, so it works against the
                // current object rather than a snapshot.
                if (_Parameters == null)
                    {
                        _Parameters = new ConditionsDictionary(this);
                    }
                return _Parameters;
            }
        }

        /// <summary>
        /// Reading or writing Key goes through the SearchTypeParameterId property, so setting it
        /// changes the search type and raises that property's change events. It does not touch
        /// RacialProfileSearchId.
        /// </summary>
        int IDataFrameworkProperty<RacialProfileSearch>.Key
        {
            get
            {
                return SearchTypeParameterId;
            }
            set
            {
                SearchTypeParameterId = value;
            }
        }

        /// <summary>
        /// The getter returns this instance itself. The setter does nothing when given this same
        /// object or null.
        /// </summary>
        RacialProfileSearch IDataFrameworkProperty<RacialProfileSearch>.Value
        {
            get
            {
                return this;
            }
            set
            {
                if (!object.ReferenceEquals(value, this))
                    {
                        if (value != null)
                            {
                                // Copies another instance's state into this one by serializing it
                                // and then deserializing the result over this object, instead of
                                // assigning fields one by one. Any value carried in the serialized
                                // form replaces the current one.
                                Serialization.Deserialize(this, Serialization.Serialize(value));
                            }
                    }
            }
        }

        [PrimaryKeyColumn]
        public int RacialProfileSearchId
        {
            get
            {
                return _RacialProfileSearchId;
            }
            set
            {
                // The equality check keeps OnPropertyChanged from firing when the same id is
                // assigned again. The other setters follow the same pattern.
                if (_RacialProfileSearchId != value)
                    {
                        _RacialProfileSearchId = value;
                        OnPropertyChanged(RACIAL_PROFILE_SEARCH_ID);
                    }
            }
        }

        /// <summary>
        /// Declares a one-to-many link: each GroupedParameter's OwnerId refers to this object's
        /// RacialProfileSearchId. The setter is private, and the list is created in the
        /// constructor, so it is never null after construction.
        /// </summary>
        [RelatedColumn(PrimaryKeyDeclaringType = typeof(RacialProfileSearch), PrimaryKeyName = RACIAL_PROFILE_SEARCH_ID, ForeignKeyDeclaringType = typeof(GroupedParameter), ForeignKeyName = OWNER_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<GroupedParameter> ParameterGroup { get; private set; }

        public RacialProfile RacialProfile
        {
            get
            {
                return _RacialProfile;
            }
            set
            {
                // object.Equals treats two nulls as equal and otherwise uses RacialProfile's own
                // Equals, so reassigning an equal parent raises no event.
                if (!object.Equals(_RacialProfile, value))
                    {
                        _RacialProfile = value;
                        OnPropertyChanged(RACIAL_PROFILE);
                    }
            }
        }

        /// <summary>
        /// The attribute ties this column to Parameter.ParameterId and names SearchType as the
        /// object property that exposes the resolved value.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = SEARCH_TYPE_PARAMETER_ID, ObjectName = SEARCH_TYPE)]
        public int SearchTypeParameterId
        {
            get
            {
                return _SearchTypeParameterId;
            }
            set
            {
                if (_SearchTypeParameterId != value)
                    {
                        _SearchTypeParameterId = value;
                        OnPropertyChanged(SEARCH_TYPE_PARAMETER_ID);
                        // SearchType is computed from the id and has no backing field of its own,
                        // so it is announced here as well. Without this, anything bound to
                        // SearchType would keep showing the old value.
                        OnPropertyChanged(SEARCH_TYPE);
                    }
            }
        }

        [ParameterCategory("SearchTypes")]
        public IParameter SearchType
        {
            get
            {
                // The lookup runs on every read. With the default id of 0, it asks the cache for
                // parameter 0.
                return ParameterCache.Default.Lookup((int)SearchTypeParameterId);
            }
            set
            {
                // Null is rejected here because the id is a non-nullable int. The other parameter
                // setters instead turn null into a null id.
                if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                // Assigning through the id property, not the field, is what raises both change
                // notifications.
                SearchTypeParameterId = value.ParameterId;
            }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = SEARCH_REASON_PARAMETER_ID, ObjectName = SEARCH_REASON)]
        public int? SearchReasonParameterId
        {
            get
            {
                return _SearchReasonParameterId;
            }
            set
            {
                if (_SearchReasonParameterId != value)
                    {
                        _SearchReasonParameterId = value;
                        OnPropertyChanged(SEARCH_REASON_PARAMETER_ID);
                        OnPropertyChanged(SEARCH_REASON);
                    }
            }
        }

        /// <summary>
        /// The attribute names the parameter list the value is drawn from. Category1 to Category5
        /// below follow the same id/object pattern, each with its own list name.
        /// </summary>
        [ParameterCategory("SearchReasons")]
        public IParameter SearchReason
        {
            get
            {
                // When no id is set, the getter returns null directly and does not ask the cache.
                return SearchReasonParameterId.HasValue ? ParameterCache.Default.Lookup((int)SearchReasonParameterId) : null;
            }
            set
            {
                // Assigning null clears the id. A non-null value stores its ParameterId, and the
                // change goes through the id setter so both events fire.
                SearchReasonParameterId = value != null ? value.ParameterId : (int?)null;
            }
        }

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
                        OnPropertyChanged(CATEGORY1_PARAMETER_ID);
                        OnPropertyChanged(CATEGORY1);
                    }
            }
        }

        [ParameterCategory("RacialProfileSearchCategories1")]
        public IParameter Category1
        {
            get
            {
                return Category1ParameterId.HasValue ? ParameterCache.Default.Lookup((int)Category1ParameterId) : null;
            }
            set
            {
                Category1ParameterId = value != null ? value.ParameterId : (int?)null;
            }
        }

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
                        OnPropertyChanged(CATEGORY2_PARAMETER_ID);
                        OnPropertyChanged(CATEGORY2);
                    }
            }
        }

        [ParameterCategory("RacialProfileSearchCategories2")]
        public IParameter Category2
        {
            get
            {
                return Category2ParameterId.HasValue ? ParameterCache.Default.Lookup((int)Category2ParameterId) : null;
            }
            set
            {
                Category2ParameterId = value != null ? value.ParameterId : (int?)null;
            }
        }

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
                        OnPropertyChanged(CATEGORY3_PARAMETER_ID);
                        OnPropertyChanged(CATEGORY3);
                    }
            }
        }

        [ParameterCategory("RacialProfileSearchCategories3")]
        public IParameter Category3
        {
            get
            {
                return Category3ParameterId.HasValue ? ParameterCache.Default.Lookup((int)Category3ParameterId) : null;
            }
            set
            {
                Category3ParameterId = value != null ? value.ParameterId : (int?)null;
            }
        }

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
                        OnPropertyChanged(CATEGORY4_PARAMETER_ID);
                        OnPropertyChanged(CATEGORY4);
                    }
            }
        }

        [ParameterCategory("RacialProfileSearchCategories4")]
        public IParameter Category4
        {
            get
            {
                return Category4ParameterId.HasValue ? ParameterCache.Default.Lookup((int)Category4ParameterId) : null;
            }
            set
            {
                Category4ParameterId = value != null ? value.ParameterId : (int?)null;
            }
        }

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
                        OnPropertyChanged(CATEGORY5_PARAMETER_ID);
                        OnPropertyChanged(CATEGORY5);
                    }
            }
        }

        [ParameterCategory("RacialProfileSearchCategories5")]
        public IParameter Category5
        {
            get
            {
                return Category5ParameterId.HasValue ? ParameterCache.Default.Lookup((int)Category5ParameterId) : null;
            }
            set
            {
                Category5ParameterId = value != null ? value.ParameterId : (int?)null;
            }
        }

        /// <summary>
        /// The 50-character limit is declared only as an annotation. The setter does not enforce
        /// it, so a longer string is stored until something validates the annotation.
        /// </summary>
        [Column]
        [StringLength(50)]
        public string SearchDuration
        {
            get
            {
                return _SearchDuration;
            }
            set
            {
                // The string != operator compares contents, so assigning an equal string from a
                // different instance raises no event.
                if (_SearchDuration != value)
                    {
                        _SearchDuration = value;
                        OnPropertyChanged(SEARCH_DURATION);
                    }
            }
        }

        [Column]
        public bool? IsConsentRequested
        {
            get
            {
                return _IsConsentRequested;
            }
            set
            {
                // With nullable bools, null and false count as different, so changing from null to
                // false raises an event.
                if (_IsConsentRequested != value)
                    {
                        _IsConsentRequested = value;
                        OnPropertyChanged(IS_CONSENT_REQUESTED);
                    }
            }
        }

        [Column]
        public bool? IsConsentGiven
        {
            get
            {
                return _IsConsentGiven;
            }
            set
            {
                if (_IsConsentGiven != value)
                    {
                        _IsConsentGiven = value;
                        OnPropertyChanged(IS_CONSENT_GIVEN);
                    }
            }
        }

        [Column]
        public bool? IsConducted
        {
            get
            {
                return _IsConducted;
            }
            set
            {
                if (_IsConducted != value)
                    {
                        _IsConducted = value;
                        OnPropertyChanged(IS_CONDUCTED);
                    }
            }
        }

        [Column]
        public bool? IsContraband
        {
            get
            {
                return _IsContraband;
            }
            set
            {
                if (_IsContraband != value)
                    {
                        _IsContraband = value;
                        OnPropertyChanged(IS_CONTRABAND);
                    }
            }
        }

        [Column]
        [StringLength(50)]
        public string ContrabandAmount
        {
            get
            {
                return _ContrabandAmount;
            }
            set
            {
                if (_ContrabandAmount != value)
                    {
                        _ContrabandAmount = value;
                        OnPropertyChanged(CONTRABAND_AMOUNT);
                    }
            }
        }

        /// <summary>
        /// Same as calling the TemplateParts constructor with TemplateParts.None.
        /// </summary>
        public RacialProfileSearch()
            : this(TemplateParts.None)
        {
        }

        /// <summary>
        /// Whatever templateParts is, the constructor adds exactly one GroupedParameter, built with
        /// the same templateParts. Even with None, a new instance starts with one entry in
        /// ParameterGroup.
        /// </summary>
        public RacialProfileSearch(TemplateParts templateParts)
        {
            // Create lists.
            ParameterGroup = new GroupedParameterCollection(this);

            // Add collection items based on template parts.
            ParameterGroup.Add(
                new GroupedParameter(templateParts)
            );
        }


        /// <summary>
        /// An id of 0 counts as no key: for example, RacialProfileSearchId 0 gives null, and 42
        /// gives a boxed 42.
        /// </summary>
        protected override object PKeyValue
        {
            get
            {
                return _RacialProfileSearchId != default(int) ? (object)_RacialProfileSearchId : null;
            }
            set
            {
                // Setting null gives 0. A boxed int goes through unchanged. Any other boxed type
                // throws InvalidCastException when unboxed to int?.
                RacialProfileSearchId = (int?)value ?? default(int);
            }
        }

        /// <summary>
        /// Writes raw backing fields in a fixed order, with the parameter ids and not their
        /// resolved objects, before the base class's elements. The RacialProfile parent is not
        /// written.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(RACIAL_PROFILE_SEARCH_ID, _RacialProfileSearchId);
            writer.AddItem(PARAMETER_GROUP, ParameterGroup);
            writer.AddItem(SEARCH_TYPE_PARAMETER_ID, _SearchTypeParameterId);
            writer.AddItem(SEARCH_REASON_PARAMETER_ID, _SearchReasonParameterId);
            writer.AddItem(CATEGORY1_PARAMETER_ID, _Category1ParameterId);
            writer.AddItem(CATEGORY2_PARAMETER_ID, _Category2ParameterId);
            writer.AddItem(CATEGORY3_PARAMETER_ID, _Category3ParameterId);
            writer.AddItem(CATEGORY4_PARAMETER_ID, _Category4ParameterId);
            writer.AddItem(CATEGORY5_PARAMETER_ID, _Category5ParameterId);
            writer.AddItem(SEARCH_DURATION, _SearchDuration);
            writer.AddItem(IS_CONSENT_REQUESTED, _IsConsentRequested);
            writer.AddItem(IS_CONSENT_GIVEN, _IsConsentGiven);
            writer.AddItem(IS_CONDUCTED, _IsConducted);
            writer.AddItem(IS_CONTRABAND, _IsContraband);
            writer.AddItem(CONTRABAND_AMOUNT, _ContrabandAmount);
            base.WriteXml(writer);
        }

        /// <summary>
        /// Handles one element per call, chosen by its name. It assigns backing fields directly, so
        /// loading raises no OnPropertyChanged. Element names not matched here go to the base
        /// class.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
                {
                case RACIAL_PROFILE_SEARCH_ID:
                    _RacialProfileSearchId = reader.ReadElementContentAsInt();
                    break;
                case PARAMETER_GROUP:
                    // Clearing first makes the loaded group replace the current list, including
                    // the item the constructor added, rather than being appended to it.
                    ParameterGroup.Clear();
                    ParameterGroup.AddRange(reader.ReadElementContentAsEnumerable<GroupedParameter>());
                    break;
                case SEARCH_TYPE_PARAMETER_ID:
                    _SearchTypeParameterId = reader.ReadElementContentAsInt();
                    break;
                case SEARCH_REASON_PARAMETER_ID:
                    // An element that is present always yields a non-null id. An absent element
                    // leaves the field as it was, so null survives only when the element is
                    // missing.
                    _SearchReasonParameterId = reader.ReadElementContentAsInt();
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
                case SEARCH_DURATION:
                    _SearchDuration = reader.ReadElementContentAsString();
                    break;
                case IS_CONSENT_REQUESTED:
                    // Each flag is handled like the ids: a present element sets true or false, and
                    // an absent one leaves the current value.
                    _IsConsentRequested = reader.ReadElementContentAsBool();
                    break;
                case IS_CONSENT_GIVEN:
                    _IsConsentGiven = reader.ReadElementContentAsBool();
                    break;
                case IS_CONDUCTED:
                    _IsConducted = reader.ReadElementContentAsBool();
                    break;
                case IS_CONTRABAND:
                    _IsContraband = reader.ReadElementContentAsBool();
                    break;
                case CONTRABAND_AMOUNT:
                    _ContrabandAmount = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
                }
        }

        /// <summary>
        /// The print form writes the resolved IParameter objects, each looked up through the cache,
        /// where WriteXml writes ids. The primary key and the scalar fields are still written as
        /// raw values.
        /// </summary>
        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(RACIAL_PROFILE_SEARCH_ID, _RacialProfileSearchId);
            writer.AddPrintItem(PARAMETER_GROUP, ParameterGroup);
            writer.AddPrintItem(SEARCH_TYPE, SearchType);
            writer.AddPrintItem(SEARCH_REASON, SearchReason);
            writer.AddPrintItem(CATEGORY1, Category1);
            writer.AddPrintItem(CATEGORY2, Category2);
            writer.AddPrintItem(CATEGORY3, Category3);
            writer.AddPrintItem(CATEGORY4, Category4);
            writer.AddPrintItem(CATEGORY5, Category5);
            writer.AddItem(SEARCH_DURATION, _SearchDuration);
            writer.AddItem(IS_CONSENT_REQUESTED, _IsConsentRequested);
            writer.AddItem(IS_CONSENT_GIVEN, _IsConsentGiven);
            writer.AddItem(IS_CONDUCTED, _IsConducted);
            writer.AddItem(IS_CONTRABAND, _IsContraband);
            writer.AddItem(CONTRABAND_AMOUNT, _ContrabandAmount);
            base.WritePrintXml(writer);
        }

        /// <summary>
        /// Goes through the RacialProfile property, so attaching a different parent raises its
        /// change event, and reattaching an equal one does not.
        /// </summary>
        void IChildOf<RacialProfile>.SetParent(RacialProfile value)
        {
            this.RacialProfile = value;
        }

        /// <summary>
        /// Same as the parameterless constructor: the result has one GroupedParameter built with
        /// TemplateParts.None.
        /// </summary>
        public static RacialProfileSearch GetTemplate()
        {
            return new RacialProfileSearch(TemplateParts.None);
        }

        /// <summary>
        /// Passes templateParts straight to the constructor, which uses it only for the single
        /// GroupedParameter it adds.
        /// </summary>
        public static RacialProfileSearch GetTemplate(TemplateParts templateParts)
        {
            return new RacialProfileSearch(templateParts);
        }

        /// <summary>
        /// Static column handles for building query conditions against this table. Each getter
        /// calls Table&lt;RacialProfileSearch&gt;.Field again on every access rather than caching
        /// the result.
        /// </summary>
        public class Where
        {
            public static Field RacialProfileSearchId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(RACIAL_PROFILE_SEARCH_ID);
                }
            }

            public static Field SearchTypeParameterId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(SEARCH_TYPE_PARAMETER_ID);
                }
            }

            public static Field SearchReasonParameterId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(SEARCH_REASON_PARAMETER_ID);
                }
            }

            public static Field Category1ParameterId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(CATEGORY1_PARAMETER_ID);
                }
            }

            public static Field Category2ParameterId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(CATEGORY2_PARAMETER_ID);
                }
            }

            public static Field Category3ParameterId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(CATEGORY3_PARAMETER_ID);
                }
            }

            public static Field Category4ParameterId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(CATEGORY4_PARAMETER_ID);
                }
            }

            public static Field Category5ParameterId
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(CATEGORY5_PARAMETER_ID);
                }
            }

            public static Field SearchDuration
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(SEARCH_DURATION);
                }
            }

            public static Field IsConsentRequested
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(IS_CONSENT_REQUESTED);
                }
            }

            public static Field IsConsentGiven
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(IS_CONSENT_GIVEN);
                }
            }

            public static Field IsConducted
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(IS_CONDUCTED);
                }
            }

            public static Field IsContraband
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(IS_CONTRABAND);
                }
            }

            public static Field ContrabandAmount
            {
                get
                {
                    return Table<RacialProfileSearch>.Field(CONTRABAND_AMOUNT);
                }
            }
                        
            /// <summary>
            /// ModifiedBy, ModifiedDate and Active use literal column names. No property or
            /// constant in this class matches them, unlike the handles above.
            /// </summary>
            public static Field ModifiedBy {
                get {
                    return Table<RacialProfileSearch>.Field("ModifiedBy");
                }
            }

            public static Field ModifiedDate {
                get {
                    return Table<RacialProfileSearch>.Field("ModifiedDate");
                }
            }

            public static Field Active {
                get {
                    return Table<RacialProfileSearch>.Field("Active");
                }
            }
        }
    }
}
