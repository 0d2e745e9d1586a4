namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
	/// <summary>
	/// Defines a read-only tree node through a self-referencing constraint: T must itself be the
	/// node type, so Next, Parent and Previous return that same concrete type.
	/// </summary>
	public interface IReadOnlyTreeNode<T> : IReadOnlyTree<T>, IReadOnlyTreeNodeCollection<T>, IChildOf<T> where T : IReadOnlyTreeNode<T>
	{
		T Next { get; }

		T Parent { get; }

		T Previous { get; }
	}
}
