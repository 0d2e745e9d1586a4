/*
 * Wraps either a TreeViewEventArgs or a TreeNodeMouseHoverEventArgs, chosen by which implicit
 * conversion created it, and resolves the node from the wrapped tree node's Tag. Converting back
 * yields the wrapped object, or null for the other kind.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes;

namespace Vellalor.digiTICKET.Controls.TreeViewEx
{
	public class TreeViewNodeEventArgs : TreeViewNodeEventArgsBase
	{
		private TreeViewEventArgs _WrappedEventArgs1;
		private TreeNodeMouseHoverEventArgs _WrappedEventArgs2;

		protected override TreeViewNode GetTreeViewNode()
		{
			TreeViewNode node;
			if (_WrappedEventArgs1 != null)
				node = (TreeViewNode)_WrappedEventArgs1.Node.Tag;
			else if (_WrappedEventArgs2 != null)
				node = (TreeViewNode)_WrappedEventArgs2.Node.Tag;
			else
				node = null;
			return node;
		}

		public TreeViewAction Action
		{
			// Valid only for instances built from TreeViewEventArgs; an instance built from a
			// hover event leaves this field null.
			get { return _WrappedEventArgs1.Action; }
		}

		private TreeViewNodeEventArgs(TreeViewEventArgs eventArgs)
		{
			_WrappedEventArgs1 = eventArgs;
		}

		private TreeViewNodeEventArgs(TreeNodeMouseHoverEventArgs eventArgs)
		{
			_WrappedEventArgs2 = eventArgs;
		}

		public static implicit operator TreeViewEventArgs(TreeViewNodeEventArgs eventArgs)
		{
			return eventArgs == null ? null : eventArgs._WrappedEventArgs1;
		}

		public static implicit operator TreeViewNodeEventArgs(TreeViewEventArgs eventArgs)
		{
			// A null argument still yields a wrapper, with both fields null and a null node.
			return new TreeViewNodeEventArgs(eventArgs);
		}

		public static implicit operator TreeNodeMouseHoverEventArgs(TreeViewNodeEventArgs eventArgs)
		{
			return eventArgs == null ? null : eventArgs._WrappedEventArgs2;
		}

		public static implicit operator TreeViewNodeEventArgs(TreeNodeMouseHoverEventArgs eventArgs)
		{
			return new TreeViewNodeEventArgs(eventArgs);
		}
	}
}
