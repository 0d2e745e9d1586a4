/*
 * Wraps a Windows Forms TreeView held in _TreeView and exposes it through the controller. Most
 * public members forward a control operation (reset, layout, scale, select, bounds, show, sort,
 * update) straight to the wrapped control, so they act on whatever tree view is currently
 * attached. Per-event subscriptions are tracked as flags in _CurrentEvents, and reflection finds
 * which protected On* virtuals a Control-derived type redeclares. Tree events such as before/after
 * check, expand, collapse, select and label edit are passed to the relay that GetRelay returns for
 * the affected node, with cancel flags copied back. DisposeTreeView atomically takes _TreeView and
 * _Events, detaches handlers from the taken tree view and then disposes both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController
{
    public partial class TreeViewController:IDisposable
    {
        #region Methods - Methods

        /// <summary>
        /// Unsubscribes the one handler matching the flag in value and clears that flag from
        /// _CurrentEvents. Example: with _CurrentEvents = Click | KeyDown and value = Click, the
        /// new set is KeyDown, so the Click handler is removed and the state becomes KeyDown. A
        /// second call with Click computes KeyDown &amp; ~Click = KeyDown, finds no change and does
        /// nothing, so repeated calls never unsubscribe twice.
        /// </summary>
        private void RemoveTreeViewListener(TreeView treeView, EmulatedEvents value)
        {
            // Bitwise removal of the requested flag, computed up front so the guard below can tell
            // whether the flag is currently set at all.
            var newCurrentEvents = _CurrentEvents & ~value;

            // Only when the flag was actually present is a handler detached; otherwise the method
            // returns without touching the tree view or the state.
            if(_CurrentEvents!=newCurrentEvents)
            {
                // Each case names one flag and detaches exactly the handler for that event, so
                // value is expected to hold a single flag.
                switch (value)
                {                    
                    // None is rejected explicitly with an InvalidOperationException instead of
                    // being treated as a no-op.
                    case EmulatedEvents.None:
                        throw new InvalidOperationException();
                    case EmulatedEvents.BackColorChanged:
                        // The -= must name the same instance method that was attached earlier,
                        // because delegate removal matches on both target and method.
                        treeView.BackColorChanged -= OnTreeViewBackColorChanged;
                        break;
                    case EmulatedEvents.BindingContextChanged:
                        treeView.BindingContextChanged -= OnTreeViewBindingContextChanged;
                        break;
                    case EmulatedEvents.CausesValidationChanged:
                        treeView.CausesValidationChanged -= OnTreeViewCausesValidationChanged;
                        break;
                    case EmulatedEvents.ChangeUICues:
                        treeView.ChangeUICues -= OnTreeViewChangeUICues;
                        break;
                    case EmulatedEvents.Click:
                        treeView.Click -= OnTreeViewClick;
                        break;                    
                    case EmulatedEvents.ClientSizeChanged:
                        treeView.ClientSizeChanged -= OnTreeViewClientSizeChanged;
                        break;
                    case EmulatedEvents.ContextMenuChanged:
                        treeView.ContextMenuChanged -= OnTreeViewContextMenuChanged;
                        break;
                    case EmulatedEvents.ContextMenuStripChanged:
                        treeView.ContextMenuStripChanged -= OnTreeViewContextMenuStripChanged;
                        break;                    
                    case EmulatedEvents.ControlAdded:
                        treeView.ControlAdded -= OnTreeViewControlAdded;
                        break;
                    case EmulatedEvents.ControlRemoved:
                        treeView.ControlRemoved -= OnTreeViewControlRemoved;
                        break;
                    case EmulatedEvents.CursorChanged:
                        treeView.CursorChanged -= OnTreeViewCursorChanged;
                        break;
                    case EmulatedEvents.Disposed:
                        treeView.Disposed -= OnTreeViewDisposed;
                        break;                    
                    case EmulatedEvents.DockChanged:
                        treeView.DockChanged -= OnTreeViewDockChanged;
                        break;
                    case EmulatedEvents.DoubleClick:
                        treeView.DoubleClick -= OnTreeViewDoubleClick;
                        break;
                    case EmulatedEvents.EnabledChanged:
                        treeView.EnabledChanged -= OnTreeViewEnabledChanged;
                        break;
                    case EmulatedEvents.Enter:
                        treeView.Enter -= OnTreeViewEnter;
                        break;                    
                    case EmulatedEvents.FontChanged:
                        treeView.FontChanged -= OnTreeViewFontChanged;
                        break;
                    case EmulatedEvents.ForeColorChanged:
                        treeView.ForeColorChanged -= OnTreeViewForeColorChanged;
                        break;
                    case EmulatedEvents.GiveFeedback:
                        treeView.GiveFeedback -= OnTreeViewGiveFeedback;
                        break;
                    case EmulatedEvents.GotFocus:
                        treeView.GotFocus -= OnTreeViewGotFocus;
                        break;
                    case EmulatedEvents.HandleCreated:
                        treeView.HandleCreated -= OnTreeViewHandleCreated;
                        break;
                    case EmulatedEvents.HandleDestroyed:
                        treeView.HandleDestroyed -= OnTreeViewHandleDestroyed;
                        break;
                    case EmulatedEvents.HelpRequested:
                        treeView.HelpRequested -= OnTreeViewHelpRequested;
                        break;
                    case EmulatedEvents.ImeModeChanged:
                        treeView.ImeModeChanged -= OnTreeViewImeModeChanged;
                        break;
                    case EmulatedEvents.Invalidated:
                        // Invalidated, like the other events here, has its handler detached
                        // individually; every case follows the same unsubscribe-then-break
                        // pattern.
                        treeView.Invalidated -= OnTreeViewInvalidated;
                        break;
                    case EmulatedEvents.KeyDown:
                        // KeyDown, KeyPress and KeyUp each have their own flag, so any one can be
                        // dropped while the others stay subscribed.
                        treeView.KeyDown -= OnTreeViewKeyDown;
                        break;
                    case EmulatedEvents.KeyPress:
                        treeView.KeyPress -= OnTreeViewKeyPress;
                        break;
                    case EmulatedEvents.KeyUp:
                        treeView.KeyUp -= OnTreeViewKeyUp;
                        break;
                    case EmulatedEvents.Layout:
                        treeView.Layout -= OnTreeViewLayout;
                        break;
                    case EmulatedEvents.Leave:
                        treeView.Leave -= OnTreeViewLeave;
                        break;
                    case EmulatedEvents.LocationChanged:
                        treeView.LocationChanged -= OnTreeViewLocationChanged;
                        break;
                    case EmulatedEvents.LostFocus:
                        treeView.LostFocus -= OnTreeViewLostFocus;
                        break;
                    case EmulatedEvents.MarginChanged:
                        treeView.MarginChanged -= OnTreeViewMarginChanged;
                        break;
                    case EmulatedEvents.MouseCaptureChanged:
                        treeView.MouseCaptureChanged -= OnTreeViewMouseCaptureChanged;
                        break;
                    case EmulatedEvents.MouseClick:
                        treeView.MouseClick -= OnTreeViewMouseClick;
                        break;
                    case EmulatedEvents.MouseDoubleClick:
                        treeView.MouseDoubleClick -= OnTreeViewMouseDoubleClick;
                        break;
                    case EmulatedEvents.MouseDown:
                        // Every mouse event in this block is tracked under its own flag and
                        // removed independently of the others.
                        treeView.MouseDown -= OnTreeViewMouseDown;
                        break;
                    case EmulatedEvents.MouseEnter:
                        treeView.MouseEnter -= OnTreeViewMouseEnter;
                        break;
                    case EmulatedEvents.MouseHover:
                        treeView.MouseHover -= OnTreeViewMouseHover;
                        break;
                    case EmulatedEvents.MouseLeave:
                        treeView.MouseLeave -= OnTreeViewMouseLeave;
                        break;
                    case EmulatedEvents.MouseMove:
                        treeView.MouseMove -= OnTreeViewMouseMove;
                        break;
                    case EmulatedEvents.MouseUp:
                        treeView.MouseUp -= OnTreeViewMouseUp;
                        break;
                    case EmulatedEvents.MouseWheel:
                        treeView.MouseWheel -= OnTreeViewMouseWheel;
                        break;
                    case EmulatedEvents.Move:
                        treeView.Move -= OnTreeViewMove;
                        break;
                    case EmulatedEvents.ParentChanged:
                        treeView.ParentChanged -= OnTreeViewParentChanged;
                        break;
                    case EmulatedEvents.PreviewKeyDown:
                        treeView.PreviewKeyDown -= OnTreeViewPreviewKeyDown;
                        break;
                    case EmulatedEvents.RegionChanged:
                        treeView.RegionChanged -= OnTreeViewRegionChanged;
                        break;
                    case EmulatedEvents.Resize:
                        treeView.Resize -= OnTreeViewResize;
                        break;
                    case EmulatedEvents.RightToLeftChanged:
                        treeView.RightToLeftChanged -= OnTreeViewRightToLeftChanged;
                        break;
                    case EmulatedEvents.RightToLeftLayoutChanged:
                        treeView.RightToLeftLayoutChanged -= OnTreeViewRightToLeftLayoutChanged;
                        break;
                    case EmulatedEvents.SizeChanged:
                        treeView.SizeChanged -= OnTreeViewSizeChanged;
                        break;
                    case EmulatedEvents.StyleChanged:
                        treeView.StyleChanged -= OnTreeViewStyleChanged;
                        break;
                    case EmulatedEvents.SystemColorsChanged:
                        treeView.SystemColorsChanged -= OnTreeViewSystemColorsChanged;
                        break;
                    case EmulatedEvents.TabIndexChanged:
                        treeView.TabIndexChanged -= OnTreeViewTabIndexChanged;
                        break;
                    case EmulatedEvents.TabStopChanged:
                        treeView.TabStopChanged -= OnTreeViewTabStopChanged;
                        break;
                    case EmulatedEvents.Validated:
                        treeView.Validated -= OnTreeViewValidated;
                        break;
                    case EmulatedEvents.Validating:
                        treeView.Validating -= OnTreeViewValidating;
                        break;
                    case EmulatedEvents.VisibleChanged:
                        treeView.VisibleChanged -= OnTreeViewVisibleChanged;
                        break;
                    // An unrecognised value throws before _CurrentEvents is written, so the
                    // tracked flags keep describing the subscriptions actually present.
                    default:
                        throw new ArgumentOutOfRangeException("value", value, null);
                }

                // Written only after the matching handler was removed, so a flag is cleared only
                // once its handler is gone.
                _CurrentEvents = newCurrentEvents;
            }
        }

        /// <summary>
        ///     <para>Resets the <see cref="P:System.Windows.Forms.TreeView.BackColor" /> property to its default value.</para>
        ///     <para>[This is the method that is bound to the DefaultValueAttribute of the BackColor property.]</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetBackColor(EventArgs e)
        {
            // The EventArgs argument is ignored. The call goes directly to the wrapped tree view,
            // so it acts on the control currently in _TreeView and fails with a
            // NullReferenceException once DisposeTreeView has set that field to null.
            _TreeView.ResetBackColor();
        }

        /// <summary>
        ///     <para>Refreshes the data bindings for this control.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBindings(EventArgs e)
        {
            // Forwarded unchanged; the EventArgs argument plays no part in the result.
            _TreeView.ResetBindings();
        }

        /// <summary>
        ///     <para>Resets the cursor to the default for the control.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetCursor(EventArgs e)
        {
            // Same pattern as the other Reset methods: the wrapped control restores its own
            // default cursor.
            _TreeView.ResetCursor();
        }

        /// <summary>
        ///     <para>Resets the <see cref="P:System.Windows.Forms.TreeView.Font" /> property to its default value.</para>
        ///     <para>[This is the method that is bound to the DefaultValueAttribute of the Font property.]</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetFont(EventArgs e)
        {
            // Forwards to the wrapped control; e is not read.
            _TreeView.ResetFont();
        }

        /// <summary>
        ///     <para>Resets the <see cref="P:System.Windows.Forms.TreeView.ForeColor" /> property to its default value.</para>
        ///     <para>[This is the method that is bound to the DefaultValueAttribute of the ForeColor property.]</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetForeColor(EventArgs e)
        {
            // Forwards to the wrapped control; e is not read.
            _TreeView.ResetForeColor();
        }

        /// <summary>
        ///     <para>Resets the <see cref="P:System.Windows.Forms.TreeView.ImeMode" /> property to its default value.</para>
        ///     <para>[This is the method that is bound to the DefaultValueAttribute of the ImeMode property.]</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetImeMode(EventArgs e)
        {
            // Forwards to the wrapped control; e is not read.
            _TreeView.ResetImeMode();
        }

        /// <summary>
        ///     <para>Resets the <see cref="P:System.Windows.Forms.TreeView.RightToLeft" /> property to its default value.</para>
        ///     <para>[This is the method that is bound to the DefaultValueAttribute of the RightToLeft property.]</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetRightToLeft(EventArgs e)
        {
            // Forwards to the wrapped control; e is not read.
            _TreeView.ResetRightToLeft();
        }

        /// <summary>
        ///     <para>Resets the <see cref="P:System.Windows.Forms.TreeView.Text" /> property to its default value.</para>
        ///     <para>[This is the method that is bound to the DefaultValueAttribute of the Text property.]</para>
        /// </summary>
        public virtual void ResetText(EventArgs e)
        {
            // Forwards to the wrapped control; e is not read.
            _TreeView.ResetText();
        }

        /// <summary>
        ///     <para>Resumes usual layout logic.</para>
        /// </summary>
        public void ResumeLayout(EventArgs e)
        {
            // Uses the parameterless overload of the wrapped control; e is not read.
            _TreeView.ResumeLayout();
        }

        /// <summary>
        ///     <para>Resumes usual layout logic, optionally forcing an immediate layout of pending layout requests.</para>
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            // Named arguments keep the mapping to the control's overload explicit; the flag
            // decides whether pending layout runs now.
            _TreeView.ResumeLayout(performLayout: performLayout);
        }

        /// <summary>
        ///     <para>Performs the work of scaling this control and any child controls.</para>
        /// </summary>
        [Obsolete("This method has been deprecated. Use the Scale(SizeF ratio) method instead. http://go.microsoft.com/fwlink/?linkid=14202")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Scale(float ratio)
        {
            // Forwards to the control's own obsolete single-ratio overload.
            _TreeView.Scale(ratio: ratio);
        }

        /// <summary>
        ///     <para>Performs the work of scaling this control and any child controls.</para>
        /// </summary>
        [Obsolete("This method has been deprecated. Use the Scale(SizeF ratio) method instead. http://go.microsoft.com/fwlink/?linkid=14202")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Scale(float dx, float dy)
        {
            // Separate horizontal and vertical factors are passed through unchanged.
            _TreeView.Scale(dx: dx, dy: dy);
        }

        /// <summary>
        ///     <para>Scales the location, size, padding and margin of a control.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void Scale(SizeF factor)
        {
            // The SizeF overload is the one the attribute text on the other Scale methods points
            // to.
            _TreeView.Scale(factor: factor);
        }

        /// <summary>
        ///     <para>Activates this control.</para>
        /// </summary>
        public void Select(EventArgs e)
        {
            // Forwards to the parameterless Select of the wrapped control; e is not read.
            _TreeView.Select();
        }

        /// <summary>
        ///     <para>Activates the next control.</para>
        /// </summary>
        public bool SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            // The result is the wrapped control's own answer, telling the caller whether another
            // control was activated.
            return _TreeView.SelectNextControl(ctl: ctl, forward: forward, tabStopOnly: tabStopOnly, nested: nested, wrap: wrap);
        }

        /// <summary>
        ///     <para>Sends the control to the back of the z-order.</para>
        /// </summary>
        public void SendToBack(EventArgs e)
        {
            // Changes only the wrapped control's z-order among its siblings; e is not read.
            _TreeView.SendToBack();
        }

        /// <summary>
        ///     <para>Sets the bounds of the control to the specified location and size.</para>
        /// </summary>
        public void SetBounds(int x, int y, int width, int height)
        {
            // All four values are applied as given by the wrapped control.
            _TreeView.SetBounds(x: x, y: y, width: width, height: height);
        }

        /// <summary>
        ///     <para>Sets the specified bounds of the control to the specified location and size.</para>
        /// </summary>
        public void SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // specified limits which of the four values the wrapped control actually applies.
            _TreeView.SetBounds(x: x, y: y, width: width, height: height, specified: specified);
        }

        /// <summary>
        ///     <para>Displays the control to the user.</para>
        /// </summary>
        public void Show(EventArgs e)
        {
            // Forwards to the wrapped control; e is not read.
            _TreeView.Show();
        }

        /// <summary>
        /// The attributes describe the property to the designer; the actual value lives on the
        /// wrapped tree view, not in a field of the controller.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Sets tree view to display checkboxes or not.")]
        public bool CheckBoxes
        {
            // Reads straight from the control, so the getter always reflects its current state.
            get { return _TreeView.CheckBoxes; }
            set
            {
                // The comparison makes a repeated assignment silent: setting true twice writes the
                // control once and raises OnCheckBoxesChanged once.
                if (_TreeView.CheckBoxes != value)
                {
                    _TreeView.CheckBoxes = value;
                    // Raised after the control was updated, so anything reacting to the change
                    // sees the new CheckBoxes value when it reads the property.
                    OnCheckBoxesChanged(value);
                }
            }
        }

        /// <summary>
        ///     Sorts the tree view.
        /// </summary>

        public void Sort(EventArgs e)
        {
            // Sorting is carried out entirely by the wrapped control; e is not read.
            _TreeView.Sort();
        }

        /// <summary>
        ///     <para>Temporarily suspends the layout logic for the control.</para>
        /// </summary>
        public void SuspendLayout(EventArgs e)
        {
            // Should be paired with a later ResumeLayout call on this controller, since both
            // forward to the same control.
            _TreeView.SuspendLayout();
        }

        /// <summary>
        ///     <para>Causes the control to redraw the invalidated regions within its client area.</para>
        /// </summary>
        public void Update(EventArgs e)
        {
            // Forwards to the wrapped control; e is not read.
            _TreeView.Update();
        }

        /// <summary>
        ///     <para>Releases all resources used by the tree view.</para>
        /// </summary>
        private void DisposeTreeView()
        {
            // Interlocked.Exchange reads the current tree view and nulls the field in one atomic
            // step, so only one caller gets the control to tear down. Handler removal runs inside
            // the using body, before the tree view's Dispose runs at the end of the block.
            using(var treeView = Interlocked.Exchange(ref _TreeView,null))            
            {
                // Tree event relays are detached first, using the same handler set that
                // AddRelayTreeNodeEventsListeners attaches.
                RemoveRelayTreeNodeEventsListeners(treeView);
                RemoveAutomaticEmulatedEvents(treeView);
            }

            // _Events is taken and cleared only after the tree view has been disposed, so any
            // handler still running during that disposal reads a live event store. A using over a
            // null result simply skips disposal.
            using (Interlocked.Exchange(ref _Events, null))
            {
                //No code being necessary.            
            }
        }

        /// <summary>
        ///     <para>Raises the Disposed event.</para>
        /// </summary>
        protected virtual void OnDisposed(EventArgs e)
        {
            // The handler stored under the Disposed key is read; the as cast yields null when the
            // entry is not an EventHandler, and then nothing is raised.
            var eventHandler = _Events[EmulatedEvents.Disposed] as EventHandler;
            if (eventHandler != null)
            {
                // The controller, not the tree view, is passed as sender, so subscribers see the
                // object they subscribed to.
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// Passes the tree view's Disposed notification on through OnDisposed, where an override of
        /// that virtual can hook in.
        /// </summary>
        private void OnTreeViewDisposed(object sender, EventArgs e)
        {
            OnDisposed(e);
        }

        /// <summary>
        /// Yields, for a Control-derived type, the flag of each protected On* method that is
        /// declared below Control. GetMethod with NonPublic | Instance returns the most-derived
        /// declaration, so an override reports the overriding class as DeclaringType. Example: for
        /// a class that overrides OnClick, the lookup returns that override, its DeclaringType is
        /// the subclass and Click is yielded; for plain Control every lookup returns Control's own
        /// method and nothing is yielded. The iterator is lazy, so reflection runs only as the
        /// caller enumerates, and flags come out in the order of these checks.
        /// </summary>
        private static IEnumerable<EmulatedEvents> GetOverridenEmulatedEvents(Type type)
        {
            // The comparison is against Control exactly, so an override declared in any
            // intermediate class, not only the final type, still counts.
            if (type.GetMethod("OnBackColorChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.BackColorChanged;

            if (type.GetMethod("OnBindingContextChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.BindingContextChanged;

            if (type.GetMethod("OnCausesValidationChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.CausesValidationChanged;

            if (type.GetMethod("OnChangeUICues", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ChangeUICues;

            if (type.GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Click;            

            if (type.GetMethod("OnClientSizeChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ClientSizeChanged;

            if (type.GetMethod("OnContextMenuChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ContextMenuChanged;

            if (type.GetMethod("OnContextMenuStripChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ContextMenuStripChanged;            

            if (type.GetMethod("OnControlAdded", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ControlAdded;

            if (type.GetMethod("OnControlRemoved", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ControlRemoved;

            if (type.GetMethod("OnCursorChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.CursorChanged;

            // Same test for the Disposed flag; each pair of lines maps one method name to one
            // flag.
            if (type.GetMethod("OnDisposed", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Disposed;            

            if (type.GetMethod("OnDockChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.DockChanged;

            if (type.GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.DoubleClick;

            if (type.GetMethod("OnEnabledChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.EnabledChanged;

            if (type.GetMethod("OnEnter", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Enter;            

            if (type.GetMethod("OnFontChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.FontChanged;

            if (type.GetMethod("OnForeColorChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ForeColorChanged;

            if (type.GetMethod("OnGiveFeedback", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.GiveFeedback;

            if (type.GetMethod("OnGotFocus", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.GotFocus;

            if (type.GetMethod("OnHandleCreated", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.HandleCreated;

            if (type.GetMethod("OnHandleDestroyed", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.HandleDestroyed;

            if (type.GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.HelpRequested;            

            if (type.GetMethod("OnImeModeChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ImeModeChanged;

            // Method names are plain strings here, so each must keep matching the On* method that
            // Control declares for the flag it yields.
            if (type.GetMethod("OnInvalidated", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Invalidated;

            if (type.GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.KeyDown;            

            if (type.GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.KeyPress;            

            if (type.GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.KeyUp;            

            if (type.GetMethod("OnLayout", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Layout;

            if (type.GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Leave;

            if (type.GetMethod("OnLocationChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.LocationChanged;            

            if (type.GetMethod("OnLostFocus", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.LostFocus;

            if (type.GetMethod("OnMarginChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MarginChanged;            

            if (type.GetMethod("OnMouseCaptureChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseCaptureChanged;

            if (type.GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseClick;            

            if (type.GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseDoubleClick;            

            if (type.GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseDown;

            if (type.GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseEnter;

            if (type.GetMethod("OnMouseHover", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseHover;

            if (type.GetMethod("OnMouseLeave", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseLeave;            

            if (type.GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseMove;            

            if (type.GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseUp;

            // Every check repeats the same lookup, so adding a flag means adding a check here and
            // a case in RemoveTreeViewListener.
            if (type.GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.MouseWheel;

            if (type.GetMethod("OnMove", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Move;

            if (type.GetMethod("OnParentChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.ParentChanged;

            if (type.GetMethod("OnPreviewKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.PreviewKeyDown;            

            if (type.GetMethod("OnRegionChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.RegionChanged;            

            if (type.GetMethod("OnResize", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Resize;

            if (type.GetMethod("OnRightToLeftChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.RightToLeftChanged;

            if (type.GetMethod("OnRightToLeftLayoutChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.RightToLeftLayoutChanged;

            if (type.GetMethod("OnSizeChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.SizeChanged;

            if (type.GetMethod("OnStyleChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.StyleChanged;

            if (type.GetMethod("OnSystemColorsChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.SystemColorsChanged;

            if (type.GetMethod("OnTabIndexChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.TabIndexChanged;

            if (type.GetMethod("OnTabStopChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.TabStopChanged;

            if (type.GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Validated;

            if (type.GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.Validating;

            // Last check; once it runs the iteration ends, with no remaining flags yielded.
            if (type.GetMethod("OnVisibleChanged", BindingFlags.NonPublic | BindingFlags.Instance).DeclaringType != typeof(Control))
                yield return EmulatedEvents.VisibleChanged;
        }

        /// <summary>
        /// Attaches the tree-specific handlers that feed the node relays. KeyPress is subscribed
        /// here as well as in the emulated-event switch with the same handler; each += adds a
        /// separate subscription and each -= removes one.
        /// </summary>
        private void AddRelayTreeNodeEventsListeners(TreeView value)
        {
            // Attached in the same order RemoveRelayTreeNodeEventsListeners detaches them, which
            // keeps the two lists easy to compare.
            value.AfterCheck += OnTreeViewAfterCheck;
            value.AfterCollapse += OnTreeViewAfterCollapse;
            value.AfterExpand += OnTreeViewAfterExpand;
            value.AfterLabelEdit += OnTreeViewAfterLabelEdit;
            value.AfterSelect += OnTreeViewAfterSelect;
            value.BeforeCheck += OnTreeViewBeforeCheck;
            value.BeforeCollapse += OnTreeViewBeforeCollapse;
            value.BeforeExpand += OnTreeViewBeforeExpand;
            value.BeforeLabelEdit += OnTreeViewBeforeLabelEdit;
            value.BeforeSelect += OnTreeViewBeforeSelect;
            value.DrawNode += OnTreeViewDrawNode;
            value.KeyPress += OnTreeViewKeyPress;
            value.NodeMouseClick += OnTreeViewNodeMouseClick;
            value.NodeMouseDoubleClick += OnTreeViewNodeMouseDoubleClick;
            value.NodeMouseHover += OnTreeViewNodeMouseHover;
        }

        /// <summary>
        /// Mirror of AddRelayTreeNodeEventsListeners; every handler added there is removed here
        /// with the same method so the delegates match. Removing a handler that was never attached
        /// leaves the event unchanged.
        /// </summary>
        private void RemoveRelayTreeNodeEventsListeners(TreeView value)
        {
            value.AfterCheck -= OnTreeViewAfterCheck;
            value.AfterCollapse -= OnTreeViewAfterCollapse;
            value.AfterExpand -= OnTreeViewAfterExpand;
            value.AfterLabelEdit -= OnTreeViewAfterLabelEdit;
            value.AfterSelect -= OnTreeViewAfterSelect;
            value.BeforeCheck -= OnTreeViewBeforeCheck;
            value.BeforeCollapse -= OnTreeViewBeforeCollapse;
            value.BeforeExpand -= OnTreeViewBeforeExpand;
            value.BeforeLabelEdit -= OnTreeViewBeforeLabelEdit;
            value.BeforeSelect -= OnTreeViewBeforeSelect;
            value.DrawNode -= OnTreeViewDrawNode;
            // Removes the one KeyPress subscription that AddRelayTreeNodeEventsListeners made; a
            // subscription made through the emulated-event path stays until RemoveTreeViewListener
            // removes it.
            value.KeyPress -= OnTreeViewKeyPress;
            value.NodeMouseClick -= OnTreeViewNodeMouseClick;
            value.NodeMouseDoubleClick -= OnTreeViewNodeMouseDoubleClick;
            value.NodeMouseHover -= OnTreeViewNodeMouseHover;
        }

        /// <summary>
        /// The event args object itself is handed to the relay for the node's Node, so whatever the
        /// relay sets on it is seen by the caller afterwards.
        /// </summary>
        private void RelayOnAfterLabelEdit([NotNull] TreeNodeControllerEditEventArgs e)
        {
            // GetRelay is keyed by e.Node.Node, the tree node behind the controller node.
            GetRelay(e.Node.Node).OnAfterLabelEdit(e);
        }

        /// <summary>
        /// Asks the node's relay whether a check may proceed. An already cancelled event is left
        /// alone and the relay is not consulted.
        /// </summary>
        private void RelayOnBeforeCheck([NotNull] TreeViewControllerCancelEventArgs e)
        {
            if (!e.Cancel)
            {
                // A fresh CancelEventArgs starts with Cancel false, so the relay's decision is
                // isolated from e until it is copied back.
                var args = new CancelEventArgs();
                GetRelay(e.Node.Node).OnBeforeCheck(args);
                // Because args.Cancel started false and e.Cancel was false on entry, copying back
                // can only keep false or turn it to true; a relay can never un-cancel. Example:
                // the relay sets args.Cancel = true, so e.Cancel becomes true.
                e.Cancel = args.Cancel;
            }
        }

        /// <summary>
        /// Same cancel handoff as RelayOnBeforeCheck, applied to collapsing a node.
        /// </summary>
        private void RelayOnBeforeCollapse([NotNull] TreeViewControllerCancelEventArgs e)
        {
            if (!e.Cancel)
            {
                var args = new CancelEventArgs();
                GetRelay(e.Node.Node).OnBeforeCollapse(args);
                // Copied back so the caller sees the relay's veto; a cancelled e never reaches the
                // relay.
                e.Cancel = args.Cancel;
            }
        }

        /// <summary>
        /// Same cancel handoff as RelayOnBeforeCheck, applied to expanding a node.
        /// </summary>
        private void RelayOnBeforeExpand([NotNull] TreeViewControllerCancelEventArgs e)
        {
            if (!e.Cancel)
            {
                var args = new CancelEventArgs();
                GetRelay(e.Node.Node).OnBeforeExpand(args);
                // Copied back so the caller sees the relay's veto; a cancelled e never reaches the
                // relay.
                e.Cancel = args.Cancel;
            }
        }

        /// <summary>
        /// As in RelayOnAfterLabelEdit, e is passed on directly rather than through a copy.
        /// </summary>
        private void RelayOnBeforeLabelEdit([NotNull] TreeNodeControllerEditEventArgs e)
        {
            GetRelay(e.Node.Node).OnBeforeLabelEdit(e);
        }

        /// <summary>
        /// Same cancel handoff as RelayOnBeforeCheck, applied to selecting a node.
        /// </summary>
        private void RelayOnBeforeSelect([NotNull] TreeViewControllerCancelEventArgs e)
        {
            if (!e.Cancel)
            {
                var args=new CancelEventArgs();
                GetRelay(e.Node.Node).OnBeforeSelect(args);
                // Copied back so the caller sees the relay's veto; a cancelled e never reaches the
                // relay.
                e.Cancel = args.Cancel;
            }
        }

        /// <summary>
        /// Passes a node's check state to its relay while blocking re-entry through
        /// _InRelayOnCheckedChanged. Example: the flag is 0, CompareExchange sets it to 1 and the
        /// relay runs; if that relay changes a Checked value and this method is called again,
        /// CompareExchange returns 1, so the nested call does nothing. Calls arriving from other
        /// threads while the flag is 1 are dropped the same way, not queued.
        /// </summary>
        private void RelayOnCheckedChanged(TreeNodeController node)
        {
            if (Interlocked.CompareExchange(ref _InRelayOnCheckedChanged, 1, 0) == 0)
            {
                try
                {
                    // Reads node.Node.Checked at relay time, so the relay receives the state
                    // current when it is called.
                    GetRelay(node.Node).OnCheckedChanged(node.Node.Checked);
                }
                finally
                {
                    // Reset in finally so an exception from the relay does not leave the flag at 1
                    // and silence every later check change.
                    Interlocked.Exchange(ref _InRelayOnCheckedChanged, 0);
                }
            }
        }

        /// <summary>
        /// Unlike the other relays, GetRelay is passed the controller node itself instead of its
        /// Node.
        /// </summary>
        private void RelayOnCollapsed(TreeNodeController node)
        {
            GetRelay(node).OnCollapsed();
        }

        #endregion
    }
}
