/*
 * Represents one parameter row as a data-framework entity: an integer primary key, a category and
 * a key, plus text, description and sort order held as localized values. Setters raise change
 * notification only when a value really changes, and the localized ones go through a separate
 * notification method and lazily built listener wrappers. Equality and hashing go by ParameterId
 * alone, while ordering goes by category, then sort order, then key. WriteXml and WritePrintXml
 * emit the fields before the base data, and SetValueFromXml reads them back element by element,
 * passing unknown elements to the base. The nested Where class exposes query fields per column,
 * including language-suffixed localized columns.
 */
using System;
using System.ComponentModel;
using System.Xml;

using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities.Localization;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    [TypeConverter(typeof(ParameterTypeConverter))]
    public class Parameter
        : DataFrameworkObject, IParameter
    {

        #region Variables

        /// <summary>
        /// These are column and XML element names. PARAMETER_ID is internal so other types in the
        /// assembly can use it, and the rest are private. The _en, _es and _fr names appear only in
        /// Where, while XML and change notification use the base names.
        /// </summary>
        internal const string PARAMETER_ID = "ParameterId";
        private const string CATEGORY = "Category";
        private const string KEY = "Key";
        private const string TEXT = "Text";
        private const string TEXT_EN = "Text_en";
        private const string TEXT_ES = "Text_es";
        private const string TEXT_FR = "Text_fr";
        private const string DESCRIPTION = "Description";
        private const string DESCRIPTION_EN = "Description_en";
        private const string DESCRIPTION_ES = "Description_es";
        private const string DESCRIPTION_FR = "Description_fr";
        private const string SORT_ORDER = "SortOrder";
        private const string SORT_ORDER_EN = "SortOrder_en";
        private const string SORT_ORDER_ES = "SortOrder_es";
        private const string SORT_ORDER_FR = "SortOrder_fr";

        /// <summary>
        /// These are built on first access by the Localized* properties and stay null until then.
        /// </summary>
        private LocalizedListener<string> _LocalizedDescription;
        private LocalizedListener<int?> _LocalizedSortOrder;
        private LocalizedListener<string> _LocalizedText;

        private int _ParameterId;
        private string _Category;
        private string _Key;

        #endregion

        #region Properties

        public ILocalized<string> LocalizedDescription
        {
            get
            {
                // On first read this wraps the _Description object as it stands at that moment,
                // together with the DESCRIPTION name and OnPropertyChanged<Parameter> as the
                // callback. Later reads return the same listener.
                if (_LocalizedDescription == null)
                {
                    _LocalizedDescription = new LocalizedListener<string>(_Description, DESCRIPTION, OnPropertyChanged<Parameter>);
                }

                return _LocalizedDescription;
            }
        }

        public ILocalized<int?> LocalizedSortOrder
        {
            get
            {
                // This follows the same lazy pattern as LocalizedDescription, over _SortOrder and
                // SORT_ORDER.
                if (_LocalizedSortOrder == null)
                {
                    _LocalizedSortOrder = new LocalizedListener<int?>(_SortOrder, SORT_ORDER, OnPropertyChanged<Parameter>);
                }

                return _LocalizedSortOrder;
            }
        }

        public ILocalized<string> LocalizedText
        {
            get
            {
                // This follows the same lazy pattern as LocalizedDescription, over _Text and TEXT.
                if (_LocalizedText == null)
                {
                    _LocalizedText = new LocalizedListener<string>(_Text, TEXT, OnPropertyChanged<Parameter>);
                }

                return _LocalizedText;
            }
        }

        #endregion

        #region IComparable

        /// <summary>
        /// Ordering is by Category (ordinal, case-insensitive), then SortOrder with null treated as
        /// 0, then Key (ordinal, case-insensitive). For example, ("Fees", null, "b") against
        /// ("fees", 0, "a") ties on category and on sort order, so "b" after "a" gives a positive
        /// result. A null other sorts before this instance.
        /// </summary>
        public int CompareTo(IParameter other)
        {
            if (object.ReferenceEquals(this, other))
                return 0;

            if (object.ReferenceEquals(other, null))
                return 1;

            int result = StringComparer.OrdinalIgnoreCase.Compare(Category, other.Category);

            if (result == 0)
                result = (SortOrder ?? 0).CompareTo(other.SortOrder ?? 0);

            if (result == 0)
                result = StringComparer.OrdinalIgnoreCase.Compare(Key, other.Key);

            return result;
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Equality rests on ParameterId only, so two instances with the same id are equal even
        /// when their other fields differ. This matches GetHashCode, which hashes the same id.
        /// </summary>
        public bool Equals(IParameter other)
        {
            if (object.ReferenceEquals(this, other))
                return true;

            if (object.ReferenceEquals(other, null))
                return false;

            return ParameterId == other.ParameterId;
        }

        public override bool Equals(object obj)
        {
            // An object that is not an IParameter becomes null through "as", so the result is
            // false.
            return Equals(obj as IParameter);
        }

        public override int GetHashCode()
        {
            return ParameterId.GetHashCode();
        }

        public static bool operator ==(Parameter parameter1, Parameter parameter2)
        {
            // ReferenceEquals is used so the null checks do not recurse into this operator. Two
            // nulls are equal, and one null against a non-null is not.
            if (object.ReferenceEquals(parameter1, null))
                return object.ReferenceEquals(parameter2, null);

            if (object.ReferenceEquals(parameter2, null))
                return false;

            return parameter1.Equals((IParameter)parameter2);
        }

        public static bool operator !=(Parameter parameter1, Parameter parameter2)
        {
            return !(parameter1 == parameter2);
        }

        #endregion

        #region Public Properties

        [PrimaryKeyColumn]
        public int ParameterId
        {
            get
            {
                return _ParameterId;
            }
            set
            {
                // Notification fires only on a real change, so assigning the same id raises
                // nothing.
                if (_ParameterId != value)
                {
                    _ParameterId = value;
                    OnPropertyChanged<Parameter>(PARAMETER_ID);
                }
            }
        }


        [Supporting.Attributes.Column]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Category
        {
            get
            {
                return _Category;
            }
            set
            {
                if (_Category != value)
                {
                    _Category = value;
                    OnPropertyChanged<Parameter>(CATEGORY);
                }
            }
        }


        [Supporting.Attributes.Column]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Key
        {
            get
            {
                return _Key;
            }
            set
            {
                if (_Key != value)
                {
                    _Key = value;
                    OnPropertyChanged<Parameter>(KEY);
                }
            }
        }

        [Supporting.Attributes.Column]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        [Localizable(true)]
        public string Text
        {
            get
            {
                // _Text comes from a field initializer, which runs before any constructor body, so
                // it is already set when this getter first runs.
                return _Text.Value;
            }
            set
            {
                if (_Text.Value != value)
                {
                    _Text.Value = value;
                    // Localized properties notify through OnLocalizedPropertyChanged with the base
                    // name rather than through OnPropertyChanged.
                    OnLocalizedPropertyChanged<Parameter>(TEXT);
                }
            }
        }

        [Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.Column]
        [System.ComponentModel.DataAnnotations.StringLength(1000)]
        [Localizable(true)]
        public string Description
        {
            get
            {
                return _Description.Value;
            }
            set
            {
                if (_Description.Value != value)
                {
                    _Description.Value = value;
                    OnLocalizedPropertyChanged<Parameter>(DESCRIPTION);
                }
            }
        }

        [Supporting.Attributes.Column]
        [Localizable(true)]
        public int? SortOrder
        {
            get
            {
                return _SortOrder.Value;
            }
            set
            {
                // The nullable comparison treats null and 0 as different, so moving from null to 0
                // raises a notification.
                if (_SortOrder.Value != value)
                {
                    _SortOrder.Value = value;
                    OnLocalizedPropertyChanged<Parameter>(SORT_ORDER);
                }
            }
        }

        #endregion



        #region Public Constructors

        /// <summary>
        /// The default constructor delegates to the TemplateParts constructor with
        /// TemplateParts.None.
        /// </summary>
        public Parameter()
            : this(TemplateParts.None)
        {
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Field initializers run before constructor bodies whatever their position in the class,
        /// so these three objects exist by the time either constructor finishes.
        /// </summary>
        private ILocalized<string> _Text = new Localized<string>();
        private ILocalized<string> _Description = new Localized<string>();
        private ILocalized<int?> _SortOrder = new Localized<int?>();

        #endregion

        #region Public Constructors

        public Parameter(TemplateParts templateParts)
        {
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// The getter maps an id of 0 to null: id 42 yields boxed 42, and id 0 yields null. The
        /// setter turns null back into 0 and goes through ParameterId, so a change still notifies.
        /// </summary>
        protected override object PKeyValue
        {
            get
            {
                return _ParameterId != default(int) ? (object)_ParameterId : null;
            }
            set
            {
                ParameterId = ((int?)value) ?? default(int);
            }
        }

        #endregion

        #region Public Methods

        #endregion

        #region Protected Methods

        protected override void WriteXml(XmlWriter writer)
        {
            // Plain fields are written first, then localized ones, then the base data. The element
            // names match the cases in SetValueFromXml, so the output reads back.
            writer.AddItem(PARAMETER_ID, _ParameterId);
            writer.AddItem(CATEGORY, _Category);
            writer.AddItem(KEY, _Key);
            writer.AddLocalizedItem(TEXT, _Text);
            writer.AddLocalizedItem(DESCRIPTION, _Description);
            writer.AddLocalizedItem(SORT_ORDER, _SortOrder);

            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // The method dispatches on the name of the element the reader currently sits on.
            switch (reader.Name)
            {
                case PARAMETER_ID:
                    _ParameterId = reader.ReadElementContentAsInt();
                    break;
                case CATEGORY:
                    _Category = reader.ReadElementContentAsString();
                    break;
                case KEY:
                    _Key = reader.ReadElementContentAsString();
                    break;
                default:
                    // The && chain stops at the first reader call that returns true, and the
                    // fields are passed by ref so that call can replace them. Only when none of
                    // TEXT, DESCRIPTION or SORT_ORDER matched does the base class handle the
                    // element.
                    if (!reader.TryReadElementContentAsLocalized(TEXT, ref _Text) &&
                        !reader.TryReadElementContentAsLocalized(DESCRIPTION, ref _Description) &&
                        !reader.TryReadElementContentAsLocalized(SORT_ORDER, ref _SortOrder))
                    {
                        base.SetValueFromXml(reader);
                    }
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            // This writes the same items as WriteXml but finishes with base.WritePrintXml instead.
            writer.AddItem(PARAMETER_ID, _ParameterId);
            writer.AddItem(CATEGORY, _Category);
            writer.AddItem(KEY, _Key);
            writer.AddLocalizedItem(TEXT, _Text);
            writer.AddLocalizedItem(DESCRIPTION, _Description);
            writer.AddLocalizedItem(SORT_ORDER, _SortOrder);

            base.WritePrintXml(writer);
        }

        public static Parameter GetTemplate()
        {
            // This overload is equivalent to GetTemplate(TemplateParts.None) and to new
            // Parameter().
            return new Parameter(TemplateParts.None);
        }

        public static Parameter GetTemplate(TemplateParts templateParts)
        {
            return new Parameter(templateParts);
        }

        #endregion

        #region Public Classes

        /// <summary>
        /// Each static accessor returns an Xsql field of the Parameter table for one column, for
        /// use in queries. Localized columns are exposed once per language suffix rather than under
        /// their base name.
        /// </summary>
        public class Where
        {
            public static Supporting.Xsql.Field ParameterId
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(PARAMETER_ID);
                }
            }
            public static Supporting.Xsql.Field Category
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(CATEGORY);
                }
            }
            public static Supporting.Xsql.Field Key
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(KEY);
                }
            }
            public static Supporting.Xsql.Field Text_en
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(TEXT_EN);
                }
            }
            public static Supporting.Xsql.Field Text_es
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(TEXT_ES);
                }
            }
            public static Supporting.Xsql.Field Text_fr
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(TEXT_FR);
                }
            }
            public static Supporting.Xsql.Field Description_en
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(DESCRIPTION_EN);
                }
            }
            public static Supporting.Xsql.Field Description_es
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(DESCRIPTION_ES);
                }
            }
            public static Supporting.Xsql.Field Description_fr
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(DESCRIPTION_FR);
                }
            }
            public static Supporting.Xsql.Field SortOrder_en
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(SORT_ORDER_EN);
                }
            }
            public static Supporting.Xsql.Field SortOrder_es
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(SORT_ORDER_ES);
                }
            }
            public static Supporting.Xsql.Field SortOrder_fr
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field(SORT_ORDER_FR);
                }
            }
            public static Supporting.Xsql.Field ModifiedBy
            {
                get
                {
                    // These three columns are named by literal strings rather than by constants of
                    // this class.
                    return Supporting.Xsql.Table<Parameter>.Field("ModifiedBy");
                }
            }
            public static Supporting.Xsql.Field ModifiedDate
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field("ModifiedDate");
                }
            }
            public static Supporting.Xsql.Field Active
            {
                get
                {
                    return Supporting.Xsql.Table<Parameter>.Field("Active");
                }
            }
        }

        #endregion
    }
}
