/*
 * Enumerates a TreeViewNode's descendants lazily, in depth-first pre-order. Optionally the node
 * itself comes first.
 */
using System.Collections.Generic;

using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.TreeView2
{
  public static class TreeView2Extends
  {

    public static IEnumerable<TreeViewNode> GetDescendants([NotNull] this TreeViewNode source)
    {
      // Because this is an iterator, the null check runs only when enumeration begins, not when
      // the method is called.
      if (source == null) { throw new System.ArgumentNullException("source"); }

      foreach (TreeViewNode node in source.Nodes)
      {
        yield return node;
        // Each level adds a nested iterator. For example, a root with children A (which has child
        // A1) and B yields A, A1, B.
        foreach (TreeViewNode childNode in node.GetDescendants())
        {
          yield return childNode;
        }
      }
    }

    public static IEnumerable<TreeViewNode> GetDescendantsAndSelf([NotNull] this TreeViewNode source)
    {
      if (source == null) { throw new System.ArgumentNullException("source"); }

      // The source node comes first, followed by the same sequence GetDescendants produces.
      yield return source;
      foreach (TreeViewNode childNode in source.GetDescendants())
      {
        yield return childNode;
      }
    }
  }
}
