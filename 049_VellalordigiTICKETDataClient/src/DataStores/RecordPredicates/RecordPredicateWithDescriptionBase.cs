/*
 * Base for record predicates that carry the object type and known types, a description and a
 * matching test; subclasses supply only IsMatch and Description, and IsAll is always false.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using Vellalor.digiTICKET.Data.Client.DataStores;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
	internal abstract class RecordPredicateWithDescriptionBase : IRecordPredicateWithDescription
	{
		public Type[] KnownTypes { get; private set; }
		public Type ObjectType { get; private set; }
		/// <summary>
		/// Wraps IsMatch in a new delegate on every access.
		/// </summary>
		public RecordPredicate Predicate { get { return new RecordPredicate(IsMatch); } }
		public abstract string Description { get; }
		public bool IsAll { get { return false; } }

		protected abstract bool IsMatch(IRecord record);

		public static IEqualityComparer GetComparer(IColumnProperty columnProperty)
		{
			// An ordinal string comparer is swapped for its case-insensitive form; any other
			// comparer is returned unchanged.
			return (Equals(columnProperty.Comparer, StringComparer.Ordinal)) ? StringComparer.OrdinalIgnoreCase : columnProperty.Comparer;
		}

		protected RecordPredicateWithDescriptionBase([NotNull] Type objectType, Type[] knownTypes)
		{
			if (objectType == null) { throw new ArgumentNullException("objectType"); }

			ObjectType = objectType;
			KnownTypes = knownTypes;
		}
	}
}
