/*
 * An inclusive range between two IComparable bounds of the same runtime type, with Start never
 * after End. The constructor and the Update methods enforce both rules. Containment, overlap,
 * intersection and union are built from CompareTo on the bounds and the Min and Max helpers. When
 * Start equals End, the range is a single point, and ToString and GetHashCode treat it as such.
 */
namespace Vellalor.digiTICKET.Utilities.Collections
{
	using System;
	using System.Collections;
	using System.Globalization;
	using Annotations;

	public class RangeBase : IEquatable<RangeBase>
	{
		public IComparable End
		{
			get;
			protected set;
		}

		public IComparable Start
		{
			get;
			protected set;
		}

		public RangeBase([NotNull] IComparable start, [NotNull] IComparable end)
		{
			if (start == null)
			{
				throw new ArgumentNullException("start");
			}
			if (end == null)
			{
				throw new ArgumentNullException("end");
			}
			if (start.GetType() != end.GetType())
			{
				throw new ArgumentException("end");
			}
			if (start.CompareTo(end) > 0)
			{
				throw new ArgumentException("Arguments are out of order");
			}
			Start = start;
			End = end;
		}

		public bool Equals(RangeBase other)
		{
			// Runtime types are compared first, because CompareTo between different types may
			// throw.
			return other != null && Start.GetType() == other.Start.GetType() && Start.CompareTo(other.Start) == 0 && End.CompareTo(other.End) == 0;
		}

		public bool Contains([NotNull] IComparable value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (Start.GetType() != value.GetType())
			{
				throw new ArgumentException("value");
			}
			// "< 1" means at most zero, so both bounds are included: 1-5 contains both 1 and 5.
			return Start.CompareTo(value) < 1 && End.CompareTo(value) > -1;
		}

		public bool Contains(RangeBase value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (Start.GetType() != value.Start.GetType())
			{
				throw new ArgumentException("value");
			}
			// True when the other range lies wholly inside this one: 1-9 contains 3-5, but 3-5
			// does not contain 1-9.
			return Start.CompareTo(value.Start) < 1 && End.CompareTo(value.End) > -1;
		}

		public override int GetHashCode()
		{
			int hashCode = Start.GetHashCode();
			// End is mixed in only when it differs from Start, so a single point hashes like its
			// Start value.
			if (Start.CompareTo(End) < 0)
			{
				hashCode = (hashCode * 397) ^ End.GetHashCode();
			}
			return hashCode;
		}

		public RangeBase Intersect(RangeBase value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			// Returns null when the ranges do not overlap; ranges that only touch share that point.
			return !Overlaps(value) ? null : new RangeBase(Max(Start, value.Start), Min(End, value.End));
		}

		public bool Overlaps(RangeBase value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			// Inclusive comparisons: 1-5 and 5-9 share the point 5 and so overlap.
			return End.CompareTo(value.Start) >= 0 && Start.CompareTo(value.End) <= 0;
		}

		public override string ToString()
		{
			// Prints "1-5" for a span and just "5" when Start equals End.
			string format = Start.CompareTo(End) < 0 ? "{0}-{1}" : "{0}";
			return string.Format(CultureInfo.InvariantCulture, format, Start, End);
		}

		public RangeBase Union(RangeBase value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			// The result runs from the smaller start to the larger end even when the ranges are
			// apart: 1-3 and 7-9 give 1-9, gap included.
			return new RangeBase(Min(Start, value.Start), Max(End, value.End));
		}

		#region Static Methods

		public static IComparable Max([NotNull] IComparable value1, [NotNull] IComparable value2)
		{
			if (value1 == null)
			{
				throw new ArgumentNullException("value1");
			}
			if (value2 == null)
			{
				throw new ArgumentNullException("value2");
			}
			if (value1.GetType() != value2.GetType())
			{
				throw new ArgumentException("value2");
			}
			// "> -1" means at least zero, so on a tie value1 is returned. Min below likewise
			// prefers value1.
			return Comparer.Default.Compare(value1, value2) > -1 ? value1 : value2;
		}

		public static IComparable Min([NotNull] IComparable value1, [NotNull] IComparable value2)
		{
			if (value1 == null)
			{
				throw new ArgumentNullException("value1");
			}
			if (value2 == null)
			{
				throw new ArgumentNullException("value2");
			}
			if (value1.GetType() != value2.GetType())
			{
				throw new ArgumentException("value2");
			}
			return Comparer.Default.Compare(value1, value2) < 1 ? value1 : value2;
		}

		#endregion Static Methods

		/// <summary>
		/// The new end may not lie before Start; equal is allowed and gives a single point.
		/// </summary>
		internal void UpdateEnd([NotNull] IComparable value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (Start.GetType() != value.GetType())
			{
				throw new ArgumentException("value");
			}
			if (Start.CompareTo(value) > 0)
			{
				throw new ArgumentException("Arguments are out of order");
			}
			End = value;
		}

		/// <summary>
		/// The new start may not lie after End.
		/// </summary>
		internal void UpdateStart([NotNull] IComparable value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (Start.GetType() != value.GetType())
			{
				throw new ArgumentException("value");
			}
			if (End.CompareTo(value) < 0)
			{
				throw new ArgumentException("Arguments are out of order");
			}
			Start = value;
		}
	}
}
