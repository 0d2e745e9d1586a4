using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Security.Principal;
using System.Xml;

using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Localization;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework {
	public class Role : DataFrameworkObject, IRole, IDataFrameworkServerLookup, IDataFrameworkClientLookup, IEquatable<IRole> {
		internal const String ROLE_ID = "RoleId";
		private const String GROUP_ID = "GroupId";
		private const String GROUP = "Group";
		private const String KEY = "Key";
		private const String TEXT = "Text";
		private const String TEXT_EN = "Text_en";
		private const String TEXT_ES = "Text_es";
		private const String TEXT_FR = "Text_fr";
		public Boolean Equals(IRole other) {
			// Identity is by RoleId alone, so two unsaved roles, both with 0, are equal. Key and
			// Text play no part.
			return other != null && other.RoleId == _RoleId;
		}

		private LocalizedListener<String> _LocalizedText;

		public ILocalized<String> LocalizedText {
			get {
				if(_LocalizedText == null) {
					// This is created lazily over the same _Text instance, so changes made through
					// either path are seen by both. The listener raises changes for Text.
					_LocalizedText = new LocalizedListener<String>(_Text, TEXT, OnPropertyChanged<Role>);
				}
				return _LocalizedText;
			}
		}

		private Int32 _RoleId;

		[PrimaryKeyColumn]
		public Int32 RoleId {
			get { return _RoleId; }
			set {
				if (_RoleId != value) {
					_RoleId = value;
					OnPropertyChanged<Role>(ROLE_ID);
				}
			}
		}

		private Int32? _GroupId;

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Group), PrimaryKeyName = GROUP_ID, ForeignKeyName = GROUP_ID, ObjectName = GROUP)]
		public Int32? GroupId {
			get { return _GroupId; }
			set {
				if (_GroupId != value) {
					_GroupId = value;
					OnPropertyChanged<Role>(GROUP_ID);
					// Group is derived from GroupId, so both notifications are needed for bindings
					// on either property to refresh.
					OnPropertyChanged<Role>(GROUP);
				}
			}
		}

		public IGroup Group {
			get {
				// Group is resolved through the cache on every read and not stored. A stale or
				// missing cache entry affects only the result of this lookup.
				return _GroupId.HasValue ? GroupCache.Default.Lookup(_GroupId.Value) : null;
			}
			set {
				GroupId = value == null ? default(Int32?) : value.GroupId;
			}
		}

		private string _Key;

		[Column, StringLength(50)]
		public string Key {
			get { return _Key; }
			set {
				if (_Key != value) {
					_Key = value;
					OnPropertyChanged<Role>(KEY);
				}
			}
		}

		private ILocalized<string> _Text = new Localized<string>();

        /// <summary>
        /// Returns the name for the this role. This IS localized.
        /// </summary>
		[Column, StringLength(50), Localizable(true)]
		public String Text {
			get { return _Text.Value; }
			set {
				if (_Text.Value != value) {
					_Text.Value = value;
					OnLocalizedPropertyChanged<Role>(TEXT);
				}
			}
		}

		public Role() : this(TemplateParts.None) {
		}

		public Role(TemplateParts templateParts) {
		}
		#region Implementation
		protected override object PKeyValue {
			// RoleId 0 means the role has not been saved, so the key reports null. Setting null
			// resets the id to 0.
			get { return _RoleId != default(Int32) ? (Object)_RoleId : null; }
			set { RoleId = (Int32?)value ?? default(Int32); }
		}
		protected override void WriteXml(XmlWriter writer) {
			writer.AddItem(ROLE_ID, _RoleId);
			writer.AddItem(GROUP_ID, _GroupId);
			writer.AddItem(KEY, _Key);
			writer.AddLocalizedItem(TEXT, _Text);
			base.WriteXml(writer);
		}
		protected override void SetValueFromXml(XmlReader reader) {
			// Elements that are not recognized are passed to the base class, so shared columns
			// still load. The localized Text case matches by its own test and not by element name.
			Switch
				.Case(ROLE_ID, () => _RoleId = reader.ReadElementContentAsInt())
				.Case(GROUP_ID, () => _GroupId = reader.ReadElementContentAsInt())
				.Case(KEY, () => _Key = reader.ReadElementContentAsString())
				.Case(g => reader.TryReadElementContentAsLocalized(TEXT, ref _Text))
				.Default(() => base.SetValueFromXml(reader))
				.Do(reader.Name);
		}
		protected override void WritePrintXml(XmlWriter writer) {
			writer.AddItem(ROLE_ID, _RoleId);
			// For print output, the resolved group is written in place of the raw GroupId.
			writer.AddPrintItem(GROUP, Group);
			writer.AddItem(KEY, _Key);
			writer.AddLocalizedItem(TEXT, _Text);
			base.WritePrintXml(writer);
		}
		#endregion
		#region Where

		/// <summary>
		/// This hides the base Where. It lists only the per-language text columns, because Text
		/// itself is stored split across them.
		/// </summary>
		public new class Where {
			/// <summary>
			/// Gets the %Field object that identifies the Role.RoleId column.
			/// </summary>
			public static Field RoleId {
				get { return Table<Role>.Field(ROLE_ID); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.GroupId column.
			/// </summary>
			public static Field GroupId {
				get { return Table<Role>.Field(GROUP_ID); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.Key column.
			/// </summary>
			public static Field Key {
				get { return Table<Role>.Field(KEY); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.Text_en column.
			/// </summary>
			public static Field Text_en {
				get { return Table<Role>.Field(TEXT_EN); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.Text_es column.
			/// </summary>
			public static Field Text_es {
				get { return Table<Role>.Field(TEXT_ES); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.Text_fr column.
			/// </summary>
			public static Field Text_fr {
				get { return Table<Role>.Field(TEXT_FR); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.ModifiedBy column.
			/// </summary>
			public static Field ModifiedBy {
				get { return Table<Role>.Field("ModifiedBy"); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.ModifiedDate column.
			/// </summary>
			public static Field ModifiedDate {
				get { return Table<Role>.Field("ModifiedDate"); }
			}

			/// <summary>
			/// Gets the %Field object that identifies the Role.Active column.
			/// </summary>
			public static Field Active {
				get { return Table<Role>.Field("Active"); }
			}
		}
		#endregion
		#region Static Members
		public static Role GetTemplate() {
			return new Role(TemplateParts.None);
		}
		public static Role GetTemplate(TemplateParts templateParts) {
			return new Role(templateParts);
		}
		#endregion
	}
}
