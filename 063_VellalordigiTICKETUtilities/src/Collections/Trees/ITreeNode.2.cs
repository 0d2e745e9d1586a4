using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
	/// <summary>
	/// Defines a mutable tree node. Like the read-only form it is bound to its own type by the
	/// constraint, and it adds IList&lt;T&gt; so children can be changed in place.
	/// </summary>
	public interface ITreeNode<T> : ITree<T>, ITreeNodeCollection<T>, IList<T>, IChildOf<T> where T : ITreeNode<T>
	{
		T Next { get; }

		T Parent { get; }

		T Previous { get; }
	}
}
