/*
 * Defines two data-framework records, a person and a filter that belongs to a group. Each keeps
 * its state in private fields behind properties, and most of those properties raise change
 * notifications only when the new value differs from the old one. Attributes on the properties map
 * them to columns, foreign keys and related records, and the nested Where classes expose the same
 * names as query fields. Each record round-trips through XML: WriteXml emits every stored field,
 * SetValueFromXml matches incoming elements by name, and WritePrintXml emits a display form. The
 * gender and group objects are resolved from shared caches by their stored ids.
 */
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.Utils;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework {
	public class Person: DataFrameworkObject, IPerson {

		/// <summary>
		/// These name constants serve as XML element names, property-change names and column names,
		/// so renaming one changes all three; PERSON_ID is internal because the related-column
		/// attribute for the fingerprint foreign key also uses it.
		/// </summary>
		internal const string PERSON_ID									= "PersonId";
		private const string FINGERPRINTS								= "Fingerprints";
		private const string ADDRESS_ID									= "AddressId";
		private const string ADDRESS									= "Address";
		private const string SECONDARY_ADDRESS_ADDRESS_ID				= "SecondaryAddressAddressId";
		private const string SECONDARY_ADDRESS							= "SecondaryAddress";
		private const string SIGNATURE_ID								= "SignatureId";
		private const string SIGNATURE									= "Signature";
		private const string GENDER_PARAMETER_ID						= "GenderParameterId";
		private const string GENDER										= "Gender";
		private const string FIRST_NAME									= "FirstName";
		private const string MIDDLE_NAME								= "MiddleName";
		private const string LAST_NAME									= "LastName";
		private const string SUFFIX										= "Suffix";
		private const string DATE_OF_BIRTH								= "DateOfBirth";
		private const string SOCIAL_SECURITY_NUMBER						= "SocialSecurityNumber";
		private const string PRIMARY_PHONE_NUMBER						= "PrimaryPhoneNumber";
		private const string SECONDARY_PHONE_NUMBER						= "SecondaryPhoneNumber";
		private const string EMAIL_ADDRESS								= "EmailAddress";

		private int _PersonId;
		/// <summary>
		/// The constructor replaces this with a ChildCollection bound to this person, and the
		/// private setter on Fingerprints means callers change the list's contents rather than
		/// replace the list.
		/// </summary>
		private IList<Fingerprint> _Fingerprints;
		private Address _Address;
		private Address _SecondaryAddress;
		private Signature _Signature;
		private int? _GenderParameterId;
		private string _FirstName;
		private string _MiddleName;
		private string _LastName;
		private string _Suffix;
		private DateTime? _DateOfBirth;
		private string _SocialSecurityNumber;
		private string _PrimaryPhoneNumber;
		private string _SecondaryPhoneNumber;
		private string _EmailAddress;

		/// <summary>
		/// Delegates to FormatName with the Lfm layout, so the result is rebuilt from the current
		/// name fields on every read.
		/// </summary>
		public string FullName => this.FormatName(FullNameFormat.Lfm);

		/// <summary>
		/// True only when a signature exists and it reports binary data, so a template signature
		/// with no data still gives false.
		/// </summary>
		public bool HasSignature => _Signature != null && _Signature.HasBinaryData;

		[PrimaryKeyColumn]
		public Int32 PersonId {
			get { return this._PersonId; }
			set {
				if(this._PersonId != value) {
					this._PersonId = value;
					this.OnPropertyChanged(PERSON_ID);
				}
			}
		}

		/// <summary>
		/// One-to-many link: fingerprint rows carry this person's PersonId as their foreign key,
		/// the reverse of the address and signature links below, where the person holds the key.
		/// </summary>
		[RelatedColumn(
			PrimaryKeyDeclaringType = typeof(Person),
			PrimaryKeyName = PERSON_ID,
			ForeignKeyDeclaringType = typeof(Fingerprint),
			ForeignKeyName = PERSON_ID,
			RelatedColumnType = RelatedColumnType.OneToMany
		)]
		public IList<Fingerprint> Fingerprints {
			get { return _Fingerprints; }
			private set { _Fingerprints = value; }
		}

		[RelatedColumn(
			PrimaryKeyDeclaringType = typeof(Address),
			PrimaryKeyName = Address.ADDRESS_ID,
			ForeignKeyDeclaringType = typeof(Person),
			ForeignKeyName = ADDRESS_ID
		)]
		public Address Address {
			get { return this._Address; }
			set {
				// Object.Equals tolerates null on either side, and assigning an equal value raises
				// no notification.
				if(!Object.Equals(this._Address, value)) {
					this._Address = value;
					this.OnPropertyChanged(ADDRESS);
				}
			}
		}

		[RelatedColumn(
			PrimaryKeyDeclaringType = typeof(Address),
			PrimaryKeyName = Address.ADDRESS_ID,
			ForeignKeyDeclaringType = typeof(Person),
			ForeignKeyName = SECONDARY_ADDRESS_ADDRESS_ID
		)]
		public Address SecondaryAddress {
			get { return this._SecondaryAddress; }
			set {
				if(!Object.Equals(this._SecondaryAddress, value)) {
					this._SecondaryAddress = value;
					this.OnPropertyChanged(SECONDARY_ADDRESS);
				}
			}
		}

		[RelatedColumn(
			PrimaryKeyDeclaringType = typeof(Signature),
			PrimaryKeyName = Signature.SIGNATURE_ID,
			ForeignKeyDeclaringType = typeof(Person),
			ForeignKeyName = SIGNATURE_ID
		)]
		public Signature Signature {
			get { return this._Signature; }
			set {
				if(!Object.Equals(this._Signature, value)) {
					this._Signature = value;
					this.OnPropertyChanged(SIGNATURE);
				}
			}
		}

		/// <summary>
		/// The foreign key is nullable, so a person may have no gender.
		/// </summary>
		[ForeignKeyColumn(
			PrimaryKeyDeclaringType = typeof(Parameter),
			PrimaryKeyName = Parameter.PARAMETER_ID,
			ForeignKeyName = GENDER_PARAMETER_ID,
			ObjectName = GENDER
		)]
		public Int32? GenderParameterId {
			get { return this._GenderParameterId; }
			set {
				if(this._GenderParameterId != value) {
					this._GenderParameterId = value;
					this.OnPropertyChanged(GENDER_PARAMETER_ID);
					// Gender is computed from this id, so both notifications are raised to refresh
					// anything bound to either property.
					this.OnPropertyChanged(GENDER);
				}
			}
		}
		[ParameterCategory("Genders")]
		public IParameter Gender {
			// Each read resolves through ParameterCache, and a null id returns null without
			// touching the cache.
			get { return _GenderParameterId.HasValue ? ParameterCache.Default.Lookup(_GenderParameterId.Value) : default(IParameter); }
			// Setting null clears the id; otherwise only the ParameterId is kept. Both cases go
			// through the GenderParameterId setter, so its notifications fire.
			set { GenderParameterId = value?.ParameterId; }
		}

		/// <summary>
		/// StringLength caps the value for validation; the other text columns use the same pattern
		/// with their own limits.
		/// </summary>
		[Column, StringLength(50)]
		public String FirstName {
			get { return this._FirstName; }
			set {
				if(this._FirstName != value) {
					this._FirstName = value;
					this.OnPropertyChanged(FIRST_NAME);
				}
			}
		}

		[Column, StringLength(50)]
		public String MiddleName {
			get { return this._MiddleName; }
			set {
				if(this._MiddleName != value) {
					this._MiddleName = value;
					this.OnPropertyChanged(MIDDLE_NAME);
				}
			}
		}

		[Column, StringLength(50)]
		public String LastName {
			get { return this._LastName; }
			set {
				if(this._LastName != value) {
					this._LastName = value;
					this.OnPropertyChanged(LAST_NAME);
				}
			}
		}

		[Column, StringLength(50)]
		public String Suffix {
			get { return this._Suffix; }
			set {
				if(this._Suffix != value) {
					this._Suffix = value;
					this.OnPropertyChanged(SUFFIX);
				}
			}
		}

		[Column]
		public DateTime? DateOfBirth {
			get { return this._DateOfBirth; }
			set {
				if(this._DateOfBirth != value) {
					this._DateOfBirth = value;
					this.OnPropertyChanged(DATE_OF_BIRTH);
				}
			}
		}

		[Column, StringLength(25)]
		public String SocialSecurityNumber {
			get { return this._SocialSecurityNumber; }
			set {
				if(this._SocialSecurityNumber != value) {
					this._SocialSecurityNumber = value;
					this.OnPropertyChanged(SOCIAL_SECURITY_NUMBER);
				}
			}
		}

		[Column, StringLength(50)]
		public String PrimaryPhoneNumber {
			get { return this._PrimaryPhoneNumber; }
			set {
				if(this._PrimaryPhoneNumber != value) {
					this._PrimaryPhoneNumber = value;
					this.OnPropertyChanged(PRIMARY_PHONE_NUMBER);
				}
			}
		}

		[Column, StringLength(50)]
		public String SecondaryPhoneNumber {
			get { return this._SecondaryPhoneNumber; }
			set {
				if(this._SecondaryPhoneNumber != value) {
					this._SecondaryPhoneNumber = value;
					this.OnPropertyChanged(SECONDARY_PHONE_NUMBER);
				}
			}
		}

		[Column, StringLength(255)]
		public String EmailAddress {
			get { return this._EmailAddress; }
			set {
				if(this._EmailAddress != value) {
					this._EmailAddress = value;
					this.OnPropertyChanged(EMAIL_ADDRESS);
				}
			}
		}

		/// <summary>
		/// Builds a person with no optional parts, which is the same as GetTemplate().
		/// </summary>
		public Person(): this(TemplateParts.None) {
		}

		/// <summary>
		/// Copies the first, middle and last name and the suffix onto the target person.
		/// </summary>
		public void CopyNameTo(Person target) {
			// The null check runs before any assignment, so a failed call leaves nothing
			// half-copied; each setter on target raises its own notification only for names that
			// differ.
			if(target == null) throw new ArgumentNullException("target");
			target.FirstName = FirstName;
			target.MiddleName = MiddleName;
			target.LastName = LastName;
			target.Suffix = Suffix;
		}

		/// <summary>
		/// Both addresses are always created, but a fingerprint and a signature are created only
		/// when their flags are set. Example: PersonFingerprints|PersonSignature gives one
		/// fingerprint, two addresses and a signature, while None gives an empty list, two
		/// addresses and a null signature. The flags are passed down to each child.
		/// </summary>
		public Person(TemplateParts templateParts): base() {
			Fingerprints = new ChildCollection<Person, Fingerprint>(this);
			if((templateParts & TemplateParts.PersonFingerprints) == TemplateParts.PersonFingerprints) {
				Fingerprints.Add(new Fingerprint(templateParts));
			}
			// The backing fields are assigned directly, so construction raises no change
			// notifications.
			_Address = new Address(templateParts);
			_SecondaryAddress = new Address(templateParts);
			if((templateParts & TemplateParts.PersonSignature) == TemplateParts.PersonSignature) {
				_Signature = new Signature(templateParts);
			}
		}

		protected override object PKeyValue {
			// Zero is treated as "no key", so an unsaved person reports null. Example: 0 gives
			// null, 42 gives 42. Setting null stores 0 through the PersonId setter, which does
			// raise a notification.
			get { return _PersonId == default(int) ? default(int?) : _PersonId; }
			set { PersonId = ((int?)value) ?? default(int); }
		}

		/// <summary>
		/// Fields are written in a fixed order, and the base class's elements follow them because
		/// base.WriteXml is called last.
		/// </summary>
		protected override void WriteXml(XmlWriter writer) {
			writer.AddItem(PERSON_ID, _PersonId);
			writer.AddItem(FINGERPRINTS, Fingerprints);
			writer.AddItem(ADDRESS, _Address);
			writer.AddItem(SECONDARY_ADDRESS, _SecondaryAddress);
			writer.AddItem(SIGNATURE, _Signature);
			writer.AddItem(GENDER_PARAMETER_ID, _GenderParameterId);
			writer.AddItem(FIRST_NAME, _FirstName);
			writer.AddItem(MIDDLE_NAME, _MiddleName);
			writer.AddItem(LAST_NAME, _LastName);
			writer.AddItem(SUFFIX, _Suffix);
			writer.AddItem(DATE_OF_BIRTH, _DateOfBirth);
			writer.AddItem(SOCIAL_SECURITY_NUMBER, _SocialSecurityNumber);
			writer.AddItem(PRIMARY_PHONE_NUMBER, _PrimaryPhoneNumber);
			writer.AddItem(SECONDARY_PHONE_NUMBER, _SecondaryPhoneNumber);
			writer.AddItem(EMAIL_ADDRESS, _EmailAddress);
			base.WriteXml(writer);
		}
		/// <summary>
		/// Called with the reader positioned on one element. It assigns backing fields directly, so
		/// loading raises no change notifications, and any name not listed here is passed on to the
		/// base class.
		/// </summary>
		protected override void SetValueFromXml(XmlReader reader) {
			switch(reader.Name) {
				case PERSON_ID:
					_PersonId = reader.ReadElementContentAsInt();
					break;
				case FINGERPRINTS:
					// Clearing first makes the read replace the collection, including any template
					// fingerprint added by the constructor, rather than append to it.
					Fingerprints.Clear();
					Fingerprints.AddRange(reader.ReadElementContentAsEnumerable<Fingerprint>());
					break;
				case ADDRESS:
					// Nested records are read whole through the ReadContentAs extension, in
					// contrast to the plain scalar reads around it.
					_Address = reader.ReadContentAs<Address>();
					break;
				case SECONDARY_ADDRESS:
					_SecondaryAddress = reader.ReadContentAs<Address>();
					break;
				case SIGNATURE:
					_Signature = reader.ReadContentAs<Signature>();
					break;
				case GENDER_PARAMETER_ID:
					// When the element is present, the id always gets a value; when it is absent,
					// the id keeps its current value.
					_GenderParameterId = reader.ReadElementContentAsInt();
					break;
				case FIRST_NAME:
					_FirstName = reader.ReadElementContentAsString();
					break;
				case MIDDLE_NAME:
					_MiddleName = reader.ReadElementContentAsString();
					break;
				case LAST_NAME:
					_LastName = reader.ReadElementContentAsString();
					break;
				case SUFFIX:
					_Suffix = reader.ReadElementContentAsString();
					break;
				case DATE_OF_BIRTH:
					// Parsed by XmlReader's DateTime conversion, so the text must be in a form
					// that conversion accepts.
					_DateOfBirth = reader.ReadElementContentAsDateTime();
					break;
				case SOCIAL_SECURITY_NUMBER:
					_SocialSecurityNumber = reader.ReadElementContentAsString();
					break;
				case PRIMARY_PHONE_NUMBER:
					_PrimaryPhoneNumber = reader.ReadElementContentAsString();
					break;
				case SECONDARY_PHONE_NUMBER:
					_SecondaryPhoneNumber = reader.ReadElementContentAsString();
					break;
				case EMAIL_ADDRESS:
					_EmailAddress = reader.ReadElementContentAsString();
					break;
				default: base.SetValueFromXml(reader);
					break;
			}
		}
		/// <summary>
		/// The display form uses AddPrintItem for nested objects and writes the resolved Gender
		/// parameter in place of GenderParameterId.
		/// </summary>
		protected override void WritePrintXml(XmlWriter writer) {
			writer.AddItem(PERSON_ID, _PersonId);
			writer.AddPrintItem(FINGERPRINTS, Fingerprints);
			writer.AddPrintItem(ADDRESS, _Address);
			writer.AddPrintItem(SECONDARY_ADDRESS, _SecondaryAddress);
			writer.AddPrintItem(SIGNATURE, _Signature);
			writer.AddPrintItem(GENDER, Gender);
			writer.AddItem(FIRST_NAME, _FirstName);
			writer.AddItem(MIDDLE_NAME, _MiddleName);
			writer.AddItem(LAST_NAME, _LastName);
			writer.AddItem(SUFFIX, _Suffix);
			writer.AddItem(DATE_OF_BIRTH, _DateOfBirth);
			writer.AddItem(SOCIAL_SECURITY_NUMBER, _SocialSecurityNumber);
			writer.AddItem(PRIMARY_PHONE_NUMBER, _PrimaryPhoneNumber);
			writer.AddItem(SECONDARY_PHONE_NUMBER, _SecondaryPhoneNumber);
			writer.AddItem(EMAIL_ADDRESS, _EmailAddress);
			base.WritePrintXml(writer);
		}

		/// <summary>
		/// Both factories call the flagged constructor; the parameterless one is the same as
		/// passing None.
		/// </summary>
		public static Person GetTemplate() => new Person(TemplateParts.None);
		public static Person GetTemplate(TemplateParts templateParts) => new Person(templateParts);

		/// <summary>
		/// Builds query fields from the same name constants used for columns, so a filter here
		/// matches the mapped property.
		/// </summary>
		public class Where {

			public static Field PersonId => Table<Person>.Field(PERSON_ID);

			public static Field AddressId => Table<Person>.Field(ADDRESS_ID);

			public static Field SecondaryAddressAddressId => Table<Person>.Field(SECONDARY_ADDRESS_ADDRESS_ID);

			public static Field SignatureId => Table<Person>.Field(SIGNATURE_ID);

			public static Field GenderParameterId => Table<Person>.Field(GENDER_PARAMETER_ID);

			public static Field FirstName => Table<Person>.Field(FIRST_NAME);

			public static Field MiddleName => Table<Person>.Field(MIDDLE_NAME);

			public static Field LastName => Table<Person>.Field(LAST_NAME);

			public static Field Suffix => Table<Person>.Field(SUFFIX);

			public static Field DateOfBirth => Table<Person>.Field(DATE_OF_BIRTH);

			public static Field SocialSecurityNumber => Table<Person>.Field(SOCIAL_SECURITY_NUMBER);

			public static Field PrimaryPhoneNumber => Table<Person>.Field(PRIMARY_PHONE_NUMBER);

			public static Field SecondaryPhoneNumber => Table<Person>.Field(SECONDARY_PHONE_NUMBER);

			public static Field EmailAddress => Table<Person>.Field(EMAIL_ADDRESS);

			/// <summary>
			/// These three are named by literals because this class declares no constants for them.
			/// </summary>
			public static Field ModifiedBy => Table<Person>.Field("ModifiedBy");

			public static Field ModifiedDate => Table<Person>.Field("ModifiedDate");

			public static Field Active => Table<Person>.Field("Active");

		}

	}

	/// <summary>
	/// A filter belongs to one group through IChildOf and stores a table name with condition text
	/// of up to 1000 characters.
	/// </summary>
	public class Filter: DataFrameworkObject, IChildOf<IGroup> {

		internal const string FILTER_ID = "FilterId";
		private const string GROUP_ID = "GroupId";
		private const string GROUP = "Group";
		private const string NAME = "Name";
		private const string TABLE = "Table";
		private const string CONDITION = "Condition";

		private int _FilterId;
		private int _GroupId;
		private string _Name;
		private string _Table;
		private string _Condition;

		[PrimaryKeyColumn]
		public Int32 FilterId {
			get { return this._FilterId; }
			set {
				if(this._FilterId != value) {
					this._FilterId = value;
					this.OnPropertyChanged(FILTER_ID);
				}
			}
		}

		/// <summary>
		/// The key is not nullable, so an unassigned filter holds GroupId 0.
		/// </summary>
		[ForeignKeyColumn(
			PrimaryKeyDeclaringType = typeof(Group),
			PrimaryKeyName = "GroupId",
			ForeignKeyName = GROUP_ID,
			ObjectName = GROUP
		)]
		public Int32 GroupId {
			get { return this._GroupId; }
			set {
				if(this._GroupId != value) {
					this._GroupId = value;
					this.OnPropertyChanged(GROUP_ID);
					this.OnPropertyChanged(GROUP);
				}
			}
		}

		public IGroup Group {
			// Every read goes through GroupCache using the stored id; no group object is held
			// here.
			get { return GroupCache.Default.Lookup(_GroupId); }
			set {
				// Null is rejected because the non-nullable GroupId has no way to represent "no
				// group".
				if(value == null) {
					throw new ArgumentNullException(nameof(value));
				}
				GroupId = value.GroupId;
			}
		}

		[Column, StringLength(50)]
		public String Name {
			get { return this._Name; }
			set {
				if(this._Name != value) {
					this._Name = value;
					this.OnPropertyChanged(NAME);
				}
			}
		}

		[Column, StringLength(50)]
		public String Table {
			get { return this._Table; }
			set {
				if(this._Table != value) {
					this._Table = value;
					this.OnPropertyChanged(TABLE);
				}
			}
		}

		[Column, StringLength(1000)]
		public String Condition {
			get { return this._Condition; }
			set {
				if(this._Condition != value) {
					this._Condition = value;
					this.OnPropertyChanged(CONDITION);
				}
			}
		}

		public Filter(): this(TemplateParts.None) {
		}

		/// <summary>
		/// A filter has no optional parts, so the flags have no effect here.
		/// </summary>
		public Filter(TemplateParts templateParts): base() {
		}

		protected override object PKeyValue {
			get { return _FilterId == default(int) ? default(int?) : _FilterId; }
			set { FilterId = ((int?)value) ?? default(int); }
		}

		protected override void WriteXml(XmlWriter writer) {
			writer.AddItem(FILTER_ID, _FilterId);
			writer.AddItem(GROUP_ID, _GroupId);
			writer.AddItem(NAME, _Name);
			writer.AddItem(TABLE, _Table);
			writer.AddItem(CONDITION, _Condition);
			base.WriteXml(writer);
		}
		protected override void SetValueFromXml(XmlReader reader) {
			switch(reader.Name) {
				case FILTER_ID:
					_FilterId = reader.ReadElementContentAsInt();
					break;
				case GROUP_ID:
					_GroupId = reader.ReadElementContentAsInt();
					break;
				case NAME:
					_Name = reader.ReadElementContentAsString();
					break;
				case TABLE:
					_Table = reader.ReadElementContentAsString();
					break;
				case CONDITION:
					_Condition = reader.ReadElementContentAsString();
					break;
				default: base.SetValueFromXml(reader);
					break;
			}
		}
		/// <summary>
		/// The display form leaves out GroupId and writes only the filter's own fields before those
		/// of the base class.
		/// </summary>
		protected override void WritePrintXml(XmlWriter writer) {
			writer.AddItem(FILTER_ID, _FilterId);
			writer.AddItem(NAME, _Name);
			writer.AddItem(TABLE, _Table);
			writer.AddItem(CONDITION, _Condition);
			base.WritePrintXml(writer);
		}

		/// <summary>
		/// A parent group attaches the filter through this call. Assigning Group sets GroupId and
		/// raises both notifications, and a null parent throws ArgumentNullException.
		/// </summary>
		void IChildOf<IGroup>.SetParent(IGroup value) {
			Group = value;
		}

		public static Filter GetTemplate() => new Filter(TemplateParts.None);
		public static Filter GetTemplate(TemplateParts templateParts) => new Filter(templateParts);

		/// <summary>
		/// Query fields for filters, built from the same constants as the columns above.
		/// </summary>
		public class Where {

			public static Field FilterId => Table<Filter>.Field(FILTER_ID);

			public static Field GroupId => Table<Filter>.Field(GROUP_ID);

			public static Field Name => Table<Filter>.Field(NAME);

			public static Field Table => Table<Filter>.Field(TABLE);

			public static Field Condition => Table<Filter>.Field(CONDITION);

			public static Field ModifiedBy => Table<Filter>.Field("ModifiedBy");

			public static Field ModifiedDate => Table<Filter>.Field("ModifiedDate");

			public static Field Active => Table<Filter>.Field("Active");

		}

	}
}
