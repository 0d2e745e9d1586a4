/*
 * Adds read-only index access over the children computed from the cache; indexing and IndexOf walk
 * the child sequence each time, and setting or inserting throws NotSupportedException.
 */
#region Using Clauses

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Utilities;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group : IList<IGroup>
	{
		IGroup IList<IGroup>.this[int index]
		{
			// An index past the last child makes ElementAt throw ArgumentOutOfRangeException.
			get { return Children.ElementAt(index); }
			set { throw new NotSupportedException(); }
		}

		int IList<IGroup>.IndexOf(IGroup item)
		{
			return Children.IndexOf(item);
		}

		void IList<IGroup>.Insert(int index, IGroup item)
		{
			throw new NotSupportedException();
		}

		void IList<IGroup>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}
	}
}
