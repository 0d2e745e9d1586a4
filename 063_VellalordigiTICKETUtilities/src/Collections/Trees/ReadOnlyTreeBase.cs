/*
 * Base for a read-only tree whose top level is a node collection. Each constructor passes its item
 * source and optional equality comparer unchanged to ReadOnlyTreeNodeCollectionBase, which either
 * keeps the given list or loads it on first access.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
	public abstract class ReadOnlyTreeBase<T>
		: ReadOnlyTreeNodeCollectionBase<T>, IReadOnlyTree<T>
		where T : IReadOnlyTreeNode<T>
	{
		protected ReadOnlyTreeBase([NotNull] IReadOnlyList<T> items, [CanBeNull] IEqualityComparer<T> comparer)
			: base(items, comparer)
		{ }

		protected ReadOnlyTreeBase([NotNull] Func<IReadOnlyList<T>> getItemsMethod, [CanBeNull] IEqualityComparer<T> comparer)
			: base(getItemsMethod, comparer)
		{ }

		protected ReadOnlyTreeBase([NotNull] Func<T, IReadOnlyList<T>> getItemsFromThisMethod, [CanBeNull] IEqualityComparer<T> comparer)
			: base(getItemsFromThisMethod, comparer)
		{ }
	}
}
