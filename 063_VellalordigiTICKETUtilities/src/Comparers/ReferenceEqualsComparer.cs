using System;
using System.Collections;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	/// <summary>	
	/// Provides a reference equality implementation for use as a System.Collections.IEqualityComparer
	/// or as a System.Collections.Generic.IEqualityComparer&lt;&gt; for types that do not already implement
	/// static equality.
	/// </summary>
	/// <remarks>
	///	This class defers to System.Object.ReferenceEquals or System.Object.GetHashCode
	/// for equality and hash code generation.
	/// </remarks>
	public class ReferenceEqualsComparer : IEqualityComparer
	{
		#region IEqualityComparer Members
		/// <summary>
		/// Two nulls count as equal, and a boxed value type is never equal to a separate box of the
		/// same value.
		/// </summary>
		bool IEqualityComparer.Equals(object x, object y)
		{
			return object.ReferenceEquals(x, y);
		}

		public int GetHashCode(object obj)
		{
			// This non-generic form throws on null, unlike the generic comparer, which returns 0
			// for null.
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// Uses the type's own hash, so an override that disagrees with reference identity only
			// widens buckets; equal references always give the same hash.
			return obj.GetHashCode();
		}

		#endregion

		private static IEqualityComparer _Default =
			new ReferenceEqualsComparer();
		public static IEqualityComparer Default
		{
			get
			{
				return _Default;
			}
		}
	}

	/// <summary>
	/// Provides a reference equality implementation for use as a System.Collections.IEqualityComparer
	/// or as a System.Collections.Generic.IEqualityComparer&lt;&gt; for types that do not already implement
	/// static equality.
	/// </summary>
	/// <remarks>
	///	This class defers to System.Object.ReferenceEquals or System.Object.GetHashCode
	/// for equality and hash code generation.
	/// </remarks>
	public class ReferenceEqualsComparer<T> : System.Collections.Generic.IEqualityComparer<T>
	{
		#region IEqualityComparer<T> Members

		public bool Equals(T x, T y)
		{
			return object.ReferenceEquals(x, y);
		}

		public int GetHashCode(T obj)
		{
			// Null hashes to 0 so null keys are allowed in hashed collections.
			return (!object.Equals(obj, null) ? obj.GetHashCode() : 0);
		}

		#endregion

		private static ReferenceEqualsComparer<T> _Default =
			new ReferenceEqualsComparer<T>();
		public static ReferenceEqualsComparer<T> Default
		{
			get
			{
				return _Default;
			}
		}
	}
}
