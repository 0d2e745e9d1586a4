/*
 * Wraps a WinForms DrawTreeNodeEventArgs so owner-draw handlers see TreeNodeController objects and
 * TreeNodeControllerStates instead of raw tree nodes and states. Reads and the DrawDefault setter
 * go straight through to the wrapped arguments, so a handler's choice reaches the tree view.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
  public class TreeNodeControllerDrawEventArgs
    : TreeNodeControllerEventArgsBase
  {
    public System.Drawing.Rectangle Bounds
    {
      get
      {
        return _WrappedEventArgs.Bounds;
      }
    }

    public bool DrawDefault
    {
      get
      {
        return _WrappedEventArgs.DrawDefault;
      }
      set
      {
        _WrappedEventArgs.DrawDefault = value;
      }
    }

    public System.Drawing.Graphics Graphics
    {
      get
      {
        return _WrappedEventArgs.Graphics;
      }
    }

    public override TreeNodeController Node
    {
      get
      {
        // The controller is taken from the node's Tag: a Tag of another type throws
        // InvalidCastException, and a null Tag yields null.
        return _WrappedEventArgs.Node != null
                 ? (TreeNodeController)_WrappedEventArgs.Node.Tag
                 : null;
      }
    }

    public TreeNodeControllerStates State
    {
      get
      {
        return Cast(_WrappedEventArgs.State);
      }
    }

    private TreeNodeControllerDrawEventArgs(DrawTreeNodeEventArgs eventArgs)
    {
      _WrappedEventArgs = eventArgs;
    }

    private static TreeNodeControllerStates Cast(TreeNodeStates value)
    {
      // A plain numeric cast, so each TreeNodeControllerStates value must equal the TreeNodeStates
      // flag it stands for.
      return (TreeNodeControllerStates)value;
    }

    internal static TreeNodeControllerDrawEventArgs FromTreeViewEventArgs([NotNull] DrawTreeNodeEventArgs value)
    {
      if (value == null)
      {
        throw new System.ArgumentNullException("value");
      }

      return new TreeNodeControllerDrawEventArgs(value);
    }

    internal static DrawTreeNodeEventArgs ToTreeViewEventArgs(TreeNodeControllerDrawEventArgs value)
    {
      // Returns null for null; otherwise it hands back the very instance that was wrapped, so
      // changes such as DrawDefault are already on it.
      return value == null
               ? null
               : value._WrappedEventArgs;
    }

    private DrawTreeNodeEventArgs _WrappedEventArgs;
  }
}
