/*
 * Models a user record built on Person. It stores a reversibly encrypted password, a role id, an
 * external id and two child lists (group memberships and properties). Setters raise change
 * notifications only when a value actually changes. The name constants are shared by
 * notifications, XML element names and query fields, so one name serves all three. XML loading
 * writes backing fields directly and hands unknown elements to the base class. RoleCache resolves
 * the role, and a lazily built dictionary views the property rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Configuration;
using System.Security.Principal;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	/// <summary>
	/// A digiTICKET User
	/// </summary>
	public class User : Person, IUser
	{
		private const string ENCRYPT_PASSWORD_PASSWORD = "<user-password-encryption-key>";
		private const string ENCRYPT_PASSWORD_SALT = "<user-password-encryption-salt>";

        /// <summary>
        /// These names act as property-change names, XML element names and the field names in
        /// Where, so renaming one changes all three uses together.
        /// </summary>
        internal const string USER_ID = "UserId";
        const string GROUP_USERS = "GroupUsers";
        const string PROPERTIES = "Properties";
        const string ROLE_ID = "RoleId";
        const string ROLE = "Role";
        const string USE_ACTIVE_DIRECTORY = "UseActiveDirectory";
        const string USER_NAME = "UserName";
        const string PASSWORD = "Password";
        const string PASSWORD_EXPIRATION = "PasswordExpiration";
        const string EXTERNAL_ID = "ExternalId";
        
        public ExternalIdCollection ExternalIds
        {
            get
            {
                // Built on first access and then cached, so every caller shares one collection
                // bound to this user.
                if (_ExternalIds == null)
                {
                    _ExternalIds = new ExternalIdCollection(this);
                }
                return _ExternalIds;
            }
        }
        private ExternalIdCollection _ExternalIds = null;

		#region IUser Members

		/// <summary>
		/// PasswordHasExpired
		/// </summary>
		public bool PasswordHasExpired
		{
			// A null expiration is treated as DateTime.MaxValue, so a user without an expiry never
			// reports an expired password.
			get { return (this.PasswordExpiration ?? DateTime.MaxValue) < DateTime.UtcNow; }
		}

		public string PlainTextPassword
		{
			get
			{
				string tmpPassword = null;
				// Null or empty stored text yields null, not an empty string.
				if (!string.IsNullOrEmpty(this.Password))
				{
					// Reverses SetPlainTextPassword: Base64 to cipher bytes, decrypt with the
					// fixed key and salt, then decode the bytes with digiTICKETEncoding.
					byte[] cipherText = Convert.FromBase64String(this.Password);
					byte[] rtrnText = VellalorCryptoTransformProvider.Default.Decrypt(ENCRYPT_PASSWORD_PASSWORD, ENCRYPT_PASSWORD_SALT, cipherText, 0, cipherText.Length);
					tmpPassword = digiTICKETEncoding.Default.GetString(rtrnText, 0, rtrnText.Length);
				}
				return tmpPassword;
			}
			set
			{
				this.SetPlainTextPassword(value);
			}
		}

		public IGroup PrimaryGroup
		{
			get
			{
				// Takes the first membership whose IsPrimary is true; a null IsPrimary counts as
				// false, and the result is null if no membership qualifies.
				return this.GroupUsers.Where(x => x.IsPrimary.GetValueOrDefault()).Select(x => x.Group).FirstOrDefault();
			}
		}

		public IDataFrameworkPropertyDictionary<string> PropertyDictionary
		{
			get 
			{
				if (_PropertyDictionary == null)
				{
					// Created once over the Properties list instance, with "UserProperties" passed
					// to the factory; later calls return the same dictionary.
					_PropertyDictionary = DataFrameworkPropertyDictionary<string>.Create<UserProperty>(this.Properties, "UserProperties");
				}
				return _PropertyDictionary; 
			}
		}
		private IDataFrameworkPropertyDictionary<string> _PropertyDictionary = null;

		/// <summary>
		/// IsPasswordValid
		/// </summary>
		/// <param name="password"></param>
		/// <returns></returns>
		public bool IsPasswordValid(string password)
		{
			// Compares against the decrypted text, so a null argument matches when no password is
			// stored (PlainTextPassword is then null).
			return this.PlainTextPassword == password;
		}


		/// <summary>
		/// SetPlainTextPassword
		/// </summary>
		/// <param name="value"></param>
		public void SetPlainTextPassword(string value)
		{
			// A null value stores null; otherwise the encoded bytes are encrypted and kept as
			// Base64, the form PlainTextPassword expects to read back.
			string tmpValue = value != null ? Convert.ToBase64String(VellalorCryptoTransformProvider.Default.Encrypt(ENCRYPT_PASSWORD_PASSWORD, ENCRYPT_PASSWORD_SALT, digiTICKETEncoding.Default.GetBytes(value), 0, digiTICKETEncoding.Default.GetByteCount(value))) : null;

			// Assigning Password raises its own Password notification; PlainTextPassword is raised
			// in addition, and only when the stored Base64 text changes.
			if (this.Password != tmpValue)
			{
				this.Password = tmpValue;
				this.OnPropertyChanged(nameof(PlainTextPassword));
			}
		}
		#endregion


		#region configuration stuff

		/// <summary>
		/// CanLogOnDisconnected
		/// </summary>
		public static bool CanLogOnDisconnected
		{
			get
			{
				// Read from the current configuration on every access, never cached here.
				return Configuration.Configuration.Current.ClientShared.Login.CanLogInDisconnected;
			}
		}

		/// <summary>
		/// SyncAtLogOn
		/// </summary>
		public static bool SyncAtLogOn
		{
			get
			{
				return Configuration.Configuration.Current.ClientShared.Login.SyncAtLogin;
			}
		}
		#endregion

        /// <summary>
        /// UserId
        /// </summary>
        [PrimaryKeyColumn]
        public int UserId
        {
            get { return this._UserId; }
            set
            {
                if (this._UserId != value)
                {
                    this._UserId = value;
                    // OnPropertyChanged is raised only on a real change, so assigning the same
                    // value is silent.
                    this.OnPropertyChanged<User>(USER_ID);
                }
            }
        }
        private int _UserId;

        /// <summary>
        /// GroupUsers
        /// </summary>
        [RelatedColumn(PrimaryKeyDeclaringType = typeof(User), PrimaryKeyName = USER_ID,
            ForeignKeyDeclaringType = typeof(GroupUser), ForeignKeyName = USER_ID,
            RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<GroupUser> GroupUsers { get; private set; }

        /// <summary>
        /// Properties
        /// </summary>
        [RelatedColumn(PrimaryKeyDeclaringType = typeof(User), PrimaryKeyName = USER_ID,
            ForeignKeyDeclaringType = typeof(UserProperty), ForeignKeyName = USER_ID,
            RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<UserProperty> Properties { get; private set; }

        /// <summary>
        /// RoleId
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Role), PrimaryKeyName = ROLE_ID, ForeignKeyName = ROLE_ID, ObjectName = ROLE)]
        public int RoleId
        {
            get { return this._RoleId; }
            set
            {
                if (this._RoleId != value)
                {
                    this._RoleId = value;
                    this.OnPropertyChanged<User>(ROLE_ID);
                    // Role is computed from _RoleId, so a new role id must also notify listeners
                    // bound to Role.
                    this.OnPropertyChanged<User>(ROLE);
                }
            }
        }
        private int _RoleId;

        /// <summary>
        /// Role
        /// </summary>
        public IRole Role
        {
            // Resolved through RoleCache on each access, with no object kept on the user; the
            // result depends on what the cache holds for this id.
            get { return RoleCache.Default.Lookup(this._RoleId); }
            // Rejects null before reading RoleId; setting a role only stores its id and raises
            // notifications through RoleId.
            set { if (value == null) {throw new ArgumentNullException(nameof(value));} this.RoleId = value.RoleId; }
        }
        /// <summary>
        /// UseActiveDirectory
        /// </summary>
        [Column]
        public bool? UseActiveDirectory
        {
            get { return this._UseActiveDirectory; }
            set
            {
                if (this._UseActiveDirectory != value)
                {
                    this._UseActiveDirectory = value;
                    this.OnPropertyChanged<User>(USE_ACTIVE_DIRECTORY);
                }
            }
        }
        private bool? _UseActiveDirectory;

        /// <summary>
        /// UserName
        /// </summary>
        [Column]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string UserName
        {
            get { return this._UserName; }
            set
            {
                if (this._UserName != value)
                {
                    this._UserName = value;
                    this.OnPropertyChanged<User>(USER_NAME);
                }
            }
        }
        private string _UserName;

        /// <summary>
        /// Password
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(1000)]
        [Column]
        public string Password
        {
            get { return this._Password; }
            set
            {
                if (this._Password != value)
                {
                    this._Password = value;
                    this.OnPropertyChanged<User>(PASSWORD);
                }
            }
        }
        private string _Password;

        /// <summary>
        /// PasswordExpiration
        /// </summary>
        [Column]
        public DateTime? PasswordExpiration
        {
            get { return this._PasswordExpiration; }
            set
            {
                if (this._PasswordExpiration != value)
                {
                    this._PasswordExpiration = value;
                    this.OnPropertyChanged<User>(PASSWORD_EXPIRATION);
                }
            }
        }
        private DateTime? _PasswordExpiration;

        /// <summary>
        /// ExternalId
        /// </summary>
        [Column]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ExternalId
        {
            get { return this._ExternalId; }
            set
            {
                if (this._ExternalId != value)
                {
                    this._ExternalId = value;
                    this.OnPropertyChanged<User>(EXTERNAL_ID);
                }
            }
        }
        private string _ExternalId;


		/// <summary>
		/// ctor
		/// </summary>
		public User()
			: this(TemplateParts.None)
		{}
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="templateParts"></param>
		public User(TemplateParts templateParts)
			: base(templateParts)
		{
			// Both child collections are created for every instance, so GroupUsers and Properties
			// are never null after construction.
			this.GroupUsers = new ChildCollection<IUser, GroupUser>(this);
			// Any template part other than None adds one template GroupUser.
			if (templateParts != TemplateParts.None)
			{
				this.GroupUsers.Add(new GroupUser(templateParts));
			}
			this.Properties = new ChildCollection<IUser, UserProperty>(this);
			// A template UserProperty is added only when the UserProperties flag is set.
			if ((templateParts & TemplateParts.UserProperties) == TemplateParts.UserProperties)
			{
				this.Properties.Add(new UserProperty(templateParts));
			}
		}

		protected override object PKeyValue
		{
			// An id of 0 means the user has no key yet, and null is reported.
			get	{ return this._UserId != 0 ? (object) this._UserId : null;	}
			// Unboxes to int?, so a null key maps back to 0; this passes through UserId and can
			// raise a notification.
			set	{ this.UserId = (int?) value ?? 0;
        }
		}

		#region xml serialization
		protected override void WriteXml(XmlWriter writer)
		{
            // Element names come from the shared constants, matching the cases in SetValueFromXml;
            // the base class writes its fields last.
            writer.AddItem(USER_ID, this._UserId);
            writer.AddItem(GROUP_USERS, this.GroupUsers);
            writer.AddItem(PROPERTIES, this.Properties);
            writer.AddItem(ROLE_ID, this._RoleId);
            writer.AddItem(USE_ACTIVE_DIRECTORY, this._UseActiveDirectory);
            writer.AddItem(USER_NAME, this._UserName);
            writer.AddItem(PASSWORD, this._Password);
            writer.AddItem(PASSWORD_EXPIRATION, this._PasswordExpiration);
            writer.AddItem(EXTERNAL_ID, this._ExternalId);
            base.WriteXml(writer);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			// Dispatch is by element name, so element order does not matter to this class.
			switch (reader.Name)
			{
				case USER_ID:
					// Backing fields are set directly, so loading from XML raises no
					// property-change notifications.
					this._UserId = reader.ReadElementContentAsInt();
					break;

				case GROUP_USERS:
					// Clearing first makes the XML content replace the list instead of appending
					// to it.
					this.GroupUsers.Clear();
					this.GroupUsers.AddRange(reader.ReadElementContentAsEnumerable<GroupUser>());
					break;

				case PROPERTIES:
					this.Properties.Clear();
					this.Properties.AddRange(reader.ReadElementContentAsEnumerable<UserProperty>());
					break;

				case ROLE_ID:
					this._RoleId = reader.ReadElementContentAsInt();
					break;

				case USE_ACTIVE_DIRECTORY:
					this._UseActiveDirectory = XmlReaderExtends.ReadElementContentAsBool(reader);
					break;

				case USER_NAME:
					this._UserName = reader.ReadElementContentAsString();
					break;

				case PASSWORD:
					this._Password = reader.ReadElementContentAsString();
					break;

				case PASSWORD_EXPIRATION:
					this._PasswordExpiration = reader.ReadElementContentAsDateTime();
					break;

				case EXTERNAL_ID:
					this._ExternalId = reader.ReadElementContentAsString();
					break;

				default:
					// Any element not named above is handed to Person.
					base.SetValueFromXml(reader);
					break;
			}
		}

		protected override void WritePrintXml(XmlWriter writer)
		{
            writer.AddItem(USER_ID, this._UserId);
            writer.AddPrintItem(GROUP_USERS, this.GroupUsers);
            writer.AddPrintItem(PROPERTIES, this.Properties);
            // The print form writes the resolved Role object under ROLE, unlike WriteXml, which
            // writes the raw RoleId.
            writer.AddPrintItem(ROLE, this.Role);
			writer.AddItem(USE_ACTIVE_DIRECTORY, this._UseActiveDirectory);
			writer.AddItem(USER_NAME, this._UserName);
            writer.AddItem(PASSWORD, this._Password);
            writer.AddItem(PASSWORD_EXPIRATION, this._PasswordExpiration);
            writer.AddItem(EXTERNAL_ID, this._ExternalId);
            base.WritePrintXml(writer);
		}
		#endregion

        public new static User GetTemplate()
        {
            // Same as the parameterless constructor: child lists are created empty.
            return new User(TemplateParts.None);
        }

        public new static User GetTemplate(TemplateParts templateParts)
        {
            return new User(templateParts);
        }
		public new class Where : Person.Where
		{
            /// <summary>
            /// Each field refers to a column of the User table by the shared name constant;
            /// PersonId uses a literal name.
            /// </summary>
            public static Field UserId { get { return Table<User>.Field(USER_ID); } }
            public static Field RoleId { get { return Table<User>.Field(ROLE_ID); } }
            public static Field PersonId { get { return Table<User>.Field("PersonId"); } }
            public static Field UseActiveDirectory { get { return Table<User>.Field(USE_ACTIVE_DIRECTORY); } }
            public static Field UserName { get { return Table<User>.Field(USER_NAME); } }
            public static Field Password { get { return Table<User>.Field(PASSWORD); } }
            public static Field PasswordExpiration { get { return Table<User>.Field(PASSWORD_EXPIRATION); } }
            public static Field ExternalId { get { return Table<User>.Field(EXTERNAL_ID); } }
		}
	}
}
