/*
 * Relays the events of the wrapped TreeView through the controller, so subscribers see the
 * controller as the sender rather than the TreeView. Each private OnTreeView handler is attached
 * to one TreeView event. It ignores the TreeView sender and calls a matching On method, first
 * converting node-related arguments into the controller's own argument types. Each protected
 * virtual On method here looks up the delegate stored in _Events under its EmulatedEvents key and
 * invokes it with this as the sender; when nothing is stored, it does nothing. The public helpers
 * pass straight through to _TreeView, and the two removal helpers detach TreeView listeners by
 * EmulatedEvents key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
	/// <summary>
	/// Translates a System.Windows.Forms.TreeView's events so that
	/// TreeView will work like TreeViewController.
	/// </summary>	
	public partial class TreeViewController : System.IDisposable
	{
		/// <summary>
		/// All the On methods here follow the same pattern. The as cast yields null both when no
		/// delegate is stored under the key and when the stored delegate has a different type, and
		/// in either case the event is silently not raised. The local copy means the null check and
		/// the call use the same delegate.
		/// </summary>
		protected virtual void OnInvalidated (InvalidateEventArgs e)
		{
			InvalidateEventHandler invalidatedEventHandler = _Events[EmulatedEvents.Invalidated] as InvalidateEventHandler;

			if (invalidatedEventHandler != null)
			{
				invalidatedEventHandler(this, e);
			}
		}
		/// <summary>
		/// e is the same KeyEventArgs object that the TreeView raised. Handled or SuppressKeyPress
		/// set by a subscriber are therefore visible to the TreeView once this returns.
		/// </summary>
		protected virtual void OnKeyDown (KeyEventArgs e)
		{
			KeyEventHandler keyDownEventHandler = _Events[EmulatedEvents.KeyDown] as KeyEventHandler;

			if (keyDownEventHandler != null)
			{
				keyDownEventHandler(this, e);
			}
		}

		/// <summary>
		/// Unlike the other key events, a key press is also relayed to the selected node after
		/// subscribers have run, so subscribers see the key first. Nothing here checks e.Handled,
		/// so the relay still happens when a subscriber has marked the key as handled.
		/// </summary>
		protected virtual void OnKeyPress (KeyPressEventArgs e)
		{
			KeyPressEventHandler keyPressEventHandler = _Events[EmulatedEvents.KeyPress] as KeyPressEventHandler;

			if (keyPressEventHandler != null)
			{
				keyPressEventHandler(this, e);
			}

			// The relay is skipped when no node is selected, so RelayOnKeyPress never receives a
			// null node from this method.
			if (SelectedNode != null)
				RelayOnKeyPress(SelectedNode, e);
		}

		protected virtual void OnKeyUp (KeyEventArgs e)
		{
			KeyEventHandler keyUpEventHandler = _Events[EmulatedEvents.KeyUp] as KeyEventHandler;

			if (keyUpEventHandler != null)
			{
				keyUpEventHandler(this, e);
			}
		}
		/// <summary>
		/// The AffectedControl and AffectedProperty values in e are the ones the TreeView computed
		/// for this layout pass. PerformLayout(Control, string) below is one way to choose them.
		/// </summary>
		protected virtual void OnLayout (LayoutEventArgs e)
		{
			LayoutEventHandler layoutEventHandler = _Events[EmulatedEvents.Layout] as LayoutEventHandler;

			if (layoutEventHandler != null)
			{
				layoutEventHandler(this, e);
			}
		}
		/// <summary>
		/// Leave and LostFocus are stored under separate keys, so a subscriber to one is not called
		/// for the other, even though both fire when focus moves away.
		/// </summary>
		protected virtual void OnLeave (System.EventArgs e)
		{
			EventHandler leaveEventHandler = _Events[EmulatedEvents.Leave] as EventHandler;

			if (leaveEventHandler != null)
			{
				leaveEventHandler(this, e);
			}
		}
		protected virtual void OnLocationChanged (System.EventArgs e)
		{
			EventHandler locationChangedEventHandler = _Events[EmulatedEvents.LocationChanged] as EventHandler;

			if (locationChangedEventHandler != null)
			{
				locationChangedEventHandler(this, e);
			}
		}
		protected virtual void OnLostFocus (System.EventArgs e)
		{
			EventHandler lostFocusEventHandler = _Events[EmulatedEvents.LostFocus] as EventHandler;

			if (lostFocusEventHandler != null)
			{
				lostFocusEventHandler(this, e);
			}
		}
		protected virtual void OnMarginChanged (System.EventArgs e)
		{
			EventHandler marginChangedEventHandler = _Events[EmulatedEvents.MarginChanged] as EventHandler;

			if (marginChangedEventHandler != null)
			{
				marginChangedEventHandler(this, e);
			}
		}
		protected virtual void OnMouseCaptureChanged (System.EventArgs e)
		{
			EventHandler mouseCaptureChangedEventHandler = _Events[EmulatedEvents.MouseCaptureChanged] as EventHandler;

			if (mouseCaptureChangedEventHandler != null)
			{
				mouseCaptureChangedEventHandler(this, e);
			}
		}
		/// <summary>
		/// e.Location is in the TreeView's client coordinates, because this is the TreeView's own
		/// argument object passed through unchanged. PointToScreen converts it when screen
		/// coordinates are needed.
		/// </summary>
		protected virtual void OnMouseClick (MouseEventArgs e)
		{
			MouseEventHandler mouseClickEventHandler = _Events[EmulatedEvents.MouseClick] as MouseEventHandler;

			if (mouseClickEventHandler != null)
			{
				mouseClickEventHandler(this, e);
			}
		}
		protected virtual void OnMouseDoubleClick (MouseEventArgs e)
		{
			MouseEventHandler mouseDoubleClickEventHandler = _Events[EmulatedEvents.MouseDoubleClick] as MouseEventHandler;

			if (mouseDoubleClickEventHandler != null)
			{
				mouseDoubleClickEventHandler(this, e);
			}
		}
		protected virtual void OnMouseDown (MouseEventArgs e)
		{
			MouseEventHandler mouseDownEventHandler = _Events[EmulatedEvents.MouseDown] as MouseEventHandler;

			if (mouseDownEventHandler != null)
			{
				mouseDownEventHandler(this, e);
			}
		}
		protected virtual void OnMouseEnter (System.EventArgs e)
		{
			EventHandler mouseEnterEventHandler = _Events[EmulatedEvents.MouseEnter] as EventHandler;

			if (mouseEnterEventHandler != null)
			{
				mouseEnterEventHandler(this, e);
			}
		}
		protected virtual void OnMouseHover (System.EventArgs e)
		{
			EventHandler mouseHoverEventHandler = _Events[EmulatedEvents.MouseHover] as EventHandler;

			if (mouseHoverEventHandler != null)
			{
				mouseHoverEventHandler(this, e);
			}
		}
		protected virtual void OnMouseLeave (System.EventArgs e)
		{
			EventHandler mouseLeaveEventHandler = _Events[EmulatedEvents.MouseLeave] as EventHandler;

			if (mouseLeaveEventHandler != null)
			{
				mouseLeaveEventHandler(this, e);
			}
		}
		protected virtual void OnMouseMove (MouseEventArgs e)
		{
			MouseEventHandler mouseMoveEventHandler = _Events[EmulatedEvents.MouseMove] as MouseEventHandler;

			if (mouseMoveEventHandler != null)
			{
				mouseMoveEventHandler(this, e);
			}
		}
		protected virtual void OnMouseUp (MouseEventArgs e)
		{
			MouseEventHandler mouseUpEventHandler = _Events[EmulatedEvents.MouseUp] as MouseEventHandler;

			if (mouseUpEventHandler != null)
			{
				mouseUpEventHandler(this, e);
			}
		}
		/// <summary>
		/// e.Delta reaches subscribers exactly as the TreeView reported it. No scaling or
		/// accumulation happens on this path.
		/// </summary>
		protected virtual void OnMouseWheel (MouseEventArgs e)
		{
			MouseEventHandler mouseWheelEventHandler = _Events[EmulatedEvents.MouseWheel] as MouseEventHandler;

			if (mouseWheelEventHandler != null)
			{
				mouseWheelEventHandler(this, e);
			}
		}
		protected virtual void OnMove (System.EventArgs e)
		{
			EventHandler moveEventHandler = _Events[EmulatedEvents.Move] as EventHandler;

			if (moveEventHandler != null)
			{
				moveEventHandler(this, e);
			}
		}
		protected virtual void OnParentChanged (System.EventArgs e)
		{
			EventHandler parentChangedEventHandler = _Events[EmulatedEvents.ParentChanged] as EventHandler;

			if (parentChangedEventHandler != null)
			{
				parentChangedEventHandler(this, e);
			}
		}
		/// <summary>
		/// Setting IsInputKey on e here affects whether the TreeView treats the key as input,
		/// because subscribers receive the TreeView's own argument object.
		/// </summary>
		protected virtual void OnPreviewKeyDown (PreviewKeyDownEventArgs e)
		{
			PreviewKeyDownEventHandler previewKeyDownEventHandler = _Events[EmulatedEvents.PreviewKeyDown] as PreviewKeyDownEventHandler;

			if (previewKeyDownEventHandler != null)
			{
				previewKeyDownEventHandler(this, e);
			}
		}
		protected virtual void OnRegionChanged (System.EventArgs e)
		{
			EventHandler regionChangedEventHandler = _Events[EmulatedEvents.RegionChanged] as EventHandler;

			if (regionChangedEventHandler != null)
			{
				regionChangedEventHandler(this, e);
			}
		}
		protected virtual void OnResize (System.EventArgs e)
		{
			EventHandler resizeEventHandler = _Events[EmulatedEvents.Resize] as EventHandler;

			if (resizeEventHandler != null)
			{
				resizeEventHandler(this, e);
			}
		}

		protected virtual void OnRightToLeftChanged (System.EventArgs e)
		{
			EventHandler rightToLeftChangedEventHandler = _Events[EmulatedEvents.RightToLeftChanged] as EventHandler;

			if (rightToLeftChangedEventHandler != null)
			{
				rightToLeftChangedEventHandler(this, e);
			}
		}
		protected virtual void OnRightToLeftLayoutChanged (System.EventArgs e)
		{
			EventHandler rightToLeftLayoutChangedEventHandler = _Events[EmulatedEvents.RightToLeftLayoutChanged] as EventHandler;

			if (rightToLeftLayoutChangedEventHandler != null)
			{
				rightToLeftLayoutChangedEventHandler(this, e);
			}
		}
		protected virtual void OnSizeChanged (System.EventArgs e)
		{
			EventHandler sizeChangedEventHandler = _Events[EmulatedEvents.SizeChanged] as EventHandler;

			if (sizeChangedEventHandler != null)
			{
				sizeChangedEventHandler(this, e);
			}
		}
		protected virtual void OnStyleChanged (System.EventArgs e)
		{
			EventHandler styleChangedEventHandler = _Events[EmulatedEvents.StyleChanged] as EventHandler;

			if (styleChangedEventHandler != null)
			{
				styleChangedEventHandler(this, e);
			}
		}
		protected virtual void OnSystemColorsChanged (System.EventArgs e)
		{
			EventHandler systemColorsChangedEventHandler = _Events[EmulatedEvents.SystemColorsChanged] as EventHandler;

			if (systemColorsChangedEventHandler != null)
			{
				systemColorsChangedEventHandler(this, e);
			}
		}
		protected virtual void OnTabIndexChanged (System.EventArgs e)
		{
			EventHandler tabIndexChangedEventHandler = _Events[EmulatedEvents.TabIndexChanged] as EventHandler;

			if (tabIndexChangedEventHandler != null)
			{
				tabIndexChangedEventHandler(this, e);
			}
		}
		protected virtual void OnTabStopChanged (System.EventArgs e)
		{
			EventHandler tabStopChangedEventHandler = _Events[EmulatedEvents.TabStopChanged] as EventHandler;

			if (tabStopChangedEventHandler != null)
			{
				tabStopChangedEventHandler(this, e);
			}
		}

		/// <summary>
		/// Node events cannot go through unchanged. Their WinForms arguments are converted by
		/// TreeViewControllerEventArgs.FromTreeViewEventArgs into the controller's argument type
		/// before reaching OnAfterNodeCheck.
		/// </summary>
		private void OnTreeViewAfterCheck (object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			OnAfterNodeCheck(TreeViewControllerEventArgs.FromTreeViewEventArgs(e));
		}

		private void OnTreeViewAfterCollapse (object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			OnAfterNodeCollapse(TreeViewControllerEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewAfterExpand (object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			OnAfterNodeExpand(TreeViewControllerEventArgs.FromTreeViewEventArgs(e));
		}
		/// <summary>
		/// Label edits use the TreeNodes edit argument type rather than
		/// TreeViewControllerEventArgs. The same type is used for both the before and the after
		/// edit events.
		/// </summary>
		private void OnTreeViewAfterLabelEdit (object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			OnAfterNodeEdit(TreeNodes.TreeNodeControllerEditEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewAfterSelect (object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			OnAfterNodeSelect(TreeViewControllerEventArgs.FromTreeViewEventArgs(e));
		}

		private void OnTreeViewBackColorChanged (object sender, System.EventArgs e)
		{
			OnBackColorChanged(e);
		}
		/// <summary>
		/// Before events use the controller's cancel argument type, so OnBeforeNodeCheck receives
		/// an object with a cancel flag. Nothing in this method copies a value back onto e after
		/// the call.
		/// </summary>
		private void OnTreeViewBeforeCheck (object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			OnBeforeNodeCheck(TreeViewControllerCancelEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewBeforeCollapse (object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			OnBeforeNodeCollapse(TreeViewControllerCancelEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewBeforeExpand (object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			OnBeforeNodeExpand(TreeViewControllerCancelEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewBeforeLabelEdit (object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			OnBeforeNodeEdit(TreeNodes.TreeNodeControllerEditEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewBeforeSelect (object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			OnBeforeNodeSelect(TreeViewControllerCancelEventArgs.FromTreeViewEventArgs(e));
		}
		/// <summary>
		/// Plain control events like this one need no conversion: the same EventArgs object is
		/// handed on, and only the sender changes.
		/// </summary>
		private void OnTreeViewBindingContextChanged (object sender, System.EventArgs e)
		{
			OnBindingContextChanged(e);
		}
		private void OnTreeViewCausesValidationChanged (object sender, System.EventArgs e)
		{
			OnCausesValidationChanged(e);
		}
		private void OnTreeViewChangeUICues (object sender, System.Windows.Forms.UICuesEventArgs e)
		{
			OnChangeUICues(e);
		}
		private void OnTreeViewClick (object sender, System.EventArgs e)
		{
			OnClick(e);
		}
		private void OnTreeViewClientSizeChanged (object sender, System.EventArgs e)
		{
			OnClientSizeChanged(e);
		}
		private void OnTreeViewContextMenuChanged (object sender, System.EventArgs e)
		{
			OnContextMenuChanged(e);
		}
		private void OnTreeViewContextMenuStripChanged (object sender, System.EventArgs e)
		{
			OnContextMenuStripChanged(e);
		}
		private void OnTreeViewControlAdded (object sender, System.Windows.Forms.ControlEventArgs e)
		{
			OnControlAdded(e);
		}
		private void OnTreeViewControlRemoved (object sender, System.Windows.Forms.ControlEventArgs e)
		{
			OnControlRemoved(e);
		}
		private void OnTreeViewCursorChanged (object sender, System.EventArgs e)
		{
			OnCursorChanged(e);
		}
		private void OnTreeViewDockChanged (object sender, System.EventArgs e)
		{
			OnDockChanged(e);
		}
		private void OnTreeViewDoubleClick (object sender, System.EventArgs e)
		{
			OnDoubleClick(e);
		}
		/// <summary>
		/// The TreeView raises DrawNode only when its DrawMode is an owner-draw mode. The arguments
		/// are converted to the TreeNodes draw argument type and passed to
		/// OnDrawTreeNodeController.
		/// </summary>
		private void OnTreeViewDrawNode (object sender, System.Windows.Forms.DrawTreeNodeEventArgs e)
		{
			OnDrawTreeNodeController(TreeNodes.TreeNodeControllerDrawEventArgs.FromTreeViewEventArgs(e));
		}

		private void OnTreeViewEnabledChanged (object sender, System.EventArgs e)
		{
			OnEnabledChanged(e);
		}
		private void OnTreeViewEnter (object sender, System.EventArgs e)
		{
			OnEnter(e);
		}
		private void OnTreeViewFontChanged (object sender, System.EventArgs e)
		{
			OnFontChanged(e);
		}
		private void OnTreeViewForeColorChanged (object sender, System.EventArgs e)
		{
			OnForeColorChanged(e);
		}
		private void OnTreeViewGiveFeedback (object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			OnGiveFeedback(e);
		}
		private void OnTreeViewGotFocus (object sender, System.EventArgs e)
		{
			OnGotFocus(e);
		}
		private void OnTreeViewHandleCreated (object sender, System.EventArgs e)
		{
			OnHandleCreated(e);
		}
		private void OnTreeViewHandleDestroyed (object sender, System.EventArgs e)
		{
			OnHandleDestroyed(e);
		}
		/// <summary>
		/// The HelpEventArgs are passed on as received, so a subscriber that sets Handled marks the
		/// TreeView's own request as handled.
		/// </summary>
		private void OnTreeViewHelpRequested (object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			OnHelpRequested(hlpevent);
		}
		private void OnTreeViewImeModeChanged (object sender, System.EventArgs e)
		{
			OnImeModeChanged(e);
		}
		/// <summary>
		/// Invalidated is raised by the TreeView after any invalidation, including the one caused
		/// by Refresh below, and it reaches subscribers through OnInvalidated.
		/// </summary>
		private void OnTreeViewInvalidated (object sender, System.Windows.Forms.InvalidateEventArgs e)
		{
			OnInvalidated(e);
		}
		private void OnTreeViewKeyDown (object sender, System.Windows.Forms.KeyEventArgs e)
		{
			OnKeyDown(e);
		}
		/// <summary>
		/// Unlike the other relays, this path also reaches the selected node, through OnKeyPress.
		/// </summary>
		private void OnTreeViewKeyPress (object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}
		private void OnTreeViewKeyUp (object sender, System.Windows.Forms.KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		private void OnTreeViewLayout (object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			OnLayout(e);
		}
		private void OnTreeViewLeave (object sender, System.EventArgs e)
		{
			OnLeave(e);
		}
		private void OnTreeViewLocationChanged (object sender, System.EventArgs e)
		{
			OnLocationChanged(e);
		}
		private void OnTreeViewLostFocus (object sender, System.EventArgs e)
		{
			OnLostFocus(e);
		}
		private void OnTreeViewMarginChanged (object sender, System.EventArgs e)
		{
			OnMarginChanged(e);
		}
		private void OnTreeViewMouseCaptureChanged (object sender, System.EventArgs e)
		{
			OnMouseCaptureChanged(e);
		}
		private void OnTreeViewMouseClick (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseClick(e);
		}
		private void OnTreeViewMouseDoubleClick (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseDoubleClick(e);
		}
		private void OnTreeViewMouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseDown(e);
		}
		private void OnTreeViewMouseEnter (object sender, System.EventArgs e)
		{
			OnMouseEnter(e);
		}
		private void OnTreeViewMouseHover (object sender, System.EventArgs e)
		{
			OnMouseHover(e);
		}
		private void OnTreeViewMouseLeave (object sender, System.EventArgs e)
		{
			OnMouseLeave(e);
		}
		private void OnTreeViewMouseMove (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseMove(e);
		}
		private void OnTreeViewMouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseUp(e);
		}
		private void OnTreeViewMouseWheel (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseWheel(e);
		}
		private void OnTreeViewMove (object sender, System.EventArgs e)
		{
			OnMove(e);
		}
		/// <summary>
		/// Node click and node double-click both convert through TreeNodeControllerMouseEventArgs.
		/// They go to OnNodeClick and OnNodeDoubleClick respectively.
		/// </summary>
		private void OnTreeViewNodeMouseClick (object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			OnNodeClick(TreeNodes.TreeNodeControllerMouseEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewNodeMouseDoubleClick (object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			OnNodeDoubleClick(TreeNodes.TreeNodeControllerMouseEventArgs.FromTreeViewEventArgs(e));
		}
		/// <summary>
		/// Hovering over a node goes to OnNodeMouseOver with the general
		/// TreeViewControllerEventArgs, not the mouse argument type used for node clicks.
		/// </summary>
		private void OnTreeViewNodeMouseHover (object sender, System.Windows.Forms.TreeNodeMouseHoverEventArgs e)
		{
			OnNodeMouseOver(TreeViewControllerEventArgs.FromTreeViewEventArgs(e));
		}
		private void OnTreeViewParentChanged (object sender, System.EventArgs e)
		{
			OnParentChanged(e);
		}
		private void OnTreeViewPreviewKeyDown (object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			OnPreviewKeyDown(e);
		}
		private void OnTreeViewRegionChanged (object sender, System.EventArgs e)
		{
			OnRegionChanged(e);
		}
		private void OnTreeViewResize (object sender, System.EventArgs e)
		{
			OnResize(e);
		}
		private void OnTreeViewRightToLeftChanged (object sender, System.EventArgs e)
		{
			OnRightToLeftChanged(e);
		}
		private void OnTreeViewRightToLeftLayoutChanged (object sender, System.EventArgs e)
		{
			OnRightToLeftLayoutChanged(e);
		}
		private void OnTreeViewSizeChanged (object sender, System.EventArgs e)
		{
			OnSizeChanged(e);
		}
		private void OnTreeViewStyleChanged (object sender, System.EventArgs e)
		{
			OnStyleChanged(e);
		}
		private void OnTreeViewSystemColorsChanged (object sender, System.EventArgs e)
		{
			OnSystemColorsChanged(e);
		}
		private void OnTreeViewTabIndexChanged (object sender, System.EventArgs e)
		{
			OnTabIndexChanged(e);
		}
		private void OnTreeViewTabStopChanged (object sender, System.EventArgs e)
		{
			OnTabStopChanged(e);
		}
		private void OnTreeViewValidated (object sender, System.EventArgs e)
		{
			OnValidated(e);
		}
		/// <summary>
		/// The same CancelEventArgs object goes on to OnValidating. A subscriber that sets Cancel
		/// therefore sets it on the object the TreeView raised.
		/// </summary>
		private void OnTreeViewValidating (object sender, System.ComponentModel.CancelEventArgs e)
		{
			OnValidating(e);
		}

		private void OnTreeViewVisibleChanged (object sender, System.EventArgs e)
		{
			OnVisibleChanged(e);
		}

		protected virtual void OnValidated (System.EventArgs e)
		{
			EventHandler validatedEventHandler = _Events[EmulatedEvents.Validated] as EventHandler;

			if (validatedEventHandler != null)
			{
				validatedEventHandler(this, e);
			}
		}
		protected virtual void OnValidating (System.ComponentModel.CancelEventArgs e)
		{
			// The key maps to the ComponentModel CancelEventHandler. A delegate of any other type
			// stored under Validating would be skipped by the as cast.
			System.ComponentModel.CancelEventHandler validatingEventHandler = _Events[EmulatedEvents.Validating] as System.ComponentModel.CancelEventHandler;

			if (validatingEventHandler != null)
			{
				validatingEventHandler(this, e);
			}
		}
		protected virtual void OnVisibleChanged (System.EventArgs e)
		{
			EventHandler visibleChangedEventHandler = _Events[EmulatedEvents.VisibleChanged] as EventHandler;

			if (visibleChangedEventHandler != null)
			{
				visibleChangedEventHandler(this, e);
			}
		}

		/// <summary>
		/// Runs the TreeView's parameterless PerformLayout, which raises its Layout event and so
		/// reaches OnLayout through OnTreeViewLayout.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void PerformLayout (System.EventArgs e)
		{
			_TreeView.PerformLayout();
		}

		/// <summary>
		/// affectedControl and affectedProperty are passed to the TreeView unchanged and come back
		/// in the LayoutEventArgs that OnLayout hands to subscribers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void PerformLayout (Control affectedControl, string affectedProperty)
		{
			_TreeView.PerformLayout(affectedControl, affectedProperty);
		}

		/// <summary>
		/// Converts a screen point into the TreeView's client coordinates, which is the space the
		/// mouse event arguments here use.
		/// </summary>
		public Point PointToClient (Point p)
		{
			return _TreeView.PointToClient(p);
		}

		/// <summary>
		/// This is the reverse of PointToClient. A point from a MouseEventArgs relayed above
		/// becomes a screen point, for example to place a popup.
		/// </summary>
		public Point PointToScreen (Point p)
		{
			return _TreeView.PointToScreen(p);
		}

		/// <summary>
		/// msg is passed by reference, so any change the TreeView makes to the message is seen by
		/// the caller. The LinkDemand requires the immediate caller to hold unmanaged code
		/// permission, as it does for the TreeView's own method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public PreProcessControlState PreProcessControlMessage (ref Message msg)
		{
			return _TreeView.PreProcessControlMessage(ref msg);
		}

		/// <summary>
		/// Being virtual, this lets a subclass see a message before the TreeView does. The
		/// InheritanceDemand requires any overriding class to hold unmanaged code permission.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		[SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public virtual bool PreProcessMessage (ref Message msg)
		{
			return _TreeView.PreProcessMessage(ref msg);
		}

		/// <summary>
		/// Converts a screen rectangle into TreeView client coordinates; only the location moves
		/// and the size stays the same.
		/// </summary>
		public Rectangle RectangleToClient (Rectangle r)
		{
			return _TreeView.RectangleToClient(r);
		}

		/// <summary>
		/// Converts a rectangle in TreeView client coordinates into screen coordinates.
		/// </summary>
		public Rectangle RectangleToScreen (Rectangle r)
		{
			return _TreeView.RectangleToScreen(r);
		}

		/// <summary>
		/// Control.Refresh invalidates the TreeView and its children and repaints at once. The
		/// resulting Invalidated event comes back through OnTreeViewInvalidated.
		/// </summary>
		public virtual void Refresh (System.EventArgs e)
		{
			_TreeView.Refresh();
		}

		/// <summary>
		/// GetType() returns the runtime type, so the events come from the most derived class in
		/// use. The TreeView is a parameter rather than _TreeView, so listeners can be detached
		/// from whichever instance the caller passes in.
		/// </summary>
		private void RemoveAutomaticEmulatedEvents (TreeView treeView)
		{
			foreach (EmulatedEvents e in GetOverridenEmulatedEvents(GetType()))
			{
				this.RemoveTreeViewListener(treeView, e);
			}
		}

		/// <summary>
		/// Removes one subscriber delegate for one emulated event. The wrapped TreeView keeps
		/// forwarding that event only while the store still holds a delegate for its key.
		/// </summary>
		private void RemoveHandler (EmulatedEvents singleEvent, System.Delegate value)
		{
			_Events.RemoveHandler(singleEvent, value);

			// The store yields null once no delegate remains for the key. Only then is the
			// TreeView listener removed, so other subscribers to the same event keep receiving it.
			if (_Events[singleEvent] == null)
			{
				this.RemoveTreeViewListener(_TreeView, singleEvent);
			}
		}
	}
}
