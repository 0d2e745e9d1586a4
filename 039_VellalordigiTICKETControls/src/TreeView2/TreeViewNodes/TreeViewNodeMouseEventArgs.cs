using System;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
  /// <summary>
  /// Wraps a tree node click event as mouse event args, exposing the tree view node kept in the
  /// underlying tree node's Tag.
  /// </summary>
  public class TreeViewNodeMouseEventArgs : MouseEventArgs
  {
    private TreeNodeMouseClickEventArgs _WrappedEventArgs;

    /// <summary>
    /// Gets the node.
    /// </summary>
    /// <value>
    /// The node.
    /// </value>
    public TreeViewNode Node
    {
      get
      {
        // A null node stays null; otherwise the Tag must hold a TreeViewNode or the cast throws.
        return _WrappedEventArgs.Node != null ? (TreeViewNode)_WrappedEventArgs.Node.Tag : null;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeViewNodeMouseEventArgs"/> class.
    /// </summary>
    /// <param name="eventArgs">The <see cref="TreeNodeMouseClickEventArgs" /> instance containing the event data.</param>
    private TreeViewNodeMouseEventArgs(TreeNodeMouseClickEventArgs eventArgs)
        : base(eventArgs.Button, eventArgs.Clicks, eventArgs.X, eventArgs.Y, eventArgs.Delta)
    {
      _WrappedEventArgs = eventArgs;
    }

    /// <summary>
    /// Converts from a <see cref="TreeNodeMouseClickEventArgs" /> instance.
    /// </summary>
    /// <param name="value">The <see cref="TreeNodeMouseClickEventArgs" /> instance.</param>
    /// <returns>An instance of <see cref="TreeViewNodeMouseEventArgs"/>.</returns>
    /// <exception cref="System.ArgumentNullException"></exception>
    internal static TreeViewNodeMouseEventArgs FromTreeViewEventArgs([NotNull] TreeNodeMouseClickEventArgs value)
    {
      if(value == null)
        throw new ArgumentNullException(nameof(value));

      return new TreeViewNodeMouseEventArgs(value);
    }

    /// <summary>
    /// Unwraps back to the original event args; a null wrapper gives null.
    /// </summary>
    internal static TreeNodeMouseClickEventArgs ToTreeViewEventArgs(TreeViewNodeMouseEventArgs value)
    {
      return value == null ? null : value._WrappedEventArgs;
    }

  }
}
