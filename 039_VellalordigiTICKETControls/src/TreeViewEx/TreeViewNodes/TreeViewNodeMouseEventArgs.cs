using Vellalor.digiTICKET.Controls.ControlItemProviders;
using Vellalor.digiTICKET.Controls.DataGridViewEx.DataGridViewRowProviders;
using Vellalor.digiTICKET.Utilities.Extensions;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes
{
  /// <summary>
  /// Provides arguments for mouse clicks on a <see cref="TreeViewNode"/>.
  /// </summary>
  public class TreeViewNodeMouseEventArgs : MouseEventArgs
  {
    #region fields and properties
    /// <summary>
    /// An underlying <see cref="TreeNodeMouseClickEventArgs"/> instance wrapped by this instance.
    /// </summary>
    private TreeNodeMouseClickEventArgs _WrappedEventArgs;

    /// <summary>
    /// Cached result of the Node lookup; stays null while the clicked TreeNode is null, so the
    /// lookup repeats on each read.
    /// </summary>
    private TreeViewNode _Node;

    /// <summary>
    /// Gets the <see cref="TreeViewNode"/> for the event.
    /// </summary>
    public TreeViewNode Node
    {
      get
      {
        if (_Node == null)
        {
          // Resolved lazily on first read and cached; the TreeNode's Tag is expected to hold the
          // TreeViewNode, and any other Tag type makes this cast throw.
          _Node = (_WrappedEventArgs.Node != null) ? (TreeViewNode)_WrappedEventArgs.Node.Tag : (TreeViewNode)null;
        }

        return _Node;
      }
    }
    #endregion fields and properties

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeViewNodeMouseEventArgs"/> class.
    /// </summary>
    /// <param name="eventArgs">The original TreeNodeMouseClickEventArgs event object.</param>
    private TreeViewNodeMouseEventArgs(TreeNodeMouseClickEventArgs eventArgs)
      : base(eventArgs.Button, eventArgs.Clicks, eventArgs.X, eventArgs.Y, eventArgs.Delta)
    {
      _WrappedEventArgs = eventArgs;
    }

    #region casting operators
    /// <summary>
    /// Gives back the exact instance that was wrapped, so code needing the framework type sees the
    /// original arguments; null maps to null.
    /// </summary>
    public static implicit operator TreeNodeMouseClickEventArgs(TreeViewNodeMouseEventArgs eventArgs)
    {
      return (eventArgs != null)
        ? eventArgs._WrappedEventArgs
        : null;
    }

    /// <summary>
    /// Lets handlers for the standard tree view click event pass their arguments straight to code
    /// expecting this type; a null argument throws in the constructor.
    /// </summary>
    public static implicit operator TreeViewNodeMouseEventArgs(TreeNodeMouseClickEventArgs eventArgs)
    {
      return new TreeViewNodeMouseEventArgs(eventArgs);
    }
    #endregion casting operators
  }
}
