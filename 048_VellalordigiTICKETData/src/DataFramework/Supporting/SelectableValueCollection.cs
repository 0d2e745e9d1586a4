/*
 * Specializes SelectableValueCollection<T, T> for values that serve as their own keys. Every
 * constructor overload, with or without a default selection flag and a comparer, forwards to the
 * base class.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
	public class SelectableValueCollection<T> : SelectableValueCollection<T, T>
	{
		#region Constructors: Public

		public SelectableValueCollection([NotNull] IEnumerable<T> values)
			: base(values)
		{
		}

		public SelectableValueCollection([NotNull] IEnumerable<T> values, Boolean defaultValue)
			: base(values, defaultValue)
		{
		}

		public SelectableValueCollection([NotNull] IEnumerable<T> values, [NotNull] IComparer<T> comparer)
			: base(values, comparer)
		{
		}

		public SelectableValueCollection([NotNull] IEnumerable<T> values, Boolean defaultValue, [NotNull] IComparer<T> comparer)
			: base(values, defaultValue, comparer)
		{
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Returning the value itself is what lets the key and value share the one type T.
		/// </summary>
		protected override T GetKey(T value)
		{
			return value;
		}

		#endregion
	}
}
