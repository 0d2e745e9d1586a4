/*
 * Picks an equality comparer for the values of a given column type and caches it. The typed
 * TryGetItem looks in a per-instance dictionary under a lock. On a miss it asks the overridable
 * TryCreateComparer and stores the result only if one was found. The two non-generic interface
 * methods cast their object argument to Type and forward to that method. Callers that use the
 * static Default instance all share one cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
	internal class ColumnValueComparerProvider :
		IAssociatedItemProvider<Type, IEqualityComparer>,
		IAssociatedItemProvider<IEqualityComparer>,
		IAssociatedItemProvider
	{
		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			IEqualityComparer res;
			// An argument that is not a Type throws InvalidCastException here, while null gets
			// through the cast and yields false.
			if (this.TryGetItem((Type)value, out res))
			{
				result = res;
				return true;
			}
			result = null;
			return false;
		}

		bool IAssociatedItemProvider<IEqualityComparer>
		.TryGetItem(object value, out IEqualityComparer result)
		{
			return this.TryGetItem((Type)value, out result);
		}


		public bool TryGetItem(Type value, out IEqualityComparer result)
		{
			// A null type, or one with no comparer, gives false and a null result. Failures are
			// not cached, so each later call for that type tries creation again.
			result = null;
			// The lock is needed because the Default instance and its dictionary can be shared
			// across threads.
			lock (_ColumnValueComparerDictionary)
			{
				if (value != null &&
					!_ColumnValueComparerDictionary.TryGetValue(value, out result) &&
					this.TryCreateComparer(value, out result))
				{
					_ColumnValueComparerDictionary[value] = result;
				}
			}

			return (result != null);
		}

		/// <summary>
		/// Order matters: a type like int? is a value type too, so the nullable test must come
		/// before IsValueType to give it the comparer of int. A plain class that matches no branch
		/// gets no comparer.
		/// </summary>
		protected virtual bool TryCreateComparer(Type type, out IEqualityComparer result)
		{
			result = null;
			if (type != null)
			{
				if (type == typeof(string))
				{
					result = StringComparer.OrdinalIgnoreCase;
				}
				else if (typeof(IDataFramework).IsAssignableFrom(type))
				{
					// Framework objects count as equal only if they are the same instance.
					result = ReferenceEqualsComparer.Default;
				}
				else if (type.IsNullable())
				{
					Type nonNullableType = type.GetNonNullableType();
					result = EqualityComparer.GetDefault(nonNullableType);
				}
				else if (type.IsValueType)
				{
					result = EqualityComparer.GetDefault(type);
				}
				else if (type.IsArray)
				{
					result = ArrayComparer.Default;
				}
				else if (type.IsGenericEnumerable())
				{
					result = EnumerableComparer.Default;
				}
				else if (type == typeof(Version))
				{
					result = EqualityComparer<Version>.Default;
				}
			}

			return (result != null);
		}

		protected virtual bool TryCreateComparer2(Type type, int keyType, out IEqualityComparer result)
		{
			result = null;
			if (type != null)
			{
				result = (type == typeof(string)) ?
					StringComparer.OrdinalIgnoreCase :
					EqualityComparer.GetDefault(type);
			}

			return (result != null);
		}


		public static IAssociatedItemProvider<Type, IEqualityComparer> Default
		{
			get
			{
				return _Default;
			}
		}
		private static IAssociatedItemProvider<Type, IEqualityComparer> _Default =
			new ColumnValueComparerProvider();


		/// <summary>
		/// Seeded with string, so a string lookup never reaches TryCreateComparer, even in a
		/// subclass.
		/// </summary>
		private IDictionary<Type, IEqualityComparer> _ColumnValueComparerDictionary =
			new Dictionary<Type, IEqualityComparer>()
		{{ typeof(string), StringComparer.OrdinalIgnoreCase }};
	}
}
