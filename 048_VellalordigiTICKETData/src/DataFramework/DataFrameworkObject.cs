using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// Base of every entity: the audit columns (ModifiedBy, ModifiedDate, Active), change tracking
    /// through OnPropertyChanged, the select filter a template carries to the server, and XML in
    /// which each class writes its own columns and hands the rest to its base.
    /// </summary>
    public abstract class DataFrameworkObject : IDataFramework
    {
        private const string MODIFIED_BY = "ModifiedBy";
        private const string MODIFIED_DATE = "ModifiedDate";
        private const string ACTIVE = "Active";
        private const string SELECT_FILTER = "SelectFilter";

        /// <summary>
        /// Every part this side may load; the server-only parts (approver, export items) are left
        /// out.
        /// </summary>
        public static readonly TemplateParts AllAvailableTemplateParts = TemplateParts.All & ~TemplateParts.AllServerOnly;

        /// <summary>
        /// The parts the field app asks for.
        /// </summary>
        public static readonly TemplateParts ClientTemplateParts = AllAvailableTemplateParts;

        private static Type[] _ServerLookupTypes;

        /// <summary>
        /// Lookups to reload when a row of the key type changes: a ticket book belongs to an
        /// officer, group users and filters to a group.
        /// </summary>
        public static readonly IDictionary<Type, List<Type>> LookupDependantTypes = new Dictionary<Type, List<Type>>
        {
            { typeof(TicketBook), new List<Type> { typeof(Officer) } },
            { typeof(GroupUser), new List<Type> { typeof(Group) } },
            { typeof(Filter), new List<Type> { typeof(Group) } },
        };

        private readonly HashSet<KeyValuePair<Type, string>> _ChangedProperties = new HashSet<KeyValuePair<Type, string>>();
        private bool? _Active;
        private int? _ModifiedBy;
        private DateTime _ModifiedDate;
        private SelectFilter _SelectFilter;

        /// <summary>
        /// The entity types the server keeps as lookups (every concrete entity marked
        /// IDataFrameworkServerLookup).
        /// </summary>
        public static IEnumerable<Type> ServerLookupTypes
        {
            get
            {
                return _ServerLookupTypes ?? (_ServerLookupTypes = typeof(DataFrameworkObject).Assembly.GetTypes()
                    .Where(x => !x.IsAbstract && typeof(DataFrameworkObject).IsAssignableFrom(x) && typeof(IDataFrameworkServerLookup).IsAssignableFrom(x))
                    .ToArray());
            }
        }

        /// <summary>
        /// The lookups the client loads from the server.
        /// </summary>
        public static IEnumerable<Type> LookupTypes
        {
            get { return ServerLookupTypes; }
        }

        /// <summary>
        /// A template for loading every row of a lookup type, with all the parts this side has.
        /// </summary>
        public static IDataFramework CreateLookupObjectTemplate([NotNull] Type objectType)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");

            return (IDataFramework)Activator.CreateInstance(objectType, AllAvailableTemplateParts);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [CoreColumn(ChangeTrackingIgnored = true)]
        public int? ModifiedBy
        {
            get { return _ModifiedBy; }
            set
            {
                if (_ModifiedBy != value)
                {
                    _ModifiedBy = value;
                    OnPropertyChanged<DataFrameworkObject>(MODIFIED_BY);
                }
            }
        }

        [CoreColumn(ChangeTrackingIgnored = true)]
        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
        }

        [CoreColumn]
        public bool? Active
        {
            get { return _Active; }
            set
            {
                if (_Active != value)
                {
                    _Active = value;
                    OnPropertyChanged<DataFrameworkObject>(ACTIVE);
                }
            }
        }

        /// <summary>
        /// Conditions and order a template adds to a select; created on first use.
        /// </summary>
        public SelectFilter SelectFilter
        {
            get { return _SelectFilter ?? (_SelectFilter = new SelectFilter()); }
        }

        public object PrimaryKeyValue
        {
            get { return PKeyValue; }
            set { PKeyValue = value; }
        }

        /// <summary>
        /// The key, or null while the row is unsaved.
        /// </summary>
        protected abstract object PKeyValue { get; set; }

        public bool IsChanged
        {
            get { return _ChangedProperties.Count > 0; }
        }

        public bool IsAnyChildChanged
        {
            get { return IsChanged || GetChildren().Any(x => x.IsAnyChildChanged); }
        }

        public IEnumerable<KeyValuePair<Type, string>> ChangedProperties
        {
            get { return _ChangedProperties.ToArray(); }
        }

        public void AcceptChanges()
        {
            _ChangedProperties.Clear();
            foreach (var child in GetChildren())
                child.AcceptChanges();
        }

        public void NotifyOfPropertyChange(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public void SetModifiedDate(DateTime value)
        {
            _ModifiedDate = value;
        }

        /// <summary>
        /// A localized column changed in one of its languages: recorded and raised as a change of
        /// the column.
        /// </summary>
        protected void OnLocalizedPropertyChanged<T>(string propertyName)
        {
            OnPropertyChanged<T>(propertyName);
        }

        /// <summary>
        /// Records the change against this object's type and raises PropertyChanged.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            _ChangedProperties.Add(new KeyValuePair<Type, string>(GetType(), propertyName));
            NotifyOfPropertyChange(propertyName);
        }

        /// <summary>
        /// Records the change against the declaring type T and raises PropertyChanged.
        /// </summary>
        protected void OnPropertyChanged<T>(string propertyName)
        {
            if (propertyName != MODIFIED_BY)
                _ChangedProperties.Add(new KeyValuePair<Type, string>(typeof(T), propertyName));
            NotifyOfPropertyChange(propertyName);
        }

        /// <summary>
        /// The entities this one holds, directly or in collections.
        /// </summary>
        private IEnumerable<IDataFramework> GetChildren()
        {
            foreach (var column in ColumnPropertyProvider.Default.GetItem(GetType()))
            {
                if (column.ColumnPropertyType == ColumnPropertyType.DataFramework)
                {
                    var child = column.GetValue(this) as IDataFramework;
                    if (child != null) yield return child;
                }
                else if (column.ColumnPropertyType == ColumnPropertyType.DataFrameworkCollection)
                {
                    var children = column.GetValue(this) as System.Collections.IEnumerable;
                    if (children != null)
                        foreach (var child in children.OfType<IDataFramework>())
                            yield return child;
                }
            }
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        void IXmlConvertiblePrint.WritePrintXml(XmlWriter writer)
        {
            WritePrintXml(writer);
        }

        protected virtual void WriteXml([NotNull] XmlWriter writer)
        {
            writer.AddItem(MODIFIED_BY, _ModifiedBy);
            if (_ModifiedDate != default(DateTime)) writer.AddItem(MODIFIED_DATE, _ModifiedDate);
            writer.AddItem(ACTIVE, _Active);
            if (_SelectFilter != null && _SelectFilter.HasValue)
            {
                // Wrapped like a field's table, so the filter reads back by its type name.
                writer.WriteStartElement(SELECT_FILTER);
                writer.AddItem((IXmlConvertible)_SelectFilter);
                writer.WriteEndElement();
            }
            WriteSpecialXml(writer);
        }

        protected virtual void WritePrintXml([NotNull] XmlWriter writer)
        {
            writer.AddItem(MODIFIED_BY, _ModifiedBy);
            if (_ModifiedDate != default(DateTime)) writer.AddItem(MODIFIED_DATE, _ModifiedDate);
            writer.AddItem(ACTIVE, _Active);
        }

        /// <summary>
        /// Columns only this side keeps (e.g. an incident's module state).
        /// </summary>
        protected virtual void WriteSpecialXml([NotNull] XmlWriter writer)
        {
        }

        protected virtual void SetValueFromXml([NotNull] XmlReader reader)
        {
            switch (reader.Name)
            {
                case MODIFIED_BY:
                    _ModifiedBy = reader.ReadElementContentAsInt();
                    break;
                case MODIFIED_DATE:
                    _ModifiedDate = reader.ReadElementContentAsDateTime();
                    break;
                case ACTIVE:
                    _Active = reader.ReadElementContentAsBoolean();
                    break;
                case SELECT_FILTER:
                    _SelectFilter = reader.ReadElementContentAs<SelectFilter>();
                    break;
                default:
                    SetSpecialValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Elements no class claims are passed over.
        /// </summary>
        protected virtual void SetSpecialValueFromXml([NotNull] XmlReader reader)
        {
            reader.Skip();
        }
    }
}
