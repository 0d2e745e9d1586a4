using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Data.Client;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
	/// <summary>
	/// Represents the TreeView for ModuleDataProvider.
	/// </summary>
    public partial class TreeViewController : IDisposable
    {
        #region Methods
        /// <summary>
        /// Subscribes the wrapper to one tree view event, at most once. It is meant for a single
        /// flag. A value combining several flags matches no case and throws, unless every one of
        /// its bits is already set, in which case the early return below fires first. A value of
        /// zero never throws, because OR-ing it changes nothing and the method returns at once.
        /// </summary>
        private void AddTreeViewListener(TreeView treeView, EmulatedEvents value)
        {
            EmulatedEvents oldEvents = _CurrentEvents;
            EmulatedEvents newEvents = oldEvents | value;

            // If the flag is already recorded, the handler is already attached. Returning here
            // keeps a second call from adding the same handler twice, which would raise the
            // wrapper's event twice for one control event.
            if (oldEvents == newEvents)
            {
                return;
            }

            switch (value)
            {
                // AutomaticEvents cannot be requested through this method and throws. The
                // exception is the case where all of its bits are already set, because the early
                // return above fires before this switch is reached.
                case EmulatedEvents.AutomaticEvents:
                    throw new InvalidOperationException();
                case EmulatedEvents.BackColorChanged:
                    treeView.BackColorChanged += OnTreeViewBackColorChanged;
                    break;
                case EmulatedEvents.BindingContextChanged:
                    treeView.BindingContextChanged += OnTreeViewBindingContextChanged;
                    break;
                case EmulatedEvents.CausesValidationChanged:
                    treeView.CausesValidationChanged += OnTreeViewCausesValidationChanged;
                    break;
                case EmulatedEvents.ChangeUICues:
                    treeView.ChangeUICues += OnTreeViewChangeUICues;
                    break;
                case EmulatedEvents.Click:
                    treeView.Click += OnTreeViewClick;
                    break;
                case EmulatedEvents.ClientSizeChanged:
                    treeView.ClientSizeChanged += OnTreeViewClientSizeChanged;
                    break;
                case EmulatedEvents.ContextMenuChanged:
                    treeView.ContextMenuChanged += OnTreeViewContextMenuChanged;
                    break;
                case EmulatedEvents.ContextMenuStripChanged:
                    treeView.ContextMenuStripChanged += OnTreeViewContextMenuStripChanged;
                    break;
                case EmulatedEvents.ControlAdded:
                    treeView.ControlAdded += OnTreeViewControlAdded;
                    break;
                case EmulatedEvents.ControlRemoved:
                    treeView.ControlRemoved += OnTreeViewControlRemoved;
                    break;
                case EmulatedEvents.CursorChanged:
                    treeView.CursorChanged += OnTreeViewCursorChanged;
                    break;
                case EmulatedEvents.Disposed:
                    treeView.Disposed += OnTreeViewDisposed;
                    break;
                case EmulatedEvents.DockChanged:
                    treeView.DockChanged += OnTreeViewDockChanged;
                    break;
                case EmulatedEvents.DoubleClick:
                    treeView.DoubleClick += OnTreeViewDoubleClick;
                    break;
                case EmulatedEvents.EnabledChanged:
                    treeView.EnabledChanged += OnTreeViewEnabledChanged;
                    break;
                case EmulatedEvents.Enter:
                    treeView.Enter += OnTreeViewEnter;
                    break;
                case EmulatedEvents.FontChanged:
                    treeView.FontChanged += OnTreeViewFontChanged;
                    break;
                case EmulatedEvents.ForeColorChanged:
                    treeView.ForeColorChanged += OnTreeViewForeColorChanged;
                    break;
                case EmulatedEvents.GiveFeedback:
                    treeView.GiveFeedback += OnTreeViewGiveFeedback;
                    break;
                case EmulatedEvents.GotFocus:
                    treeView.GotFocus += OnTreeViewGotFocus;
                    break;
                case EmulatedEvents.HandleCreated:
                    treeView.HandleCreated += OnTreeViewHandleCreated;
                    break;
                case EmulatedEvents.HandleDestroyed:
                    treeView.HandleDestroyed += OnTreeViewHandleDestroyed;
                    break;
                case EmulatedEvents.HelpRequested:
                    treeView.HelpRequested += OnTreeViewHelpRequested;
                    break;
                case EmulatedEvents.ImeModeChanged:
                    treeView.ImeModeChanged += OnTreeViewImeModeChanged;
                    break;
                case EmulatedEvents.Invalidated:
                    treeView.Invalidated += OnTreeViewInvalidated;
                    break;
                case EmulatedEvents.KeyDown:
                    treeView.KeyDown += OnTreeViewKeyDown;
                    break;
                case EmulatedEvents.KeyPress:
                    treeView.KeyPress += OnTreeViewKeyPress;
                    break;
                case EmulatedEvents.KeyUp:
                    treeView.KeyUp += OnTreeViewKeyUp;
                    break;
                case EmulatedEvents.Layout:
                    treeView.Layout += OnTreeViewLayout;
                    break;
                case EmulatedEvents.Leave:
                    treeView.Leave += OnTreeViewLeave;
                    break;
                case EmulatedEvents.LocationChanged:
                    treeView.LocationChanged += OnTreeViewLocationChanged;
                    break;
                case EmulatedEvents.LostFocus:
                    treeView.LostFocus += OnTreeViewLostFocus;
                    break;
                case EmulatedEvents.MarginChanged:
                    treeView.MarginChanged += OnTreeViewMarginChanged;
                    break;
                case EmulatedEvents.MouseCaptureChanged:
                    treeView.MouseCaptureChanged += OnTreeViewMouseCaptureChanged;
                    break;
                case EmulatedEvents.MouseClick:
                    treeView.MouseClick += OnTreeViewMouseClick;
                    break;
                case EmulatedEvents.MouseDoubleClick:
                    treeView.MouseDoubleClick += OnTreeViewMouseDoubleClick;
                    break;
                case EmulatedEvents.MouseDown:
                    treeView.MouseDown += OnTreeViewMouseDown;
                    break;
                case EmulatedEvents.MouseEnter:
                    treeView.MouseEnter += OnTreeViewMouseEnter;
                    break;
                case EmulatedEvents.MouseHover:
                    treeView.MouseHover += OnTreeViewMouseHover;
                    break;
                case EmulatedEvents.MouseLeave:
                    treeView.MouseLeave += OnTreeViewMouseLeave;
                    break;
                case EmulatedEvents.MouseMove:
                    treeView.MouseMove += OnTreeViewMouseMove;
                    break;
                case EmulatedEvents.MouseUp:
                    treeView.MouseUp += OnTreeViewMouseUp;
                    break;
                case EmulatedEvents.MouseWheel:
                    treeView.MouseWheel += OnTreeViewMouseWheel;
                    break;
                case EmulatedEvents.Move:
                    treeView.Move += OnTreeViewMove;
                    break;
                case EmulatedEvents.ParentChanged:
                    treeView.ParentChanged += OnTreeViewParentChanged;
                    break;
                case EmulatedEvents.PreviewKeyDown:
                    treeView.PreviewKeyDown += OnTreeViewPreviewKeyDown;
                    break;
                case EmulatedEvents.RegionChanged:
                    treeView.RegionChanged += OnTreeViewRegionChanged;
                    break;
                case EmulatedEvents.Resize:
                    treeView.Resize += OnTreeViewResize;
                    break;
                case EmulatedEvents.RightToLeftChanged:
                    treeView.RightToLeftChanged += OnTreeViewRightToLeftChanged;
                    break;
                case EmulatedEvents.RightToLeftLayoutChanged:
                    treeView.RightToLeftLayoutChanged += OnTreeViewRightToLeftLayoutChanged;
                    break;
                case EmulatedEvents.SizeChanged:
                    treeView.SizeChanged += OnTreeViewSizeChanged;
                    break;
                case EmulatedEvents.StyleChanged:
                    treeView.StyleChanged += OnTreeViewStyleChanged;
                    break;
                case EmulatedEvents.SystemColorsChanged:
                    treeView.SystemColorsChanged += OnTreeViewSystemColorsChanged;
                    break;
                case EmulatedEvents.TabIndexChanged:
                    treeView.TabIndexChanged += OnTreeViewTabIndexChanged;
                    break;
                case EmulatedEvents.TabStopChanged:
                    treeView.TabStopChanged += OnTreeViewTabStopChanged;
                    break;
                case EmulatedEvents.Validated:
                    treeView.Validated += OnTreeViewValidated;
                    break;
                case EmulatedEvents.Validating:
                    treeView.Validating += OnTreeViewValidating;
                    break;
                case EmulatedEvents.VisibleChanged:
                    treeView.VisibleChanged += OnTreeViewVisibleChanged;
                    break;
                default:
                    // Combined or unknown flags end up here. The throw happens before the stored
                    // flags are updated, so a failed call leaves the recorded state unchanged.
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }

            // The flag is recorded only after the subscription has succeeded. If this line ran
            // before the switch, a throwing case would still mark the event as hooked, and later
            // calls would skip it.
            _CurrentEvents = newEvents;
        }
        /// <summary>
        /// Sends the given method to the UI thread to be executed asynchronously. 
        /// Executes the specified delegate, on the thread that owns the underlying window handle. 
        /// Use this to pass the TreeView in which you are executing a method to be invoked from the UI thread.
        /// </summary>
        /// <param name="method">The System.Delegate executed on the thread that owns the window handle</param>
        /// <returns>The System.IAsyncResult that represents the result of the BeginInvoke operation</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginInvoke(Delegate method)
        {
            // Queues the delegate on the thread that owns the tree view's handle and returns
            // without waiting. Windows Forms requires the handle to exist, so calling this before
            // the control is created throws.
            return _TreeView.BeginInvoke(method);
        }
        /// <summary>
        /// Executes the specified delegate, on the thread that owns the underlying window handle, with the specified list of arguments. 
        /// Use this to pass the TreeView in which you are executing a method to be invoked from the UI thread.
        /// 
        /// Delegate: An System.Delegate to a method that takes parameters of the same number and type that are contained in the args parameter.
        /// </summary>
        /// <param name="method">An System.Delegate to a method that takes parameters of the same number and type that are contained in the args parameter</param>
        /// <param name="args">An array of objects to pass as arguments to the given method. This can be null if no arguments are needed</param>
        /// <returns>The System.IAsyncResult that represents the result of the BeginInvoke operation</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginInvoke(Delegate method, params object[] args)
        {
            // Like the overload above, with args given to the delegate. They must match its
            // parameters in number and type, or the call fails when it runs on the UI thread.
            return _TreeView.BeginInvoke(method, args);
        }
        /// <summary>
        /// Maintains performance while items are added to the System.Windows.Forms.TreeView one at a time.
        /// </summary>
        /// <param name="e">Not used</param>
        public void BeginUpdate(EventArgs e)
        {
            // The argument is ignored, so null may be passed. Drawing stays suspended until
            // EndUpdate is called. Each BeginUpdate needs a matching EndUpdate, or the tree stops
            // repainting.
            _TreeView.BeginUpdate();
        }
        public void BringToFront(EventArgs e)
        {
            // The argument is ignored. Moves the tree view to the front of its parent's z-order.
            _TreeView.BringToFront();
        }
        /// <summary>
        /// Collapses all the tree nodes.
        /// </summary>
        /// <param name="e">Not used</param>
        public void CollapseAll(EventArgs e)
        {
            // The argument is ignored. Calling this between BeginUpdate and EndUpdate avoids a
            // repaint for each collapsed node.
            _TreeView.CollapseAll();
        }
        /// <summary>
        /// Determines if the specified control is a child of the tree view.
        /// </summary>
        /// <param name="ctl">The child control to search for</param>
        /// <returns>True if the specified control is a child of the ATAG tree view; otherwise, false.</returns>
        public bool Contains(Control ctl)
        {
            // Returns true only for controls nested inside the tree view, not for sibling
            // controls.
            return _TreeView.Contains(ctl);
        }
        public void CreateControl(EventArgs e)
        {
            // The argument is ignored. Windows Forms does not create the handle while the control
            // is not visible.
            _TreeView.CreateControl();
        }
        public Graphics CreateGraphics(EventArgs e)
        {
            // The caller owns the returned Graphics and must dispose it.
            return _TreeView.CreateGraphics();
        }
        /// <summary>
        /// Begins a drag-and-drop operation
        /// </summary>
        /// <param name="data">The data to drag</param>
        /// <param name="allowedEffects">One of the System.Windows.Forms.DragDropEffects values</param>
        /// <returns>A value from the System.Windows.Forms.DragDropEffects enumeration that represents the final effect that was performed during the drag-and-drop operation.</returns>
        [UIPermission(SecurityAction.Demand, Clipboard = UIPermissionClipboard.OwnClipboard)]
        public DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            // Blocks until the drag-and-drop operation ends. The returned value is the effect
            // actually performed.
            return _TreeView.DoDragDrop(data, allowedEffects);
        }
        /// <summary>
        /// Draws the ATAG tree view to the specified bitmap.
        /// The bitmap to draw to and the bounds within the bitmap to draw.
        /// </summary>
        /// <param name="bitmap">The Bitmap to draw to</param>
        /// <param name="targetBounds">The bounds within the bitmap to draw to</param>
        [UIPermission(SecurityAction.Demand, Window = UIPermissionWindow.AllWindows)]
        public void DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            // Draws the tree view into the given bitmap within targetBounds.
            _TreeView.DrawToBitmap(bitmap, targetBounds);
        }
        /// <summary>
        /// Terminates the BeginInvoke operation, reporting the result of the given asynchronous operation.
        /// </summary>
        /// <param name="asyncResult">The System.IAsyncResult that represents the result of the BeginInvoke operation</param>
        /// <returns>The System.Object that is returned when the System.Delegate terminates.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public object EndInvoke(IAsyncResult asyncResult)
        {
            // Blocks until the delegate started by BeginInvoke has finished. An exception thrown
            // by that delegate is rethrown here.
            return _TreeView.EndInvoke(asyncResult);
        }
        /// <summary>
        /// Resumes normal drawing of the ATAG tree view control.
        /// </summary>
        /// <param name="e">Not used</param>
        public void EndUpdate(EventArgs e)
        {
            // Ends one BeginUpdate. The argument is ignored.
            _TreeView.EndUpdate();
        }
        /// <summary>
        /// Expands all the tree nodes.
        /// </summary>
        /// <param name="e">Not used</param>
        public void ExpandAll(EventArgs e)
        {
            // The argument is ignored. On large trees, calling this between BeginUpdate and
            // EndUpdate avoids a repaint for each expanded node.
            _TreeView.ExpandAll();
        }
		/// <summary>
		/// Retrieves the form that the control is on.
		/// </summary>
		/// <param name="e">Not used</param>
		/// <returns>The form that the control is on.</returns>
        [UIPermission(SecurityAction.Demand, Window = UIPermissionWindow.AllWindows)]
        public Form FindForm(EventArgs e)
        {
            // The argument is ignored. The result is null when the tree view is not placed on a
            // form.
            return _TreeView.FindForm();
        }
		/// <summary>
		/// Sets input focus to the tree view.
		/// </summary>
		/// <param name="e">Not used</param>
		/// <returns>True if the input focus request was successful; otherwise, false.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool Focus(EventArgs e)
        {
            // The argument is ignored. Returns false when the control cannot take focus, for
            // example while it is hidden or disabled.
            return _TreeView.Focus();
        }
        /// <summary>
        /// Returns the child control that has the specified DataPoint.
        /// DataPoint: A System.Drawing.Point specifying where to look for the child control.
        /// SkipValue: A System.Windows.Forms.GetChildAtPointSkip value that indicates which types of child controls to ignore
        /// </summary>
        /// <param name="pt">A System.Drawing.Point specifying where to look for the child control.</param>
        /// <param name="skipValue">A System.Windows.Forms.GetChildAtPointSkip value that indicates which types of child controls to ignore</param>
        /// <returns>A System.Windows.Forms.Control that represents the child control, if one exists at the specified location.If there is no matching child control, null is returned.</returns>
        public Control GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            // The point is in the tree view's client coordinates. skipValue filters out child
            // controls, for example invisible or disabled ones.
            return _TreeView.GetChildAtPoint(pt, skipValue);
        }
        /// <summary>
        /// Returns the child control that has the specified DataPoint.
        /// DataPoint: A System.Drawing.Point specifying where to look for the child control.
        /// </summary>
        /// <param name="pt">A System.Drawing.Point specifying where to look for the child control</param>
        /// <returns>A System.Windows.Forms.Control that represents the child control, if one exists at the specified location.If there is no matching child control, null is returned.</returns>
        public Control GetChildAtPoint(Point pt)
        {
            // The point is in the tree view's client coordinates. The result is null when no child
            // control lies there.
            return _TreeView.GetChildAtPoint(pt);
        }
        /// <summary>
        /// Returns the next System.Windows.Forms.ContainerControl up the chain of parent controls
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <returns>Return the next System.Windows.Forms.ContainerControl up the chain of parent controls</returns>
        public IContainerControl GetContainerControl(EventArgs e)
        {
            // The argument is ignored. The result is null when no container control lies above the
            // tree view.
            return _TreeView.GetContainerControl();
        }
        /// <summary>
        /// Retrieves the next control forward or backward in the tab order of child controls.
        /// CurrentControl: The System.Windows.Forms.Control referenced in the search
        /// Forward: If true, the next System.Windows.Forms.Control forward in the tab order is returned; otherwise, the next System.Windows.Forms.Control backward is returned
        /// </summary>
        /// <param name="ctl">The System.Windows.Forms.Control referenced in the search</param>
        /// <param name="forward">If true, the next System.Windows.Forms.Control forward in the tab order is returned; otherwise, the next System.Windows.Forms.Control backward is returned</param>
        /// <returns>The next Control in the tab order of the sibling controls.</returns>
        public Control GetNextControl(Control ctl, bool forward)
        {
            // Searches the tab order relative to ctl. The result can be null when no further
            // control exists in that direction.
            return _TreeView.GetNextControl(ctl, forward);
        }
        /// <summary>
        /// Retrieves the node at the specified location
        /// DataPoiont: The location to check for a tree node
        /// </summary>
        /// <param name="pt">The location to check for a tree node</param>
        /// <returns>A System.Windows.Forms.TreeNode that represents the tree node at the specified location, or null if there is no tree node at that location.</returns>
        public TreeNode GetNodeAt(Point pt)
        {
            // The point is in client coordinates of the tree view. The result is null where no
            // node lies.
            return _TreeView.GetNodeAt(pt);
        }
        /// <summary>
        /// Retrieves the node at the specified (x,y) location.
        /// X: Horizontal position within the client area of the tree view control, in pixels.
        /// Y: Vertical position within the client area of the tree view control, in pixels.
        /// </summary>
        /// <param name="x">X: Horizontal position within the client area of the tree view control, in pixels</param>
        /// <param name="y">Vertical position within the client area of the tree view control, in pixels</param>
        /// <returns>A System.Windows.Forms.TreeNode that represents the tree node at the specified location, or null if there is no tree node at that location.</returns>
        public TreeNode GetNodeAt(int x, int y)
        {
            // x and y are client coordinates in pixels. The result is null where no node lies.
            return _TreeView.GetNodeAt(x, y);
        }
        /// <summary>
        /// Retrieves a count of the tree nodes assigned to the tree view control as a whole, or to an individual tree node.
        /// IncludeSubTrees: true to count nodes beneath the current level; false to count only the root-level nodes.
        /// </summary>
        /// <param name="includeSubTrees">true to count nodes beneath the current level; false to count only the root-level nodes</param>
        /// <returns>If the IncludeSubTrees is  true, the number of all nodes in a tree view control; otherwise, the number of top-level tree nodes in a tree view control.</returns>
        public int GetNodeCount(bool includeSubTrees)
        {
            // Passing true walks every node in the tree, so the cost grows with tree size. Passing
            // false counts only the root-level nodes.
            return _TreeView.GetNodeCount(includeSubTrees);
        }
        /// <summary>
        /// Retrieves the size of a rectangular area into which a control can be fit
        /// proposedSize: The custom-sized area for a control.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for a control.</param>
        /// <returns>An ordered pair of type System.Drawing.Size representing the width and height of a rectangle.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual Size GetPreferredSize(Size proposedSize)
        {
            // This is virtual, so a derived controller can change the size it reports without
            // touching the control.
            return _TreeView.GetPreferredSize(proposedSize);
        }
        /// <summary>
        /// The argument is ignored. Hides the tree view by setting Visible to false.
        /// </summary>
        public void Hide(EventArgs e)
        {
            _TreeView.Hide();
        }
        /// <summary>
        /// Retrieves information about the tree node at the specified point.
        /// </summary>
        /// <param name="pt">Retrieves information about the tree node at the specified point.</param>
        /// <returns>A TreeViewHitTestInfo containing information about the tree node at the specified (x,y) position.</returns>
        public TreeViewHitTestInfo HitTest(Point pt)
        {
            // Returns hit-test information for a point in client coordinates.
            return _TreeView.HitTest(pt);
        }
        /// <summary>
        /// Retrieves information about the tree node at the specified (x,y) location.
        /// X: The horizontal position, in pixels, of the point to check. 0 is the left edge of the client area of the tree view control.
        /// Y: The vertical position, in pixels, of the point to check. 0 is the top edge of the client area of the tree view control.
        /// </summary>
        /// <param name="x">The horizontal position, in pixels, of the point to check. 0 is the left edge of the client area of the tree view control.</param>
        /// <param name="y">The vertical position, in pixels, of the point to check. 0 is the top edge of the client area of the tree view control.</param>
        /// <returns></returns>
        public TreeViewHitTestInfo HitTest(int x, int y)
        {
            // Coordinates are relative to the top-left corner of the client area, which is (0, 0).
            return _TreeView.HitTest(x, y);
        }
        /// <summary>
        /// Creates a digiTICKET variation of a TreeView object using the CreateComponent in ComponentProvider.
        /// 
		/// This treeview will not accept checkbox display for individual treenodes. 
		/// This is toggled off by default
        /// 
        /// Static Image lists are not used because if the TreeView is disposed of with a running process the data is lost.
        /// Shared image lists are defined in the SharedImageLists class
		/// Gives the treeview the list SharedImageLists.
		/// 
		/// AddRelayTreeNodeEventsListeners - Adds the events used in the TreeView control's functions. 
		/// AddAutomaticEmulatedEvents - Adds even hooks for each event added through the digiTICKET interfaces. 
        /// </summary>
		/// <see cref="SharedImageList.GetImageList(Control)"/> 
		/// <see cref="AddRelayTreeNodeEventsListeners(TreeView)"/>
        /// <see cref="AddAutomaticEmulatedEvents(object)"/>
        private void InitializeTreeView()
        {
            //Create a TreeView class using the CreateComponent method of the default ComponentProvider
            _TreeView = ComponentProvider.Default.CreateComponent<TreeView>();
            // The tree view keeps a back-reference to this wrapper. Code that only has the control
            // can reach the wrapper through Tag. Because Tag is set before any event is hooked, a
            // handler that reads it always finds the wrapper.
            _TreeView.Tag = this;
            /*Disable CheckBoxes and use Image Lists instead. 
             Static image lists are not used because if the tree view is disposed of when a process is still running the data is lost*/
            _TreeView.CheckBoxes = false;//Disable checkboxes
            // The image list comes from the shared provider and not from a per-control static
            // list. Node image indexes refer to this list.
            _TreeView.ImageList = SharedImageList.GetImageList(_TreeView);//Use shared image lists
            // Automatic emulated events are hooked before the node relay listeners. Any listener
            // hookup that throws therefore happens after Tag and ImageList are already set.
            AddAutomaticEmulatedEvents(_TreeView);
            AddRelayTreeNodeEventsListeners(_TreeView);//Adds standard events 
        }
        /// <summary>
        /// Marks only the given region for repaint. Child controls are not included.
        /// </summary>
        public void Invalidate(Region region)
        {
            _TreeView.Invalidate(region);
        }
        public void Invalidate(Region region, bool invalidateChildren)
        {
            _TreeView.Invalidate(region, invalidateChildren);
        }
        /// <summary>
        /// The argument is ignored. The whole client area is marked for repaint.
        /// </summary>
        public void Invalidate(EventArgs e)
        {
            _TreeView.Invalidate();
        }
        /// <summary>
        /// When invalidateChildren is true, child controls are repainted too.
        /// </summary>
        public void Invalidate(bool invalidateChildren)
        {
            _TreeView.Invalidate(invalidateChildren);
        }
        /// <summary>
        /// Marks only the given rectangle, in client coordinates, for repaint.
        /// </summary>
        public void Invalidate(Rectangle rc)
        {
            _TreeView.Invalidate(rc);
        }
        public void Invalidate(Rectangle rc, bool invalidateChildren)
        {
            _TreeView.Invalidate(rc, invalidateChildren);
        }
        /// <summary>
        /// Executes the specified delegate with the specified arguments synchronously on the thread that the control's underlying handle was created on.
        /// Method: A delegate to a method that takes no arguments.
        /// </summary>
        /// <param name="method">A delegate to a method that takes no arguments</param>
        /// <returns>An System.Object that contains the return value from the delegate being invoked, or null if the delegate has no return value.</returns>
        public object Invoke(Delegate method)
        {
            // Runs the delegate synchronously on the handle's owning thread and blocks the caller
            // until it returns. Calling this from a thread the UI thread is itself waiting on
            // would deadlock.
            return _TreeView.Invoke(method);
        }
        /// <summary>
        /// Executes the specified delegate with the specified arguments synchronously on the thread that the control's underlying handle was created on.
        /// Method: A delegate to a method that takes no arguments.
        /// Args: An array of objects to pass as arguments to the specified method.
        /// </summary>
        /// <param name="method">A delegate to a method that takes parameters of the same number and type that are contained in the arg parameter.</param>
        /// <param name="args">An array of objects to pass as arguments to the specified method. This value can be null if the method takes no arguments</param>
        /// <returns>An System.Object that contains the return value from the delegate being invoked, or null if the delegate has no return value.</returns>
        public object Invoke(Delegate method, params object[] args)
        {
            // Same as the overload above, with arguments. Null args is accepted when the delegate
            // takes no parameters.
            return _TreeView.Invoke(method, args);
        }


        protected virtual void OnBackColorChanged(EventArgs e)
        {
            // The handler is read from the event store by its EmulatedEvents key. It is cast with
            // as, so a missing entry or a delegate of another type yields null and nothing is
            // raised. It is held in a local so the null check and the call use the same delegate.
            // Handlers receive the wrapper as sender, not the TreeView. The On methods below all
            // follow this pattern.
            EventHandler eh = _Events[EmulatedEvents.BackColorChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnBindingContextChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.BindingContextChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnCausesValidationChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.CausesValidationChanged] as
                EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnChangeUICues(UICuesEventArgs e)
        {
            // The cast uses UICuesEventHandler. An entry stored under this key as a plain
            // EventHandler is silently not raised.
            UICuesEventHandler eh =
                _Events[EmulatedEvents.ChangeUICues] as UICuesEventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnClick(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.Click] as EventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnClientSizeChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.ClientSizeChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }


        protected virtual void OnContextMenuChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.ContextMenuChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnContextMenuStripChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.ContextMenuStripChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnControlAdded(ControlEventArgs e)
        {
            // ControlAdded and ControlRemoved are raised with ControlEventHandler. Subscribers
            // must register with that delegate type, or the cast yields null.
            ControlEventHandler eh = _Events[EmulatedEvents.ControlAdded] as
                ControlEventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnControlRemoved(ControlEventArgs e)
        {
            ControlEventHandler eh = _Events[EmulatedEvents.ControlRemoved] as
                ControlEventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnCursorChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.CursorChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnDockChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.DockChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnDoubleClick(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.DoubleClick] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnEnabledChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.EnabledChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnEnter(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.Enter] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnFontChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.FontChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnForeColorChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.ForeColorChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            // GiveFeedback handlers get the control's own event args object, so changes they make
            // to it, such as cursor settings, apply to the drag in progress.
            GiveFeedbackEventHandler eh = _Events[EmulatedEvents.GiveFeedback] as
                GiveFeedbackEventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnGotFocus(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.GotFocus] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnHandleCreated(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.HandleCreated] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnHandleDestroyed(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.HandleDestroyed] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected virtual void OnHelpRequested(HelpEventArgs hlpevent)
        {
            // The parameter is named hlpevent, but it is passed through exactly as the other On
            // methods pass e.
            HelpEventHandler eh =
                _Events[EmulatedEvents.HelpRequested] as HelpEventHandler;

            if (eh != null)
            {
                eh(this, hlpevent);
            }
        }

        protected virtual void OnImeModeChanged(EventArgs e)
        {
            EventHandler eh = _Events[EmulatedEvents.ImeModeChanged] as EventHandler;

            if (eh != null)
            {
                eh(this, e);
            }
        }
        #endregion Methods
    }
}
