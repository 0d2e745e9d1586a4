using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	/// <summary>
	/// Equality compares hash codes and then the attributes themselves, so two distinct attributes
	/// with the same hash are not equal.
	/// </summary>
	public class AttributeComparer : IEqualityComparer<Attribute>
	{
		public bool Equals(Attribute x, Attribute y)
		{
			return GetHashCode(x) == GetHashCode(y) && x.Equals(y);
		}

		public int GetHashCode(Attribute obj)
		{
			// Null throws, so Equals also throws when either argument is null.
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			else
			{
				return obj.GetHashCode();
			}
		}

		public static AttributeComparer Default
		{
			get { return _Default; }
		}

		private static AttributeComparer _Default = new AttributeComparer();
	}
}
