/*
 * Enumerates the subtree under a tree node controller lazily in depth-first pre-order, with or
 * without the starting node.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
	using TreeNodes;

	public static class TreeViewControllerExtends
	{
		public static IEnumerable<TreeNodeController> GetDescendants([NotNull] this TreeNodeController source)
		{
			// Because this is an iterator, the null check runs only when enumeration begins, not
			// at the call.
			if (source == null) { throw new ArgumentNullException("source"); }

			foreach (var child in source.Nodes)
			{
				yield return child;
				// Recursion nests one iterator per tree level. A root with child B, where B has
				// child C, yields B and then C.
				foreach (var descendant in child.GetDescendants())
				{ yield return descendant; }
			}
		}

		public static IEnumerable<TreeNodeController> GetDescendantsAndSelf([NotNull] this TreeNodeController source)
		{
			if (source == null) { throw new ArgumentNullException("source"); }

			// The source comes first, then its descendants in the same pre-order.
			yield return source;
			foreach (var descendant in source.GetDescendants())
			{ yield return descendant; }
		}
	}
}
