/*
 * Finds a group's neighbouring siblings by scanning its parent's children in enumeration order, so
 * each call walks the cache again. A group with no parent has neither neighbour and gets null.
 * Matching is by reference, so a group is found only if this exact instance is the one in the
 * cache.
 */
#region Using Clauses

using System.Collections;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections.Trees;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group : ITreeNode<IGroup>, ITree<IGroup>
	{
		IGroup ITreeNode<IGroup>.Next
		{
			get 
			{ 
				IGroup next = null;
				IGroup parent = Parent;
				if (parent != null)
				{
					using (IEnumerator<IGroup> enumerator = ((IEnumerable<IGroup>)parent).GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							// Once this group is found, one more MoveNext gives the next sibling;
							// if this is the last child, next stays null.
							if (ReferenceEquals(enumerator.Current, this))
							{
								if (enumerator.MoveNext())
								{
									next = enumerator.Current;
								}
								break;
							}
						}
					}
				}
				return next;
			}
		}

		IGroup ITreeNode<IGroup>.Previous
		{
			get 
			{
				IGroup previous = null;
				IGroup parent = Parent;
				if (parent != null)
				{
					using (IEnumerator<IGroup> enumerator = ((IEnumerable<IGroup>)parent).GetEnumerator())
					{
						IGroup last = null;
						while (enumerator.MoveNext())
						{
							var current = enumerator.Current;
							if (ReferenceEquals(current, this))
							{
								// For the first child, last is still null, so Previous is null.
								previous = last;
								break;
							}
							last = current;
						}
					}
				}
				return previous; 
			}
		}
	}
}
