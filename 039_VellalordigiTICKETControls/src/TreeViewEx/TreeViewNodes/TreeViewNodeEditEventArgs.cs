/*
 * Wraps a WinForms NodeLabelEditEventArgs so that label-edit events can expose TreeViewNode items.
 * Implicit conversions work in both directions. Converting back returns the same wrapped object,
 * so a CancelEdit set here reaches the original event.
 */
namespace Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes
{
   using System;
   using System.Windows.Forms;

   public class TreeViewNodeEditEventArgs : TreeViewNodeEventArgsBase
   {
      private NodeLabelEditEventArgs _WrappedEventArgs;

      public Boolean CancelEdit
      {
         get { return this._WrappedEventArgs.CancelEdit; }
         set { this._WrappedEventArgs.CancelEdit = value; }
      }

      public String Text
      {
         get { return this._WrappedEventArgs.Label; }
      }

      private TreeViewNodeEditEventArgs(NodeLabelEditEventArgs eventArgs)
      {
         this._WrappedEventArgs = eventArgs;
      }

      protected override TreeViewNode GetTreeViewNode()
      {
         // The TreeViewNode is read from the tree node's Tag, and a missing tree node gives null.
         return this._WrappedEventArgs.Node != null ? (TreeViewNode)this._WrappedEventArgs.Node.Tag : null;
      }

      public static implicit operator NodeLabelEditEventArgs(TreeViewNodeEditEventArgs eventArgs)
      {
         if (eventArgs == null)
            return null;
         else
            return eventArgs._WrappedEventArgs;
      }

      public static implicit operator TreeViewNodeEditEventArgs(NodeLabelEditEventArgs eventArgs)
      {
         // Each conversion creates a new wrapper.
         return new TreeViewNodeEditEventArgs(eventArgs);
      }
   }
}
