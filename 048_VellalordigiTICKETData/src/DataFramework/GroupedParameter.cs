/*
 * Holds one row that links an owner key, a group key and a parameter key. Each setter reports a
 * change only when the value really differs. The same four fields travel three ways: WriteXml and
 * WritePrintXml emit them before the base class's items, and SetValueFromXml reads them back by
 * element name, passing any other name to the base. SetParent copies the parent's key into
 * OwnerId, Parameter resolves the parameter key through ParameterCache.Default, and the nested
 * Where class hands out query fields by column name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// A parameter picked for a group on its owner (a racial profile, a stop, a search): the owner's
    /// key, the group key and the chosen parameter.
    /// </summary>
    public class GroupedParameter : DataFrameworkObject, IChildOf<IDataFramework>
    {
        /// <summary>
        /// Internal, so other code in the assembly can use it. Each constant names the property in
        /// the change call, the XML element and the Where column, so editing one string renames all
        /// three together.
        /// </summary>
        internal const string GROUPED_PARAMETER_ID = "GroupedParameterId";
        private const string OWNER_ID = "OwnerId";
        private const string GROUP_KEY = "GroupKey";
        private const string PARAMETER_ID = "ParameterId";

        /// <summary>
        /// SetValueFromXml writes these fields directly and skips the setters, so loading from XML
        /// raises no change notifications.
        /// </summary>
        private int _GroupedParameterId;
        private int _OwnerId;
        private string _GroupKey;
        private int _ParameterId;

        [PrimaryKeyColumn]
        public int GroupedParameterId
        {
            get { return _GroupedParameterId; }
            // The inequality check stops a repeated assignment of the same key from reporting a
            // change.
            set { if (_GroupedParameterId != value) { _GroupedParameterId = value; OnPropertyChanged<GroupedParameter>(GROUPED_PARAMETER_ID); } }
        }

        [Column]
        public int OwnerId
        {
            get { return _OwnerId; }
            set { if (_OwnerId != value) { _OwnerId = value; OnPropertyChanged<GroupedParameter>(OWNER_ID); } }
        }

        [Column]
        public string GroupKey
        {
            get { return _GroupKey; }
            // String inequality compares contents, so assigning an equal string reports nothing,
            // while null to an empty string does count as a change.
            set { if (_GroupKey != value) { _GroupKey = value; OnPropertyChanged<GroupedParameter>(GROUP_KEY); } }
        }

        /// <summary>
        /// Ties this column to Parameter's ParameterId under the object name Parameter, which
        /// matches the Parameter property below.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "ParameterId", ObjectName = "Parameter")]
        public int ParameterId
        {
            get { return _ParameterId; }
            set { if (_ParameterId != value) { _ParameterId = value; OnPropertyChanged<GroupedParameter>(PARAMETER_ID); } }
        }

        public GroupedParameter()
            : this(TemplateParts.None)
        {
        }

        public GroupedParameter(TemplateParts templateParts)
        {
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _GroupedParameterId == 0 ? null : (object)_GroupedParameterId; }
            // Null becomes 0, the unsaved marker. Any other value must be a boxed int, because
            // unboxing another boxed type such as long to int? throws InvalidCastException.
            set { GroupedParameterId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(GROUPED_PARAMETER_ID, _GroupedParameterId);
            writer.AddItem(OWNER_ID, _OwnerId);
            writer.AddItem(GROUP_KEY, _GroupKey);
            writer.AddItem(PARAMETER_ID, _ParameterId);
            // The base items come after this class's own, so the element order is key, owner,
            // group, parameter, then whatever the base writes.
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Each matched case consumes its whole element. Unmatched names go to the base so its
            // own fields still load.
            switch (reader.Name)
            {
                case GROUPED_PARAMETER_ID:
                    _GroupedParameterId = reader.ReadElementContentAsInt();
                    break;
                case OWNER_ID:
                    _OwnerId = reader.ReadElementContentAsInt();
                    break;
                case GROUP_KEY:
                    _GroupKey = reader.ReadElementContentAsString();
                    break;
                case PARAMETER_ID:
                    _ParameterId = reader.ReadElementContentAsInt();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(GROUPED_PARAMETER_ID, _GroupedParameterId);
            writer.AddItem(OWNER_ID, _OwnerId);
            writer.AddItem(GROUP_KEY, _GroupKey);
            writer.AddItem(PARAMETER_ID, _ParameterId);
            base.WritePrintXml(writer);
        }

        public static GroupedParameter GetTemplate()
        {
            return new GroupedParameter(TemplateParts.None);
        }

        public static GroupedParameter GetTemplate(TemplateParts templateParts)
        {
            return new GroupedParameter(templateParts);
        }

        public IParameter Parameter
        {
            // No object is stored: every read asks the cache again, and a key of 0 returns null
            // without a lookup.
            get { return _ParameterId == 0 ? null : ParameterCache.Default.Lookup(_ParameterId); }
            // Goes through the ParameterId setter so the change is reported; null clears the key
            // to 0.
            set { ParameterId = value == null ? 0 : value.ParameterId; }
        }

        void IChildOf<IDataFramework>.SetParent(IDataFramework parent)
        {
            // A saved owner lends its key; an unsaved one leaves 0 for the server to fill in.
            OwnerId = parent == null ? 0 : (int)(parent.PrimaryKeyValue ?? 0);
        }

        public class Where
        {
            /// <summary>
            /// Each getter builds the field from the column name on every access, for use in query
            /// conditions the way Ordinance.SetActiveDateRangeFilter uses its own Where fields.
            /// </summary>
            public static Field GroupedParameterId { get { return Table<GroupedParameter>.Field(GROUPED_PARAMETER_ID); } }
            public static Field OwnerId { get { return Table<GroupedParameter>.Field(OWNER_ID); } }
            public static Field GroupKey { get { return Table<GroupedParameter>.Field(GROUP_KEY); } }
            public static Field ParameterId { get { return Table<GroupedParameter>.Field(PARAMETER_ID); } }
            /// <summary>
            /// No constants exist here for ModifiedBy, ModifiedDate and Active, so their column
            /// names are spelled out as literals.
            /// </summary>
            public static Field ModifiedBy { get { return Table<GroupedParameter>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<GroupedParameter>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<GroupedParameter>.Field("Active"); } }
        }
    }
}
