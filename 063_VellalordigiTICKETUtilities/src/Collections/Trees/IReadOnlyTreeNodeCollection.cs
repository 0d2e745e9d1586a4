using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
	/// <summary>
	/// Defines a read-only indexed list of tree nodes that can also report a node's position
	/// through IndexOf.
	/// </summary>
	public interface IReadOnlyTreeNodeCollection<T> : IReadOnlyList<T> where T : IReadOnlyTreeNode<T>
	{
		int IndexOf(T item);
	}
}
