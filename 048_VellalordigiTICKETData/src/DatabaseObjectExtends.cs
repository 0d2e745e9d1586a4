using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Key values of stored objects, and the small helpers the data layer's own files share.
    /// </summary>
    public static class DatabaseObjectExtends
    {
        /// <summary>
        /// The value of the object's primary key column (0 for an unsaved int key, unlike
        /// PrimaryKeyValue, which reports that as null).
        /// </summary>
        public static object GetPrimaryKeyValue([NotNull] this IDatabaseObject source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return Table.GetPrimaryKeyColumnProperty(source.GetType()).GetValue(source);
        }

        public static object GetPrimaryKeyValue([NotNull] this IDatabaseObject source, Platform platform)
        {
            return source.GetPrimaryKeyValue();
        }

        /// <summary>
        /// The column that keys the type's records in the local store: the alternate key of an
        /// object that has one (an incident's IncidentKey, as its IncidentId is 0 until the server
        /// gives it one; a setting's Name), else the primary key.
        /// </summary>
        internal static IColumnProperty GetLocalPrimaryKeyColumnProperty([NotNull] Type objectType)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");

            return typeof(IAltPrimaryKeyDatabaseObject).IsAssignableFrom(objectType)
                ? ColumnPropertyProvider.Default.GetItem(objectType).Single(x => x.ColumnAttribute is AltPrimaryKeyColumnAttribute)
                : Table.GetPrimaryKeyColumnProperty(objectType);
        }

        internal static object GetLocalPrimaryKeyValue([NotNull] this IDatabaseObject source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return GetLocalPrimaryKeyColumnProperty(source.GetType()).GetValue(source);
        }

        public static bool PrimaryKeyValueIsNullOrEmpty([NotNull] this IDatabaseObject source)
        {
            if (source == null) throw new ArgumentNullException("source");

            var column = Table.GetPrimaryKeyColumnProperty(source.GetType());
            return column.IsNullOrEmpty(column.GetValue(source));
        }

        /// <summary>
        /// Whether the sequence has at least count items, reading no further than that.
        /// </summary>
        internal static bool GetCanTake<T>([NotNull] this IEnumerable<T> source, int count)
        {
            return source.Take(count).Count() == count;
        }

        /// <summary>
        /// A static method of one argument as a delegate.
        /// </summary>
        internal static Func<TIn, TOut> AsFunc<TIn, TOut>([NotNull] this System.Reflection.MethodInfo method)
        {
            return x => (TOut)method.Invoke(null, new object[] { x });
        }

        internal static bool HasCustomAttribute<TAttribute>([NotNull] this System.Reflection.MemberInfo member) where TAttribute : Attribute
        {
            return Attribute.IsDefined(member, typeof(TAttribute), true);
        }

        /// <summary>
        /// T for Nullable&lt;T&gt;, else the type itself.
        /// </summary>
        internal static Type GetNonNullableType([NotNull] this Type type)
        {
            return Nullable.GetUnderlyingType(type) ?? type;
        }

        internal static bool IsGenericEnumerable([NotNull] this Type type)
        {
            return (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                || type.GetInterfaces().Any(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }

        /// <summary>
        /// One expression parameter per method parameter, of the same type and name.
        /// </summary>
        internal static System.Linq.Expressions.ParameterExpression[] AsParameterExpressions([NotNull] this System.Reflection.ParameterInfo[] parameters)
        {
            return parameters.Select(x => System.Linq.Expressions.Expression.Parameter(x.ParameterType, x.Name)).ToArray();
        }

        /// <summary>
        /// The rest of an enumeration that has been started: its current item, then the items
        /// after it.
        /// </summary>
        internal static IEnumerable<T> Select<T>([NotNull] this IEnumerator<T> source)
        {
            // Read at once, as the caller disposes the enumerator when it returns.
            var result = new List<T> { source.Current };
            while (source.MoveNext())
                result.Add(source.Current);
            return result;
        }

        /// <summary>
        /// The type's methods of the name (and parameter types), including those of the
        /// interfaces it extends when inherit is set.
        /// </summary>
        internal static IEnumerable<System.Reflection.MethodInfo> GetMethods([NotNull] this Type type, [NotNull] string name, bool inherit)
        {
            var types = new[] { type }.Concat(inherit ? type.GetInterfaces() : new Type[0]);
            return types.SelectMany(x => x.GetMethods()).Where(x => x.Name == name);
        }

        internal static IEnumerable<System.Reflection.MethodInfo> GetMethods([NotNull] this Type type, [NotNull] string name, [NotNull] Type[] parameterTypes, bool inherit)
        {
            return type.GetMethods(name, inherit).Where(x => x.GetParameters().Select(y => y.ParameterType).SequenceEqual(parameterTypes));
        }

        internal static bool GetAny([NotNull] this System.Collections.IEnumerable source, [NotNull] Func<object, bool> predicate)
        {
            return source.Cast<object>().Any(predicate);
        }

        internal static int IndexOf<T>([NotNull] this IEnumerable<T> source, T item)
        {
            var index = 0;
            foreach (var value in source)
            {
                if (EqualityComparer<T>.Default.Equals(value, item)) return index;
                index++;
            }
            return -1;
        }

        internal static bool TryGetCustomAttribute<T>([NotNull] this System.Reflection.MemberInfo member, out T result) where T : Attribute
        {
            result = (T)Attribute.GetCustomAttribute(member, typeof(T), true);
            return result != null;
        }

        internal static TOut GetItem<TOut>([NotNull] this Vellalor.digiTICKET.Utilities.Providers.IAssociatedItemProvider<TOut> source, object value)
        {
            TOut result;
            if (!source.TryGetItem(value, out result)) throw new InvalidOperationException("Unable to provide item");
            return result;
        }

        internal static bool TryGetMin(this IEnumerable<DateTime> source, out DateTime result)
        {
            var any = false;
            result = DateTime.MaxValue;
            foreach (var value in source)
            {
                any = true;
                if (value < result) result = value;
            }
            if (!any) result = default(DateTime);
            return any;
        }

        /// <summary>
        /// The index of the first item matching the predicate, or -1.
        /// </summary>
        internal static int GetIndexOf<T>([NotNull] this T[] source, [NotNull] Func<T, bool> predicate)
        {
            return Array.FindIndex(source, x => predicate(x));
        }

        /// <summary>
        /// The type an XML element name stands for, as Serialization resolves it.
        /// </summary>
        internal static Type GetType<T>([NotNull] this string typeName) where T : IXmlConvertible
        {
            return Serialization.GetType<T>(typeName);
        }

        /// <summary>
        /// The time without its seconds, as dockets are keyed.
        /// </summary>
        internal static DateTime RoundToMinute(this DateTime value)
        {
            return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, value.Kind);
        }

        /// <summary>
        /// The English ordinal suffix of the number: "st" for 1, "nd" for 22, "th" for 11.
        /// </summary>
        internal static string ToOrdinalSuffix(this int value)
        {
            var lastTwo = value % 100;
            return lastTwo >= 11 && lastTwo <= 13 ? "th" : (value % 10 == 1 ? "st" : value % 10 == 2 ? "nd" : value % 10 == 3 ? "rd" : "th");
        }
    }
}
