/*
 * Represents one named configuration setting as a data-framework record with four parts: an
 * integer id as primary key, a name of at most 50 characters as alternate key, a version and a
 * string value. Setters raise change notifications only on real changes. WriteXml and
 * SetValueFromXml use the same element names, so a record can round-trip through XML. The nested
 * Where class exposes columns for building queries.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	public class Setting : DataFrameworkObject, IDataFrameworkXml, IAltPrimaryKeyDatabaseObject
	{
		#region member fields

		internal const string SETTING_ID = "SettingId";
		private const string NAME = "Name";
		private const string VALUE = "Value";
		private const string VERSION = "Version";
		private int _SettingId;
		private string _Name;
		private Version _Version;
		private string _Value;

		#endregion

		#region interfaces

		#region IDatabaseAltPrimaryKey
		/// <summary>
		/// Lets the framework find a setting by its name instead of its numeric id; the key name is
		/// the same constant used for the Name column.
		/// </summary>
		string IDatabaseAltPrimaryKey.AltPrimaryKeyName
		{
			get { return Setting.NAME; }
		}
		object IDatabaseAltPrimaryKey.AltPrimaryKeyValue
		{
			get { return this.Name; }
			// The cast makes a non-string value throw InvalidCastException, while null passes
			// through and clears the name.
			set { this.Name = (string)value; }
		}
		#endregion

		#endregion

		#region properties

		[PrimaryKeyColumn]
		public int SettingId
		{
			get { return this._SettingId; }
			set
			{
				// Returning early on equal values stops OnPropertyChanged from firing for no-op
				// assignments; the other setters follow the same pattern.
				if (this._SettingId == value)
					return;

				this._SettingId = value;
				this.OnPropertyChanged<Setting>(SETTING_ID);
			}
		}

		[AltPrimaryKeyColumn]
		[LocalIndex]
		[StringLength(50)]
		public string Name
		{
			get { return this._Name; }
			set
			{
				if (this._Name == value)
					return;

				this._Name = value;
				this.OnPropertyChanged<Setting>(NAME);
			}
		}

		[Column]
		public Version Version
		{
			get { return this._Version; }
			set
			{
				if (this._Version == value)
					return;

				this._Version = value;
				this.OnPropertyChanged<Setting>(VERSION);
			}
		}

		[Column]
		public string Value
		{
			get { return this._Value; }
			set
			{
				if (this._Value == value)
					return;

				this._Value = value;
				this.OnPropertyChanged<Setting>(VALUE);
			}
		}

		/// <summary>
		/// A reader over the value, e.g. for loading the configuration XML it holds.
		/// </summary>
		public System.IO.TextReader ValueAsTextReader
		{
			// Each access builds a new reader over the current value, so a null value gives an
			// empty reader rather than null.
			get { return new System.IO.StringReader(this._Value ?? string.Empty); }
		}

		#endregion

		#region nested types

		/// <summary>
		/// Hands out table fields by column name for query conditions. The first four reuse the
		/// property constants, so renaming a constant changes both the query column and the XML
		/// element.
		/// </summary>
		public class Where
		{
			//PROPERTIES
			public static Field SettingId { get { return Table<Setting>.Field(SETTING_ID); } }
			public static Field Name { get { return Table<Setting>.Field(NAME); } }
			public static Field Version { get { return Table<Setting>.Field(VERSION); } }
			public static Field Value { get { return Table<Setting>.Field(VALUE); } }
			public static Field ModifiedBy { get { return Table<Setting>.Field("ModifiedBy"); } }
			public static Field ModifiedDate { get { return Table<Setting>.Field("ModifiedDate"); } }
			public static Field Active { get { return Table<Setting>.Field("Active"); } }
		}

		#endregion

		#region constructors

		public Setting()
			: this(TemplateParts.None)
		{
		}

		public Setting(TemplateParts templateParts)
        {
        }

		#endregion

		#region overriden methods

		protected override object PKeyValue
		{
			// An id of 0 counts as unsaved and is reported as a null key. Setting null maps back
			// to 0, so PKeyValue = 7 gives SettingId 7 and PKeyValue = null gives 0.
			get { return this.SettingId == 0 ? null : (object)this.SettingId; }
			set { this.SettingId = value == null ? 0 : (int?)value ?? 0; }
		}

		#region IDataFrameworkXml

		protected override void WriteXml(XmlWriter writer)
		{
			writer.AddItem(SETTING_ID, this._SettingId);
			writer.AddItem(NAME, this._Name);
			writer.AddItem(VERSION, this._Version, new VersionConverter());
			// The value is written unescaped as raw XML, which matches
			// ReadElementContentAsRawString on the read side.
			writer.AddRawItem(VALUE, this._Value);
			base.WriteXml(writer);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			// Fields are assigned directly rather than through the properties, so loading from XML
			// raises no change notifications; unhandled element names go to the base class.
			switch (reader.Name)
			{
				case SETTING_ID:
					this._SettingId = reader.ReadElementContentAsInt();
					break;
				case NAME:
					this._Name = reader.ReadElementContentAsString();
					break;
				case VERSION:
					this._Version = reader.ReadElementContentAs<Version>(new VersionConverter());
					break;
				case VALUE:
					this._Value = reader.ReadElementContentAsRawString();
					break;
				default:
					base.SetValueFromXml(reader);
					break;
			}
		}

		#endregion

		#region IReportableXml

		protected override void WritePrintXml(XmlWriter writer)
		{
            writer.AddItem(SETTING_ID, this._SettingId);
			writer.AddItem(NAME, this._Name);
			writer.AddItem(VERSION, this._Version, new VersionConverter());
			writer.AddRawItem(VALUE, this._Value);
			base.WritePrintXml(writer);
		}

		#endregion

		#endregion

		#region static methods
		public static Setting GetTemplate()
		{
			return new Setting();
		}

		public static Setting GetTemplate(TemplateParts templateParts)
		{
			return new Setting(templateParts);
		}
		#endregion
	}
}
