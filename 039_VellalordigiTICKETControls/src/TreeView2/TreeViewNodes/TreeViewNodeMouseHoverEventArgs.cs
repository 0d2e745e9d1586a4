using System;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
  /// <summary>
  /// Wraps a tree node hover event so handlers see the tree view node kept in the underlying tree
  /// node's Tag.
  /// </summary>
  public class TreeViewNodeMouseHoverEventArgs : TreeViewNodeEventArgsBase
  {
    private TreeNodeMouseHoverEventArgs _WrappedEventArgs;

    /// <summary>
    /// Gets the node.
    /// </summary>
    /// <value>
    /// The node.
    /// </value>
    public override TreeViewNode Node
    {
      get
      {
        // A null node stays null; otherwise the Tag must hold a TreeViewNode or the cast throws.
        return _WrappedEventArgs.Node != null ? (TreeViewNode)_WrappedEventArgs.Node.Tag : null;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeViewNodeMouseHoverEventArgs"/> class.
    /// </summary>
    /// <param name="eventArgs">The <see cref="TreeNodeMouseHoverEventArgs" /> instance containing the event data.</param>
    private TreeViewNodeMouseHoverEventArgs(TreeNodeMouseHoverEventArgs eventArgs)
    {
      _WrappedEventArgs = eventArgs;
    }

    /// <summary>
    /// Converts from a <see cref="TreeNodeMouseHoverEventArgs" /> instance.
    /// </summary>
    /// <param name="value">The <see cref="TreeNodeMouseHoverEventArgs" /> instance.</param>
    /// <returns>An instance of <see cref="TreeViewNodeMouseHoverEventArgs"/>.</returns>
    /// <exception cref="System.ArgumentNullException"></exception>
    internal static TreeViewNodeMouseHoverEventArgs FromTreeViewEventArgs([NotNull] TreeNodeMouseHoverEventArgs value)
    {
      if(value == null)
        throw new ArgumentNullException(nameof(value));

      return new TreeViewNodeMouseHoverEventArgs(value);
    }

    /// <summary>
    /// Unwraps back to the original event args; a null wrapper gives null.
    /// </summary>
    internal static TreeNodeMouseHoverEventArgs ToTreeViewEventArgs(TreeViewNodeMouseHoverEventArgs value)
    {
      return value == null ? null : value._WrappedEventArgs;
    }

  }
}
