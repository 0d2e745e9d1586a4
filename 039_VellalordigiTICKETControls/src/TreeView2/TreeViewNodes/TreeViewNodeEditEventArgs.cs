/*
 * Wraps a WinForms NodeLabelEditEventArgs so that label-edit events expose TreeViewNode instead of
 * TreeNode. Reads and writes pass straight through to the wrapped instance, so setting CancelEdit
 * here cancels the underlying edit, and ToTreeViewEventArgs hands back that same instance.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
	public class TreeViewNodeEditEventArgs : TreeViewNodeEventArgsBase
	{
		private NodeLabelEditEventArgs _WrappedEventArgs;

		#region CancelEdit

		public bool CancelEdit
		{
			get { return _WrappedEventArgs.CancelEdit; }
			set { _WrappedEventArgs.CancelEdit = value; }
		}

		#endregion

		#region Node

		public override TreeViewNode Node
		{
			// Maps back to the wrapper through the TreeNode's Tag, which must hold a TreeViewNode
			// or the cast throws; a null TreeNode yields null.
			get { return _WrappedEventArgs.Node == null ? null : (TreeViewNode)_WrappedEventArgs.Node.Tag; }
		}

		#endregion

		#region Text

		public string Text
		{
			get { return _WrappedEventArgs.Label; }
		}

		#endregion

		#region Constructors

		private TreeViewNodeEditEventArgs(NodeLabelEditEventArgs eventArgs)
		{
			_WrappedEventArgs = eventArgs;
		}

		#endregion

		#region FromTreeViewEventArgs

		internal static TreeViewNodeEditEventArgs FromTreeViewEventArgs([NotNull] NodeLabelEditEventArgs value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			return new TreeViewNodeEditEventArgs(value);
		}

		#endregion

		#region ToTreeViewEventArgs

		internal static NodeLabelEditEventArgs ToTreeViewEventArgs(TreeViewNodeEditEventArgs value)
		{
			// A null argument yields null instead of throwing.
			return value == null ? null : value._WrappedEventArgs;
		}

		#endregion
	}
}
