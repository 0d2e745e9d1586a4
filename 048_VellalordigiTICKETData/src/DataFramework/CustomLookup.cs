/*
 * Holds one server-delivered lookup row: an id, an optional type parameter id and a raw XML value,
 * each setter raising change notifications only when the value actually changes. The Type property
 * resolves through ParameterCache.Default on each read, and its setter goes through
 * TypeParameterId, so both notifications fire together. ValueAs reads the stored XML back through
 * Serialization. WriteXml and SetValueFromXml move the three fields by the same element names, and
 * reading assigns the fields directly, so loading raises no notifications.
 */
using System;
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	/// <summary>
	/// A lookup the server delivers as XML (a lookup table, a list of items), typed by a parameter
	/// of the "CustomLookupTypes" category.
	/// </summary>
	public class CustomLookup : DataFrameworkObject, IDataFrameworkXml
	{
		#region member fields

		/// <summary>
		/// These names serve as change-notification names and XML element names.
		/// </summary>
		private const string CUSTOM_LOOKUP_ID = "CustomLookupId";
		private const string TYPE = "Type";
		private const string TYPE_PARAMETER_ID = "TypeParameterId";
		private const string VALUE = "Value";
		private int _CustomLookupId;
		private int? _TypeParameterId;
		private string _Value;

		#endregion

		#region properties

		[PrimaryKeyColumn]
		public int CustomLookupId
		{
			get { return this._CustomLookupId; }
			set
			{
				if (this._CustomLookupId == value)
					return;

				this._CustomLookupId = value;
				this.OnPropertyChanged<CustomLookup>(CUSTOM_LOOKUP_ID);
			}
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = TYPE_PARAMETER_ID, ObjectName = TYPE)]
		public int? TypeParameterId
		{
			get { return this._TypeParameterId; }
			set
			{
				if (this._TypeParameterId == value)
					return;

				this._TypeParameterId = value;
				this.OnPropertyChanged<CustomLookup>(TYPE_PARAMETER_ID);
				// Type is derived from TypeParameterId, so listeners of Type are told as well.
				this.OnPropertyChanged<CustomLookup>(TYPE);
			}
		}

		[ParameterCategory("CustomLookupTypes")]
		public IParameter Type
		{
			// Resolved through the cache on every read and never stored, so a changed cache entry
			// shows at once.
			get { return this._TypeParameterId.HasValue ? ParameterCache.Default.Lookup(this._TypeParameterId.Value) : null; }
			set { this.TypeParameterId = (value != null) ? value.ParameterId : (int?)null; }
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
				this.OnPropertyChanged<CustomLookup>(VALUE);
			}
		}

		public TextReader ValueAsTextReader
		{
			// A null Value reads as empty text; each access returns a new reader for the caller to
			// dispose.
			get { return new StringReader(this._Value ?? string.Empty); }
		}

		#endregion

		#region methods

		/// <summary>
		/// The value's XML read back as an object of the given type.
		/// </summary>
		public object ValueAs(Type type)
		{
			using (var reader = this.ValueAsTextReader)
				return Serialization.Deserialize(type, reader);
		}

		public T ValueAs<T>()
		{
			// The cast throws if the deserialized object is not a T.
			return (T)this.ValueAs(typeof(T));
		}

		#endregion

		#region overriden methods

		protected override object PKeyValue
		{
			// 0 means no id has been assigned yet. It is reported as a null key.
			get { return this.CustomLookupId == 0 ? null : (object)this.CustomLookupId; }
			// Both null and a null int? map back to 0, the unassigned id, mirroring the getter.
			set { this.CustomLookupId = value == null ? 0 : (int?)value ?? 0; }
		}

		protected override void WriteXml(XmlWriter writer)
		{
			writer.AddItem(CUSTOM_LOOKUP_ID, this._CustomLookupId);
			writer.AddItem(TYPE_PARAMETER_ID, this._TypeParameterId);
			// Value goes through the raw writer, paired with the raw-string read in
			// SetValueFromXml.
			writer.AddRawItem(VALUE, this._Value);
			base.WriteXml(writer);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			switch (reader.Name)
			{
				case CUSTOM_LOOKUP_ID:
					this._CustomLookupId = reader.ReadElementContentAsInt();
					break;
				case TYPE_PARAMETER_ID:
					// Reading always stores an int, so TypeParameterId stays null only when its
					// element is absent.
					this._TypeParameterId = reader.ReadElementContentAsInt();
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
	}
}
