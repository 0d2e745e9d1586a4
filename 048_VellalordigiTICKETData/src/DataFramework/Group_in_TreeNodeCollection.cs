/*
 * Presents a group's direct children as a read-only collection. Children are recomputed from
 * GroupCache.Default on every call by matching ParentGroupId to this GroupId, so results reflect
 * the cache at that moment. Every mutating member throws NotSupportedException.
 */
#region Using Clauses

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections.Trees;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group : ITreeNodeCollection<IGroup>, ICollection<IGroup>
	{
		#region ICollection<IGroup> Members

		int ICollection<IGroup>.Count
		{
			get { return Children.Count(); }
		}

		bool ICollection<IGroup>.IsReadOnly
		{
			get { return true; }
		}

		void ICollection<IGroup>.Add(IGroup item)
		{
			throw new NotSupportedException();
		}

		void ICollection<IGroup>.Clear()
		{
			throw new NotSupportedException();
		}

		bool ICollection<IGroup>.Contains(IGroup item)
		{
			return Children.Contains(item);
		}

		void ICollection<IGroup>.CopyTo(IGroup[] array, int arrayIndex)
		{
			Children.ToArray().CopyTo(array, arrayIndex);
		}

		bool ICollection<IGroup>.Remove(IGroup item)
		{
			throw new NotSupportedException();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<IGroup> GetEnumerator()
		{
			return Children.GetEnumerator();
		}

		#endregion

		#region IEquatable<IGroup> Members

		public bool Equals(IGroup other)
		{
			// A nonzero GroupId makes equality an id match, so two instances with GroupId 7 are
			// equal; with GroupId 0 a group equals only itself, and null never matches.
			return other != null && (GroupId != 0 ? GroupId == other.GroupId : ReferenceEquals(this, other));
		}

		#endregion
	}
}
