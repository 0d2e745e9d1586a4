/*
 * Represents one membership row linking a group to a user, with an optional primary flag, as a
 * data-framework object. Property setters store a value only when it changes and then raise change
 * notifications by column name. The Group property is not stored but looked up from GroupId
 * through GroupCache.Default, so GroupId's setter also raises a change for Group. XML reading and
 * writing go field by field, and unknown elements are passed to the base class. The nested Where
 * class exposes the table's columns for building queries, and identity comes from GroupUserId,
 * which counts as unset while it is zero.
 */
#region Namespace Imports

using System;
using System.Linq.Expressions;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class GroupUser : DataFrameworkObject, IChildOf<IGroup>, IChildOf<IUser>, IEquatable<GroupUser>
    {
        #region Constructors

        public GroupUser()
            : this(TemplateParts.None)
        {
        }

        public GroupUser(TemplateParts templateParts)
        {
        }

        #endregion

        #region Constants

        internal const string GROUP_USER_ID = "GroupUserId";
        private const string GROUP_ID = "GroupId";
        private const string GROUP = "Group";
        private const string USER_ID = "UserId";
        private const string IS_PRIMARY = "IsPrimary";

        #endregion

        #region Fields

        private int _GroupUserId;
        private int _GroupId;
        private int _UserId;
        private bool? _IsPrimary;

        #endregion

        #region Nested Types

        /// <summary>
        /// Static accessors that resolve each column of the GroupUser table to a Field for query
        /// conditions; the last three name their columns by literal string rather than by a
        /// constant in this class.
        /// </summary>
        public class Where
        {
            #region Constructors

            public Where()
            {
            }

            #endregion

            #region Fields

            public static Field GroupUserId { get { return Table<GroupUser>.Field(GROUP_USER_ID); } }
            public static Field GroupId { get { return Table<GroupUser>.Field(GROUP_ID); } }
            public static Field UserId { get { return Table<GroupUser>.Field(USER_ID); } }
            public static Field IsPrimary { get { return Table<GroupUser>.Field(IS_PRIMARY); } }
            public static Field ModifiedBy { get { return Table<GroupUser>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<GroupUser>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<GroupUser>.Field("Active"); } }

            #endregion
        }

        #endregion

        #region Properties

        [PrimaryKeyColumn]
        public int GroupUserId
        {
            get { return _GroupUserId; }
            set
            {
                // Equal values return early, so assigning the same value raises no change
                // notification.
                if (_GroupUserId != value)
                {
                    _GroupUserId = value;
                    this.OnPropertyChanged(GROUP_USER_ID);
                }
            }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof (Group), PrimaryKeyName = GROUP_ID,
             ForeignKeyName = GROUP_ID, ObjectName = GROUP)]
        public int GroupId
        {
            get { return _GroupId; }
            set
            {
                if (_GroupId != value)
                {
                    _GroupId = value;
                    this.OnPropertyChanged(GROUP_ID);
                    // Group is computed from GroupId, so listeners watching Group are told that it
                    // changed too.
                    this.OnPropertyChanged(GROUP);
                }
            }
        }

        public IGroup Group
        {
            // Resolved through the shared group cache on every read of a set id, so it always
            // follows the current GroupId.
            get { return _GroupId > 0 ? GroupCache.Default.Lookup(_GroupId) : null; }
            set
            {
                // A null group is rejected rather than mapped to id 0.
                if (value == null)
                    throw new ArgumentNullException("value");

                // Assigning through GroupId keeps the change check and both notifications.
                GroupId = value.GroupId;
            }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof (User), PrimaryKeyName = USER_ID,
              ForeignKeyName = USER_ID, ChangeTrackingIgnored = true)]
        public int UserId
        {
            get { return _UserId; }
            set
            {
                if (_UserId != value)
                {
                    _UserId = value;
                    this.OnPropertyChanged(USER_ID);
                }
            }
        }

        [Column]
        public bool? IsPrimary
        {
            get { return _IsPrimary; }
            set
            {
                if (_IsPrimary != value)
                {
                    _IsPrimary = value;
                    this.OnPropertyChanged(IS_PRIMARY);
                }
            }
        }

        #endregion

        #region Methods

        public static GroupUser GetTemplate()
        {
            return new GroupUser(TemplateParts.None);
        }

        public static GroupUser GetTemplate(TemplateParts templateParts)
        {
            return new GroupUser(templateParts);
        }

        /// <summary>
        /// Unsaved rows (GroupUserId 0) are compared by content: both must be unsaved and share
        /// GroupId, UserId and Active. Saved rows are compared by GroupUserId alone, so a row with
        /// id 7 equals another row with id 7 even if their other columns differ, and a saved row
        /// never equals an unsaved one.
        /// </summary>
        public bool Equals(GroupUser other)
        {
            var equals = false;

            if (other != null)
            {
                if (GroupUserId == 0)
                {
                    equals = other.GroupUserId == 0 && other.GroupId == GroupId && other.UserId == UserId && other.Active == Active;
                }
                else
                {
                    equals =
                        GroupUserId == other.GroupUserId;
                }
            }

            return equals;
        }

        /// <summary>
        /// Writes the key field directly, bypassing the setter, so no change notification is
        /// raised.
        /// </summary>
        public void SetId(int groupUserId)
        {
            _GroupUserId = groupUserId;
        }

        #endregion

        #region IDataObject<GroupUser> Members

        protected override object PKeyValue
        {
            // A zero id maps to null, so an unsaved row reports no key; setting null maps back to
            // 0 through the GroupUserId setter, which does raise a notification.
            get { return _GroupUserId != default(int) ? (object) _GroupUserId : null; }
            set { GroupUserId = ((int?) value) ?? default(int); }
        }

        #endregion

        #region IDataObject Members

        protected override void WriteXml(System.Xml.XmlWriter writer)
        {
            // Writes all four columns, then the base class adds its own elements; SetValueFromXml
            // reads the same element names back.
            writer.AddItem(GROUP_USER_ID, _GroupUserId);
            writer.AddItem(GROUP_ID, _GroupId);
            writer.AddItem(USER_ID, _UserId);
            writer.AddItem(IS_PRIMARY, _IsPrimary);

            base.WriteXml(writer);
        }

        /// <summary>
        /// Fields are assigned directly, so loading from XML raises no change notifications.
        /// </summary>
        protected override void SetValueFromXml(System.Xml.XmlReader reader)
        {
            switch (reader.Name)
            {
                case GROUP_USER_ID:
                    _GroupUserId = reader.ReadElementContentAsInt();
                    break;

                case GROUP_ID:
                    _GroupId = reader.ReadElementContentAsInt();
                    break;

                case USER_ID:
                    _UserId = reader.ReadElementContentAsInt();
                    break;

                case IS_PRIMARY:
                    _IsPrimary = reader.ReadElementContentAsBool();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// The print form omits GroupId, unlike WriteXml.
        /// </summary>
        protected override void WritePrintXml(System.Xml.XmlWriter writer)
        {
            writer.AddItem(GROUP_USER_ID, _GroupUserId);
            writer.AddItem(USER_ID, _UserId);
            writer.AddItem(IS_PRIMARY, _IsPrimary);

            base.WritePrintXml(writer);
        }

        #endregion

        #region IChildOf<IGroup> Members

        /// <summary>
        /// Delegates to the Group setter, so a null parent throws ArgumentNullException.
        /// </summary>
        void IChildOf<IGroup>.SetParent(IGroup value)
        {
            Group = value;
        }

        #endregion

        #region IChildOf<IUser> Members

        /// <summary>
        /// Unlike the group parent, a null user is accepted and clears UserId to 0.
        /// </summary>
        void IChildOf<IUser>.SetParent(IUser value)
        {
            UserId = value != null ? value.UserId : 0;
        }

        #endregion
    }
}
