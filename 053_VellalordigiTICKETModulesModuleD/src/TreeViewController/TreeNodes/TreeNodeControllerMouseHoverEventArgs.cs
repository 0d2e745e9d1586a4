/*
 * Wraps the Windows Forms tree-node hover event arguments. It reads Node lazily from the wrapped
 * node's Tag and can unwrap back to the original arguments.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
	public class TreeNodeControllerMouseHoverEventArgs : TreeNodeControllerEventArgsBase
	{
		private TreeNodeMouseHoverEventArgs _WrappedEventArgs;
		public override TreeNodeController Node
		{
			get
			{
				// A null Tag gives null. A Tag holding anything other than a TreeNodeController
				// throws InvalidCastException.
				return _WrappedEventArgs.Node != null ? (TreeNodeController)_WrappedEventArgs.Node.Tag : null;
			}
		}

		private TreeNodeControllerMouseHoverEventArgs(TreeNodeMouseHoverEventArgs eventArgs)
		{
			_WrappedEventArgs = eventArgs;
		}

		internal static TreeNodeControllerMouseHoverEventArgs FromTreeViewEventArgs([NotNull] TreeNodeMouseHoverEventArgs value)
		{
			if (value == null) { throw new ArgumentNullException("value"); }
			return new TreeNodeControllerMouseHoverEventArgs(value);
		}

		/// <summary>
		/// Null passes through as null, and otherwise the exact wrapped instance is returned.
		/// </summary>
		internal static TreeNodeMouseHoverEventArgs ToTreeViewEventArgs(TreeNodeControllerMouseHoverEventArgs value)
		{ return value == null ? null : value._WrappedEventArgs; }
	}
}
