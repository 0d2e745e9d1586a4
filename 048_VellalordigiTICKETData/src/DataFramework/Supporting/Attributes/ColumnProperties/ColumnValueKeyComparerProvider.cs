/*
 * Picks comparers for key columns by giving every non-null type one: case-insensitive ordinal for
 * strings, the default equality comparer for anything else. Arrays, collections and framework
 * objects get no special handling. Its Default hides the base one and keeps its own cache.
 */
using System;
using System.Collections;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
	internal class ColumnValueKeyComparerProvider : ColumnValueComparerProvider
	{
		protected override bool TryCreateComparer(Type type, out IEqualityComparer result)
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


		public static new IAssociatedItemProvider<Type, IEqualityComparer> Default
		{
			get
			{
				return _Default;
			}
		}
		private static IAssociatedItemProvider<Type, IEqualityComparer> _Default =
			new ColumnValueKeyComparerProvider();
	}
}
