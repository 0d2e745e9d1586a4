/*
 * Event data for a tree node event, holding the TreeViewAction that caused it; the action is set
 * once when the object is built.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System;
	using System.Windows.Forms;

	public class TreeNodeActionEventArgs : EventArgs
	{
		#region Properties

		public TreeViewAction Action { get; private set; }

		#endregion

		#region Construction

		internal TreeNodeActionEventArgs( TreeViewAction action )
		{
			Action = action;
		}

		#endregion
	}
}
