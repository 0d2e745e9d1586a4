/*
 * Builds record predicates paired with readable descriptions. Sources are an object type, a list
 * of primary key values, or template objects whose non-empty fields act as filters. Within one
 * template, the per-field predicates are combined with AND; across several templates, the template
 * predicates are combined with OR. Combining wraps each delegate in an expression tree that calls
 * it, joins the calls with short-circuit operators and compiles the result into one delegate. A
 * template with no usable fields yields a predicate matching all records. The Create methods throw
 * wherever the matching TryCreate returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
	internal class RecordPredicateWithDescriptionProvider
	{
		private const string AND_DESCRIPTION = "AND";
		private const string OR_DESCRIPTION = "OR";

		public bool TryGetItem(Type objectType, Type[] knownTypes, out IRecordPredicateWithDescription result)
		{
			return TryCreate(objectType, knownTypes, out result);
		}

		public bool TryGetItem<T>(IEnumerable<T> templates, Type[] knownTypes, out IRecordPredicateWithDescription result) where T : IDatabaseObject
		{
			return TryCreate(templates, knownTypes, out result);
		}

		public bool TryGetItem<T>(T template, Type[] knownTypes, out IRecordPredicateWithDescription result) where T : IDatabaseObject
		{
			return TryCreate(template, knownTypes, out result);
		}

		public static IRecordPredicateWithDescription Create(Type objectType, Type[] knownTypes)
		{
			IRecordPredicateWithDescription result;
			if (!TryCreate(objectType, knownTypes, out result)) {
				throw new InvalidOperationException("Unable to create record context predicate");
			}
			return result;
		}

		/// <summary>
		/// Matches the records whose primary key is one of the values, compared as the key
		/// column compares them.
		/// </summary>
		public static IRecordPredicateWithDescription Create(Type objectType, IColumnProperty primaryKey, System.Collections.ICollection primaryKeyValues, Type[] knownTypes)
		{
			// The comparer comes from the key column, so matching follows that column's equality
			// rather than plain object equality.
			var comparer = RecordPredicateWithDescriptionBase.GetComparer(primaryKey);
			// Values are copied into an array once, and the predicate and description both use
			// that array. For key Id with values 3 and 7, the description is "Id IN (3, 7)".
			// Invariant culture keeps the formatting independent of the current culture.
			var values = primaryKeyValues.Cast<object>().ToArray();
			return new PrimaryKeyRecordPredicateWithDescription(objectType, primaryKey,
				string.Format("{0} IN ({1})", primaryKey.Name, string.Join(", ", values.Select(x => Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray())),
				x => values.Any(y => comparer.Equals(x, y)), primaryKeyValues, knownTypes);
		}

		public static IRecordPredicateWithDescription Create<T>(IEnumerable<T> templates, Type[] knownTypes) where T : IDatabaseObject
		{
			IRecordPredicateWithDescription result;
			if (!TryCreate(templates, knownTypes, out result)) {
				throw new InvalidOperationException("Unable to create record context predicate");
			}
			return result;
		}

		public static IRecordPredicateWithDescription Create<T>(T[] templates, Type[] knownTypes) where T : IDatabaseObject
		{
			return Create((IEnumerable<T>) templates, knownTypes);
		}

		public static IRecordPredicateWithDescription Create<T>(T template, Type[] knownTypes) where T : IDatabaseObject
		{
			IRecordPredicateWithDescription result;
			if (!TryCreate(template, knownTypes, out result)) {
				throw new InvalidOperationException("Unable to create record context predicate");
			}
			return result;
		}

		private static IEnumerable<KeyValuePair<IColumnProperty, object>> GetNonEmptyFieldsWithValues(IDataFramework value)
		{
			// Drops each field whose column treats its value as empty, and any column named Active
			// in any casing, so such fields never constrain a match.
			return value.GetNonEmptyFieldsWithValues().Where(x => !x.Key.IsNullOrEmpty(x.Value) && !string.Equals(x.Key.Name, "Active", StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Returns false for a null or empty sequence. A single delegate is returned as is without
		/// compiling. Otherwise every delegate is joined left to right with AndAlso or OrElse, so
		/// evaluation stops at the first deciding result. If any item is not a Delegate, the result
		/// is null.
		/// </summary>
		private static bool TryCombineDelegates<TDelegate>(IEnumerable<TDelegate> recordPredicates, bool isAnd, out TDelegate result) where TDelegate : class
		{
			if (recordPredicates == null) {
				result = null;
			}
			else {
				var recordPredicateArray = recordPredicates.ToArray();
				switch (recordPredicateArray.Length) {
					case 0:
						result = null;
						break;

					case 1:
						result = recordPredicateArray[0];
						break;

					default:
						Expression<TDelegate> lhs;
						if (!TryGetExpression(recordPredicateArray[0], out lhs)) {
							lhs = null;
						}
						else {
							for (var index = 1; index < recordPredicateArray.Length; ++index) {
								Expression<TDelegate> rhs;
								// Passing the first lambda's parameters makes every call share one
								// parameter set, which the combined body needs to stay a valid
								// lambda.
								if (!TryGetExpression(recordPredicateArray[index], lhs.Parameters.ToArray(), out rhs)) {
									lhs = null;
									break;
								}
								var e = Expression.Invoke(rhs, lhs.Parameters.Cast<Expression>());
								lhs = isAnd ? Expression.Lambda<TDelegate>(Expression.AndAlso(lhs.Body, e), lhs.Parameters): Expression.Lambda<TDelegate>(Expression.OrElse(lhs.Body, e), lhs.Parameters);
							}
						}
						result = (lhs != null) ? lhs.Compile(): null;
						break;
				}
			}
			return result != null;
		}

		public static bool TryCreate(Type objectType, Type[] knownTypes, out IRecordPredicateWithDescription result)
		{
			// A null objectType gives false; otherwise the predicate accepts every record.
			result = (objectType != null) ? new RecordPredicateWithDescription {
				ObjectType = objectType,
				KnownTypes = knownTypes,
				Description = "All Records",
				Predicate = x => true
			}: null;
			return result != null;
		}

		public static bool TryCreate<T>(IEnumerable<T> templates, Type[] knownTypes, out IRecordPredicateWithDescription result) where T : IDatabaseObject
		{
			if (templates == null) {
				result = null;
			}
			else {
				var recordPredicates = new List<IRecordPredicateWithDescription>();
				// Null templates are skipped. If any remaining template cannot produce a
				// predicate, the list is emptied, and the method returns false.
				foreach (var template in templates.Where(x => !object.Equals(x, null))) {
					IRecordPredicateWithDescription recordPredicate;
					if (!TryCreate(template, knownTypes, out recordPredicate)) {
						recordPredicates.Clear();
						break;
					}
					// A template with no filtering fields matches everything, so the union matches
					// everything too. That single predicate replaces all others, and the remaining
					// templates are not examined.
					if (recordPredicate.Description == "All Records") {
						recordPredicates.Clear();
						recordPredicates.Add(recordPredicate);
						break;
					}
					recordPredicates.Add(recordPredicate);
				}
				// An empty list, from all-null templates or a failed template, gives false. A
				// single predicate keeps its own description. Several predicates are joined as "d1
				// OR d2".
				switch (recordPredicates.Count) {
					case 0:
						result = null;
						break;
					case 1:
						result = recordPredicates[0];
						break;
					default:
						RecordPredicate x;
						if (!TryCombineDelegates(recordPredicates.Select(u => u.Predicate), false, out x)) {
							result = null;
						}
						else {
							result = new RecordPredicateWithDescription {
								ObjectType = recordPredicates[0].ObjectType,
								KnownTypes = knownTypes,
								Description = string.Join(string.Format(" {0} ", OR_DESCRIPTION), recordPredicates.Select(y => y.Description).ToArray()),
								Predicate = x
							};
						}
						break;
				}
			}
			return result != null;
		}

		public static bool TryCreate<T>(T[] templates, Type[] knownTypes, out IRecordPredicateWithDescription result) where T : IDatabaseObject
		{
			return TryCreate((IEnumerable<T>) templates, knownTypes, out result);
		}

		private static RecordPredicateType GetRecordPredicateType(IColumnProperty column)
		{
			RecordPredicateType result;
			// A column is treated as the primary key when it equals the local primary key of its
			// declaring type. It is indexed when its property carries LocalIndexAttribute, found
			// with an inherited search. Every other column is non-indexed.
			if (column.Equals(DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty(column.DeclaringType))) {
				result = RecordPredicateType.PrimaryKey;
			}
			else if (PropertyCustomAttributeCache.Default.GetPropertiesWithAttributes<DataFramework.Supporting.Attributes.LocalIndexAttribute>(column.DeclaringType, true).ContainsKey(column.Property)) {
				result = RecordPredicateType.Indexed;
			}
			else {
				result = RecordPredicateType.NonIndexed;
			}
			return result;
		}

		public static bool TryCreate<T>(T template, Type[] knownTypes, out IRecordPredicateWithDescription result) where T : IDatabaseObject
		{
			// A template equal to default(T), such as null, gives false.
			if (object.Equals(template, default(T))) {
				result = null;
			}
			else {
				// The runtime type is used rather than T, so the predicate targets the concrete
				// record type.
				var declaringType = template.GetType();

				var recordPredicates = new List<IRecordPredicateWithDescription>();

				var dataFramework = template as IDataFramework;
				// Templates that are not IDataFramework contribute only their primary key, and
				// only when that key is non-empty.
				if (dataFramework == null) {
					var primaryKeyValue = template.GetLocalPrimaryKeyValue();
					var column = DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty(declaringType);
					if (!column.IsNullOrEmpty(primaryKeyValue)) {
						recordPredicates.Add(Create(declaringType, column, new[] { primaryKeyValue }, knownTypes));
					}
				}
				else {
					foreach (var keyValuePair in GetNonEmptyFieldsWithValues(dataFramework)) {
						var column = keyValuePair.Key;
						var value = keyValuePair.Value;
						IRecordPredicateWithDescription recordPredicate;
						switch (GetRecordPredicateType(column)) {
							case RecordPredicateType.PrimaryKey:
								// Each non-empty field becomes one predicate, built according to
								// the kind of its column.
								recordPredicate = Create(declaringType, column, new[] { value }, knownTypes);
								break;
							case RecordPredicateType.Indexed:
								recordPredicate = new IndexedRecordPredicateWithDescription(declaringType, column, value, knownTypes);
								break;
							case RecordPredicateType.NonIndexed:
								recordPredicate = new NonIndexedRecordPredicateWithDescription(declaringType, column, value, knownTypes);
								break;
							default:
								throw new InvalidOperationException();
						}
						recordPredicates.Add(recordPredicate);
					}
				}
				switch (recordPredicates.Count) {
					case 0:
						// A template with no usable fields falls back to the match-all predicate
						// for its runtime type. TryCreate on a type depends on that "All Records"
						// description.
						if (!TryCreate(declaringType, knownTypes, out result)) {
							result = null;
						}
						break;
					case 1:
						result = recordPredicates[0];
						break;
					default:
						RecordPredicate x;
						// Several field predicates must all hold, so they are combined with AND
						// and their descriptions joined as "d1 AND d2".
						if (!TryCombineDelegates(recordPredicates.Select(u => u.Predicate), true, out x)) {
							result = null;
						}
						else {
							result = new RecordPredicateWithDescription {
								ObjectType = declaringType,
								KnownTypes = knownTypes,
								Description = string.Join(string.Format(" {0} ", AND_DESCRIPTION), recordPredicates.Select(y => y.Description).ToArray()),
								Predicate = x
							};
						}
						break;
				}
			}
			return result != null;
		}

		/// <summary>
		/// Rebuilds the delegate as a lambda that calls its method with fresh parameters made from
		/// the method's own parameters. For an instance method, the captured target is embedded as
		/// a constant.
		/// </summary>
		private static bool TryGetExpression<TDelegate>(TDelegate value, out Expression<TDelegate> result) where TDelegate : class
		{
			var @delegate = value as Delegate;
			if (@delegate == null) {
				result = null;
			}
			else {
				var lhs = @delegate.Method.GetParameters().AsParameterExpressions();
				var body = (@delegate.Method.IsStatic ? Expression.Call(@delegate.Method, lhs.Cast<Expression>().ToArray()): Expression.Call(Expression.Constant(@delegate.Target), @delegate.Method, lhs.Cast<Expression>().ToArray()));
				result = Expression.Lambda<TDelegate>(body, lhs);
			}
			return result != null;
		}

		/// <summary>
		/// Builds the same kind of lambda but reuses the given parameters, so the call can be
		/// invoked inside an existing lambda body.
		/// </summary>
		private static bool TryGetExpression<TDelegate>(TDelegate value, ParameterExpression[] parameters, out Expression<TDelegate> result) where TDelegate : class
		{
			var @delegate = value as Delegate;
			if (@delegate == null) {
				result = null;
			}
			else {
				var body = (@delegate.Method.IsStatic ? Expression.Call(@delegate.Method, parameters.Cast<Expression>().ToArray()): Expression.Call(Expression.Constant(@delegate.Target), @delegate.Method, parameters.Cast<Expression>().ToArray()));
				result = Expression.Lambda<TDelegate>(body, parameters);
			}
			return result != null;
		}

		private enum RecordPredicateType
		{
			PrimaryKey,
			Indexed,
			NonIndexed
		}
	}
}
