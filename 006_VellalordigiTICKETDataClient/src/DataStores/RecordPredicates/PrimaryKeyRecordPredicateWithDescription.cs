using System;

using System.Collections;
using System.Diagnostics;

using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities.Annotations;




namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates {
	/// <summary>
	/// Creates an instance of the PrimaryKeyRecordPredicateWithDescription class which represents a record predicate used in querying(retrieving) collections of records of a given type;
	/// optionally supporting a list of possible Known Types which may occur if/when the type is polymorphic (has derived types and may participate in polymorphism)
	/// and the known type(s) are not known at compilation time.
	/// </summary>
	internal class PrimaryKeyRecordPredicateWithDescription : IRecordPredicateWithDescription {

		#region Public Properties
		/// <summary>
		/// Gets or sets the column property which represents the primary key to be used for matching.
		/// </summary>
		/// <value>The column property which represents the primary key to be used for matching.
		/// </value>
		/// <item name="ColumnProperty" type="read-only"></item>
		public IColumnProperty ColumnProperty { get; private set; }

		/// <summary>
		/// The delegate that tests a single primary key value; the record-level Predicate wraps it,
		/// so both always agree.
		/// </summary>
		public PrimaryKeyValuePredicate PrimaryKeyValuePredicate { get; private set; }
		/// <summary>
		/// The key values the query selects; the constructor rejects null and an empty collection,
		/// so this always holds at least one value.
		/// </summary>
		public ICollection PrimaryKeyValues { get; private set; }
		#endregion


		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PrimaryKeyRecordPredicateWithDescription"/> class.
		/// </summary>
		/// <param name="objectType">The <see cref="System.Type"/> of persisted object targeted by the query.</param>
		/// <param name="columnProperty">The <see cref="ColumnProperty"/> representing the column containing the primary key value.</param>
		[DebuggerStepThrough]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
		public PrimaryKeyRecordPredicateWithDescription([NotNull] Type objectType, [NotNull] IColumnProperty columnProperty, [NotNull] String description, [NotNull] PrimaryKeyValuePredicate primaryKeyValuePredicate, [NotNull] ICollection primaryKeyValues, [CanBeNull]Type[] knownTypes) {
			#region Validation
			// All arguments except knownTypes are required; each null is rejected before any
			// property is set, so a failed construction leaves no partly built instance.
			if (objectType == null) {
				throw new ArgumentNullException("objectType");
			}
			if (columnProperty == null) {
				throw new ArgumentNullException("columnProperty");
			}
			if (description == null) {
				throw new ArgumentNullException("description");
			}
			if (primaryKeyValuePredicate == null) {
				throw new ArgumentNullException("primaryKeyValuePredicate");
			}
			// Only the exact empty string is rejected here; a description of whitespace passes,
			// since it is used as logging text.
			if (description == String.Empty) {
				throw new ArgumentException("Value is empty", "description");
			}
			if (primaryKeyValues == null) {
				throw new ArgumentNullException("primaryKeyValues");
			}
			// An empty key collection would describe a query that selects nothing, so it is
			// refused rather than allowed to match no records.
			if (primaryKeyValues.Count == 0) {
				throw new ArgumentException("Value is empty", "primaryKeyValues");
			}
			#endregion

			this.ObjectType = objectType;
			this.ColumnProperty = columnProperty;
			this.Description = description;
			this.PrimaryKeyValuePredicate = primaryKeyValuePredicate;
			// The record predicate only forwards the record's primary key to the key predicate, so
			// matching never looks at any other column.
			this.Predicate = new RecordPredicate((record) => primaryKeyValuePredicate(record.PrimaryKeyValue));
			this.PrimaryKeyValues = primaryKeyValues;
			// May be null; known types are kept for describing polymorphic results and never
			// change what Predicate matches.
			this.KnownTypes = knownTypes;
		}
		#endregion

		#region IRecordPredicateWithDescription Implementation
		/// <summary>
		/// Gets the description suitable for use in logging.
		/// </summary>
		/// <value>
		/// The description suitable for use in logging.
		/// </value>
		/// <item name="Description" type="read-only"></item>
		public String Description { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance represents the predicate which matches all records in the table.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance matches all records in the table; otherwise, <c>false</c>.
		/// </value>
		/// <item name="IsAll" type="read-only"></item>
		public Boolean IsAll {
			[DebuggerStepThrough]
			get {
				// A primary key predicate always narrows the selection, so callers must never
				// treat it as a request for the whole table.
				return false; // We don't want to return all records when there is a PK predicate
			}
		}

		/// <summary>
		/// Gets the optional list of known Types which may occur if/when the type is polymorphic (has derived types and may participate in polymorphism)
		/// and the known type(s) are not known at compilation time.
		/// This should include <see cref="ObjectType"/> if the intended type has derived types at compilation time but is to create an instace containing a derived type.
		/// This can be derived if a frameworm implementation doesn't allow it to be provided at creation time.
		/// Neither this property, nor the constructor argument, nor the value returned by the derivation algorithm
		/// will ever affect the underlying <see cref="Predicate"/>.
		/// </summary>
		/// <value>
		/// The optional list of known Types which may occur if/when the type is polymorphic.
		/// </value>
		/// <item name="KnownTypes" type="read-only"></item>
		public Type[] KnownTypes { get; private set; }

		/// <summary>
		/// Gets the type of the data object to is request persisted objects of the pedicate.
		/// </summary>
		/// <value>
		/// The type of the data object to is request persisted objects of the pedicate.
		/// </value>
		/// <item name="ObjectType" type="read-only"></item>
		public Type ObjectType { get; private set; }

		/// <summary>
		/// Gets the <see cref="RecordPredicate"/>.
		/// </summary>
		/// <value>
		/// The <see cref="RecordPredicate"/>.
		/// </value>
		/// <item name="Predicate" type="read-only"></item>
		public RecordPredicate Predicate { get; private set; }
		#endregion
	}
}
