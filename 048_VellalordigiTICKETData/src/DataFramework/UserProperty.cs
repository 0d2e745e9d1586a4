/*
 * Models one typed setting attached to a user: a key, the owning user, the id of the Parameter
 * naming the setting's type, and a string value of up to 255 characters. Setters raise change
 * notifications only when the value actually changes. Type resolves through ParameterCache on
 * every read. XML round-trips the key, type id and value, while the parent supplies the owning
 * user through IChildOf<IUser>. The nested Where class exposes query fields by column name.
 */
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	public class UserProperty : DataFrameworkObject, IChildOf<IUser>, Supporting.DataFrameworkProperties.IDataFrameworkProperty<String>
	{
		/// <summary>
		/// One name serves the key column, its XML element and its Where field.
		/// </summary>
		internal const String USER_PROPERTY_ID = "UserPropertyId";

		#region Private Fields

		Int32 _UserPropertyId;
		IUser _User;
		Int32 _TypeParameterId;
		String _Value;

		#endregion

		#region Private Constants

		private const String USER = "User";
		private const String TYPE_PARAMETER_ID = "TypeParameterId";
		private const String TYPE = "Type";
		private const String VALUE = "Value";

		#endregion

		#region Public Properties

		[PrimaryKeyColumn]
		public Int32 UserPropertyId
		{
			get { return _UserPropertyId; }
			set
			{
				if (_UserPropertyId != value)
				{
					_UserPropertyId = value;

					this.OnPropertyChanged<UserProperty>(USER_PROPERTY_ID);
				}
			}
		}

		public IUser User
		{
			get
			{
				return _User;
			}
			set
			{
				if (!Object.Equals(_User, value))
				{
					_User = value;

					this.OnPropertyChanged<UserProperty>(USER);
				}
			}
		}

		[ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = TYPE_PARAMETER_ID, ObjectName = TYPE)]
		public Int32 TypeParameterId
		{
			get { return _TypeParameterId; }
			set
			{
				if (_TypeParameterId != value)
				{
					_TypeParameterId = value;

					// Type is computed from this id, so listeners of Type are notified as well.
					this.OnPropertyChanged<UserProperty>(TYPE_PARAMETER_ID);
					this.OnPropertyChanged<UserProperty>(TYPE);
				}
			}
		}

		[ParameterCategory("UserProperties")]
		public IParameter Type
		{
			// Not cached here: each read looks the parameter up in ParameterCache.Default by the
			// stored id.
			get { return ParameterCache.Default.Lookup(_TypeParameterId); }
			set
			{
				// Only the assigned parameter's ParameterId is kept, so a null value is refused.
				if (value == null)
					throw new ArgumentNullException("value");
				TypeParameterId = value.ParameterId;
			}
		}

		[Column]
		[StringLength(255)]
		public String Value
		{
			get { return _Value; }
			set
			{
				if (_Value != value)
				{
					_Value = value;

					this.OnPropertyChanged<UserProperty>(VALUE);
				}
			}
		}

		#endregion

		#region Constructors

		public UserProperty()
			: this(TemplateParts.None)
		{
		}

		public UserProperty(TemplateParts templateParts)
			: base()
		{
		}

		#endregion

		#region Protected Methods

		protected override Object PKeyValue
		{
			// A zero id is reported as null, and assigning null sets the id back to 0; for
			// example, a boxed 5 becomes 5 and null becomes 0.
			get { return _UserPropertyId != 0 ? (Object)_UserPropertyId : null; }
			set { UserPropertyId = (Int32?)value ?? 0; }
		}

		#endregion

		#region Overriden Methods

		protected override void WriteXml(XmlWriter writer)
		{
			// User is not part of the XML; the parent sets it through IChildOf<IUser>.SetParent.
			writer.AddItem(USER_PROPERTY_ID, _UserPropertyId);
			writer.AddItem(TYPE_PARAMETER_ID, _TypeParameterId);
			writer.AddItem(VALUE, _Value);

			base.WriteXml(writer);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			var element = reader.Name;
			// Fields are assigned directly rather than through the setters, so loading from XML
			// raises no change notifications.
			switch (element)
			{
				case USER_PROPERTY_ID:
					_UserPropertyId = reader.ReadElementContentAsInt();
					break;

				case TYPE_PARAMETER_ID:
					_TypeParameterId = reader.ReadElementContentAsInt();
					break;

				case VALUE:
					_Value = reader.ReadElementContentAsString();
					break;

				default:
					base.SetValueFromXml(reader);
					break;
			}
		}

		protected override void WritePrintXml(XmlWriter writer)
		{
			writer.AddItem(USER_PROPERTY_ID, _UserPropertyId);
			// Print output carries the resolved Type parameter rather than its id.
			writer.AddPrintItem(TYPE, Type);
			writer.AddItem(VALUE, _Value);

			base.WritePrintXml(writer);
		}

		void IChildOf<IUser>.SetParent(IUser value)
		{
			User = value;
		}

		#endregion

		#region Public Static Methods

		public static UserProperty GetTemplate()
		{
			return new UserProperty(TemplateParts.None);
		}

		public static UserProperty GetTemplate(TemplateParts templateParts)
		{
			return new UserProperty(templateParts);
		}

		#endregion

		#region IDataFrameworkProperty Interface

		/// <summary>
		/// As a data framework property, its key is the type parameter id, so each property is
		/// identified by its type.
		/// </summary>
		Int32 Supporting.DataFrameworkProperties.IDataFrameworkProperty<String>.Key
		{
			get { return TypeParameterId; }
			set { TypeParameterId = value; }
		}

		#endregion

		#region Public Classes

		public class Where
		{
			#region Public Static Properties

			public static Field UserPropertyId
			{
				get { return Table<UserProperty>.Field(USER_PROPERTY_ID); }
			}

			public static Field TypeParameterId
			{
				get { return Table<UserProperty>.Field(TYPE_PARAMETER_ID); }
			}

			public static Field Value
			{
				get { return Table<UserProperty>.Field(VALUE); }
			}

			/// <summary>
			/// These columns have no member in this class and are named by literal strings.
			/// </summary>
			public static Field ModifiedBy
			{
				get { return Table<UserProperty>.Field("ModifiedBy"); }
			}

			public static Field ModifiedDate
			{
				get { return Table<UserProperty>.Field("ModifiedDate"); }
			}

			public static Field Active
			{
				get { return Table<UserProperty>.Field("Active"); }
			}

			#endregion
		}

		#endregion
	}
}
