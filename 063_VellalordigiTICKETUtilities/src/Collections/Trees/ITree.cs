using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
	/// <summary>
	/// A tree: the sequence of its top-level nodes.
	/// </summary>
	public interface ITree<T> : IEnumerable<T>
	{
	}

	/// <summary>
	/// The read-only counterpart of ITree.
	/// </summary>
	public interface IReadOnlyTree<T> : IEnumerable<T>
	{
	}

	/// <summary>
	/// The child nodes of a tree or a node.
	/// </summary>
	public interface ITreeNodeCollection<T> : ICollection<T>
	{
	}
}
