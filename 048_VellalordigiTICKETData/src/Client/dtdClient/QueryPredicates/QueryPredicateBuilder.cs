/*
 * Builds QueryPredicate trees from an object type or from template objects. A type alone yields a
 * predicate matching all records. Each non-null template becomes a group of record predicates: one
 * for its primary key, then one for each other non-empty field, using an indexed lookup when the
 * property is indexed on its declaring type. Each predicate is named like key="value". The
 * per-template predicates are joined into a right-nested OR chain, and a template with no usable
 * values collapses the whole result to all records. CombineDelegates separately merges several
 * delegates into one compiled AND or OR expression.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using System.Linq;
using System.Linq.Expressions;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates
{
    public static class QueryPredicateBuilder
    {
        public static QueryPredicate Create<T>(params Type[] knownTypes)
            where T : class, IDatabaseObject
        {
            return Create(typeof(T), knownTypes);
        }

        public static QueryPredicate Create(Type objectType, params Type[] knownTypes)
        {
            return new AllRecordsQueryPredicate(objectType, knownTypes);
        }

        private static QueryPredicate Create(IDatabaseObject template, params Type[] knownTypes)
        {
            var lst = GetPredicates(template);
            // A template with no primary key and no non-empty fields gives no filter, so it
            // matches every record of its type.
            return lst.Any() ?
                new QueryPredicateGroup(template.GetType(), knownTypes, lst) :
                new AllRecordsQueryPredicate(template.GetType(), knownTypes);
        }

        public static QueryPredicate Create(IEnumerable<IDatabaseObject> templates, params Type[] knownTypes)
        {
            var lst = new List<QueryPredicate>();
            // Null templates are skipped. If every template is null the list stays empty, and
            // Combine throws ArgumentEmptyException.
            var where = templates
                .Where(x => !object.Equals(x, null));
            foreach (var template in where)
            {
                var qp = Create(template, knownTypes);
                // One all-records predicate already matches everything, so OR-ing it with the
                // others would change nothing; the result becomes just that predicate.
                if (qp is AllRecordsQueryPredicate)
                {
                    lst.Clear();
                    lst.Add(qp);
                    break;
                }
                lst.Add(qp);
            }
            return Combine(lst, false);
        }

        public static QueryPredicate Create<T>(IEnumerable<T> templates, params Type[] knownTypes)
            where T : IDatabaseObject
        {
            return Create(templates.Cast<IDatabaseObject>(), knownTypes);
        }

        private static IEnumerable<KeyValuePair<RecordPredicate, string>> GetPredicates(IDatabaseObject template)
        {
            var res = new List<KeyValuePair<RecordPredicate, string>>();
            KeyValuePair<RecordPredicate, string> predicate;
            // The primary key predicate comes first, followed by the field predicates of
            // IDataFramework templates.
            if (TryCreatePrimaryKey(template, out predicate))
            {
                res.Add(predicate);
            }
            var dfTemp = template as IDataFramework;
            if (dfTemp != null)
            {
                res.AddRange(GetPredicates(dfTemp));
            }
            return res;
        }

        private static IEnumerable<KeyValuePair<RecordPredicate, string>> GetPredicates(IDataFramework template)
        {
            var res = new List<KeyValuePair<RecordPredicate, string>>();
            //Define a function that determines if the property is the primary key or the active property.
            var templateType = template.GetType();
            var localPrimaryKeyName = template.GetLocalPrimaryKeyName();

            // Skips the local primary key only when the column is declared on the template's own
            // type, since TryCreatePrimaryKey already covers it. Any column named Active is
            // skipped regardless of its declaring type, and both names are compared ignoring case.
            Func<KeyValuePair<ColumnPropertyBase, object>, bool> isPrimaryKeyOrActivePredicate = x =>
                (x.Key.DeclaringType == templateType &&
                string.Equals(x.Key.Name, localPrimaryKeyName, StringComparison.OrdinalIgnoreCase)) ||
                string.Equals(x.Key.Name, "Active", StringComparison.OrdinalIgnoreCase);

            //Determine if the template has any values to work with.  If not, the following code is irrelevant.
            var indexedProperties = template.GetNonEmptyFieldsWithValues()
                .Where(x => !isPrimaryKeyOrActivePredicate(x))
                .ToArray();

            if (indexedProperties.Length > 0)
            {
                // Get the index extension information for the object to determine if the value is truly indexed or not
                var indexedPropertyDictionary = template.GetType().GetIndexedPropertyDictionary();
                foreach (var item in indexedProperties)
                {
                    var columnProperty = item.Key;
                    var value = item.Value;
                    System.Reflection.PropertyInfo propertyInfo;
                    KeyValuePair<RecordPredicate, string> kvp;
                    // A field counts as indexed only when its name is in the type's indexed
                    // property dictionary and that property has the same declaring type as the
                    // column. Any other field falls back to a non-indexed comparison.
                    if (indexedPropertyDictionary.TryGetValue(columnProperty.Name, out propertyInfo) &&
                        propertyInfo.DeclaringType == columnProperty.DeclaringType &&
                        TryCreateIndexed(columnProperty, value, out kvp))
                    {
                        res.Add(kvp);
                    }
                    else if (TryCreateNonIndexed(columnProperty, value, out kvp))
                    {
                        res.Add(kvp);
                    }
                }
            }
            return res;
        }

        internal static bool TryCreatePrimaryKey(IDatabaseObject owner, out KeyValuePair<RecordPredicate, string> result)
        {
            var res = false;
            result = default(KeyValuePair<RecordPredicate, string>);
            // A null primary key value yields no predicate, and the method returns false.
            var value = owner.GetLocalPrimaryKeyValue();

            if (!Object.Equals(value, null))
            {
                // The key is turned into text by the default converter for its runtime type, and
                // records are matched on that text. For a key named Id whose converter yields 42,
                // the name is Id="42".
                var primaryKeyText = SystemTypeConverter.GetDefault(value.GetType()).ConvertToString(value);
                var keyName = String.Format("{0}=\"{1}\"", owner.GetLocalPrimaryKeyName(), primaryKeyText);
                var recordPredicate = new RecordPredicate(x => x.PrimaryKeyEquals(primaryKeyText));

                result = new KeyValuePair<RecordPredicate, string>(recordPredicate, keyName);
                res = true;
            }
            return res;
        }

        internal static bool TryCreateIndexed(ColumnPropertyBase columnProperty, object value, out KeyValuePair<RecordPredicate, string> result)
        {
            var res = false;
            result = default(KeyValuePair<RecordPredicate, string>);
            if (!columnProperty.IsNullOrEmpty(value))
            {
                // The name uses the column property's own string form. Comparer and Name are
                // copied into locals, so the lambda captures these values rather than the column
                // property.
                var predicateName = String.Format("{0}=\"{1}\"", columnProperty, value);
                var comparer = columnProperty.Comparer;
                var name = columnProperty.Name;
                var recordPredicate = new RecordPredicate(x => x.IndexedValueEquals(name, value, comparer));

                result = new KeyValuePair<RecordPredicate, string>(recordPredicate, predicateName);
                res = true;
            }
            return res;
        }

        internal static bool TryCreateNonIndexed(ColumnPropertyBase columnProperty, object value, out KeyValuePair<RecordPredicate, string> result)
        {
            var res = false;
            result = default(KeyValuePair<RecordPredicate, string>);
            if (!columnProperty.IsNullOrEmpty(value))
            {
                var predicateName = String.Format("{0}=\"{1}\"", columnProperty, value);
                RecordPredicate recordPredicate = null;

                // This lambda captures the column property itself; the record does the comparison
                // from it.
                recordPredicate = new RecordPredicate(x => x.NonIndexedValueEquals(columnProperty, value));

                result = new KeyValuePair<RecordPredicate, string>(recordPredicate, predicateName);
                res = true;
            }
            return res;
        }

        private static QueryPredicate Combine(IList<QueryPredicate> queryPredicates, bool isAnd)
        {
            if (queryPredicates == null)
            {
                throw new ArgumentNullException("queryPredicates");
            }

            if (queryPredicates.Count == 0)
            {
                throw new ArgumentEmptyException("queryPredicates");
            }


            // Folds from the right, taking the object type and known types from the last
            // predicate. For [A, B, C] with isAnd false the result is Or(A, Or(B, C)), and a
            // single predicate is returned unchanged.
            var res = queryPredicates[queryPredicates.Count - 1];
            var objectType = res.ObjectType;
            var knownTypes = res.KnownTypes;
            for (int i = queryPredicates.Count - 2; i > -1; i--)
            {
                res = isAnd ?
                    (QueryPredicate)new AndQueryPredicate(objectType, knownTypes, queryPredicates[i], res) :
                    (QueryPredicate)new OrQueryPredicate(objectType, knownTypes, queryPredicates[i], res);
            }

            return res;
        }

        internal static TDelegate CombineDelegates<TDelegate>(IEnumerable<TDelegate> recordPredicates, bool isAnd)
            where TDelegate : class
        {
            TDelegate res;
            var lst = recordPredicates.ToArray();
            // No delegates gives null, and a single delegate is returned as is without building an
            // expression.
            switch (lst.Length)
            {
                case 0:
                    res = default(TDelegate);
                    break;
                case 1:
                    res = lst[0];
                    break;
                default:
                    // Each later delegate is rebuilt on the first lambda's parameters and invoked,
                    // then joined with AndAlso or OrElse, so evaluation short-circuits left to
                    // right. Three delegates with isAnd give ((d0(p) && d1(p)) && d2(p)), compiled
                    // once.
                    var predicate = ToExpression(lst[0]);
                    for (int i = 1; i < lst.Length; i++)
                    {
                        var predicateTemp = ToExpression(lst[i], ((LambdaExpression)predicate).Parameters.ToArray());
                        var invocation = Expression.Invoke(predicateTemp, ((LambdaExpression)predicate).Parameters.Cast<Expression>());
                        predicate = isAnd ?
                            Expression.Lambda<TDelegate>(Expression.AndAlso(((LambdaExpression)predicate).Body, invocation), ((LambdaExpression)predicate).Parameters) :
                            Expression.Lambda<TDelegate>(Expression.OrElse(((LambdaExpression)predicate).Body, invocation), ((LambdaExpression)predicate).Parameters);
                    }
                    res = predicate.Compile();
                    break;
            }
            return res;
        }

        private static Expression<TDelegate> ToExpression<TDelegate>(TDelegate value)
            where TDelegate : class
        {
            var subDelegate = value as System.Delegate;
            if (subDelegate == null)
            {
                // TDelegate must be a delegate type; anything else throws
                // ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException("value");
            }
            var parameters = subDelegate.Method.GetParameters().AsParameterExpressions();
            MethodCallExpression body;
            if (subDelegate.Method.IsStatic)
            {
                body = Expression.Call(subDelegate.Method, parameters);
            }
            else
            {
                // An instance method's target is embedded as a constant, so closures keep the
                // state they captured.
                body = Expression.Call(Expression.Constant(subDelegate.Target), subDelegate.Method, parameters);
            }
            return Expression.Lambda<TDelegate>(body, parameters);
        }

        private static Expression<TDelegate> ToExpression<TDelegate>(TDelegate value, ParameterExpression[] parameters)
            where TDelegate : class
        {
            var subDelegate = value as System.Delegate;
            if (subDelegate == null)
            {
                throw new ArgumentOutOfRangeException("value");
            }
            // The caller's parameters are used instead of fresh ones, so every part of the
            // combined body refers to the same outer lambda parameters.
            MethodCallExpression body = subDelegate.Method.IsStatic ?
                Expression.Call(subDelegate.Method, parameters) :
                Expression.Call(Expression.Constant(subDelegate.Target), subDelegate.Method, parameters);
            return Expression.Lambda<TDelegate>(body, parameters);
        }
    }
}
