using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Controls.Mvc.Views
{
	/// <summary>
	/// Defines the base class to abstract most of standard <see cref="System.Windows.Forms.Form"/> behaviors.
	/// </summary>
	public abstract class FormViewBase : MetroForm, IHeaderView, IToolBarView, IStatusStripView
	{

		#region States

		private const Int32 STATE_NONE = 0;
		private const Int32 STATE_CONTROLS_CREATING = 1;
		private const Int32 STATE_CONTROLS_READY_TO_LAYOUT = 2;
		private const Int32 STATE_CONTROLS_LAYING_OUT = 3;
		private const Int32 STATE_CONTROLS_DESTROYING = 4;
		private const Int32 STATE_CONTROLS_DESTROYED = 5;

		#endregion


		private StatusStrip _StatusStrip;
		private SafeTimer _StatusStripDelayedHideTimer;
		private IItemsSourceAdapter _StatusStripItemsSourceAdapter;
		private Control _Header;
		private DockStyle _InitialDockStyle;
		private ToolStrip _ToolBar;
		private SafeTimer _ToolBarDelayedHideTimer;
		private IItemsSourceAdapter _ToolBarItemsSourceAdapter;
		private Int32 objectLock;
		private Object[] _Args;
		private OnScreenKeyboardController _OnScreenKeyboardController;
		private Object _Result;
		private Boolean _Disposing;
		private Int32 _ControlsState;
		private Int32 _LayoutRequestCount;
		private Int32 _SuspendLayoutState;

		/// <summary>
		/// When overridden in a derived class indicates to automatically layout controls when the <see cref="Control.OnResize"/> event is raised.
		/// </summary>
		/// <value>Returns <c>true</c> to automatically layout controls when the <see cref="Control.OnResize"/> event is raised; otherwise <c>false</c>.</value>
		protected abstract Boolean LayoutControlOnResize { get; }

		/// <summary>
		/// Called when the child controls must be created.
		/// </summary>
		/// <param name="context">A class that contains parameters for the controller like the owner control, parent view.</param>
		protected abstract void OnCreateControls([NotNull] ViewContext context);

		/// <summary>
		/// Called when the child control must be layout updated.
		/// </summary>
		/// <param name="targetBounds">Area which contains the child controls to layout.</param>
		protected abstract void OnLayoutControls(Rectangle targetBounds);



		#region Footer #################################################################################################


		/// <summary>
		/// Returns the area which contains the controls defined as the footer area.
		/// </summary>
		/// <value>Area which contains the controls defined as the footer area.</value>
		protected Rectangle FooterBounds
		{
			get
			{
				Rectangle targetBounds = base.ClientRectangle;

				Rectangle footerBounds;

				StatusStrip footer = _StatusStrip;
				if (footer != null && footer.Visible)
				{
					Int32 height = footer.Height;
					footerBounds = Rectangle.FromLTRB(targetBounds.X, targetBounds.Bottom - height, targetBounds.Right, targetBounds.Bottom);
				}
				else
				{
					footerBounds = Rectangle.Empty;
				}

				return footerBounds;
			}
		}



		#endregion


		#region StatusStrip ################################################################################################

		/// <summary>
		/// Gets or sets the collection of items to display within the status strip.
		/// </summary>
		/// <value>The collection of items to display within the status strip.</value>
		public IEnumerable StatusStripItemsSource
		{
			get
			{
				this.EnsureNotDisposed();

				IItemsSourceAdapter adapter = _StatusStripItemsSourceAdapter;

				return (adapter != null ? adapter.ItemsSource : null);
			}
			set
			{
				this.EnsureNotDisposed();

				IEnumerable oldValue = StatusStripItemsSource;
				if (!ReferenceEquals(oldValue, value))
				{
					OnStatusStripItemsSourceChanged(oldValue, value);
				}
			}
		}

		/// <summary>
		/// Releases all resources used by the status strip.
		/// </summary>
		private void DisposeStatusStrip()
		{
			// The timer is disposed first so that its callback cannot run against a strip that is
			// being removed.
			using (Interlocked.Exchange(ref _StatusStripDelayedHideTimer, null))
			{
			}


			StatusStrip statusStrip = Interlocked.Exchange(ref _StatusStrip, null);

			try
			{
				if (statusStrip != null)
				{
					// The strip is removed and unhooked before it is disposed, so that disposal
					// does not raise item events into this form. The finally block still disposes
					// it if unhooking throws.
					Controls.Remove(statusStrip);

					statusStrip.ItemRemoved -= OnStatusStripItemRemoved;
					statusStrip.ItemAdded -= OnStatusStripItemAdded;

					ToolStripItemsSourceAdapter.RemoveItemsSourceAdapter(statusStrip);
					ToolStripItemProviderAdapter.RemoveItemProviderAdapter(statusStrip);
				}
			}
			finally
			{
				if (statusStrip != null)
				{
					statusStrip.Dispose();
				}
			}


			using (Interlocked.Exchange(ref _StatusStripItemsSourceAdapter, null))
			{
			}
		}

		/// <summary>
		/// Creates the status strip if neccessary.
		/// </summary>
		private void EnsureStatusStrip()
		{
			this.EnsureNotDisposed();

			if (_StatusStrip == null)
			{
				this.EnsureNotDisposing();

				StatusStrip statusStrip = ComponentProvider.Default.CreateComponent<StatusStrip>();
				statusStrip.AllowMerge = false;
				statusStrip.SizingGrip = false;
				statusStrip.TabIndex = 999;
				statusStrip.LayoutStyle = ToolStripLayoutStyle.Table;
				statusStrip.Margin = new Padding(0);
				statusStrip.Visible = false;

				ToolStripItemProviderAdapter.AddItemProviderAdapter(statusStrip, new StatusStripItemViewProvider());
				statusStrip.ItemAdded += OnStatusStripItemAdded;

				_StatusStripItemsSourceAdapter = ToolStripItemsSourceAdapter.AddItemsSourceAdapter(statusStrip);

				_StatusStrip = statusStrip;
				// The timer is created disarmed, with infinite due time and period. It fires only
				// after Change is called when the last item is removed.
				_StatusStripDelayedHideTimer = new SafeTimer(OnStatusStripDelayedHideAlert, null, TimeSpan.FromMilliseconds(System.Threading.Timeout.Infinite), TimeSpan.FromMilliseconds(System.Threading.Timeout.Infinite));
				Controls.Add(statusStrip);
				OnStatusStripCreated(statusStrip);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="_StatusStrip"/> has been created.
		/// </summary>
		/// <param name="statusStrip">The <see cref="StatusStrip"/> control to initialize.</param>
		protected virtual void OnStatusStripCreated(StatusStrip statusStrip)
		{
			// nothing for the time being
		}

		private void OnStatusStripDelayedHideAlert(Object state)
		{
			// The callback comes from the timer. HideIfEmpty re-checks the item count and disposal
			// state because items may have been added or the form disposed in the meantime.
			HideIfEmpty(_StatusStrip);
		}

		private void OnStatusStripItemAdded(Object sender, ToolStripItemEventArgs e)
		{
			StatusStrip statusStrip = (StatusStrip)sender;
			// Exactly one of ItemAdded and ItemRemoved is subscribed at any time. The first added
			// item switches the strip to watching for removals, and the removal that empties it
			// switches back.
			statusStrip.ItemAdded -= OnStatusStripItemAdded;

			// A pending hide is cancelled because the strip has content again.
			_StatusStripDelayedHideTimer.Stop();
			statusStrip.Visible = true;

			statusStrip.ItemRemoved += OnStatusStripItemRemoved;
		}

		private void OnStatusStripItemRemoved(Object sender, ToolStripItemEventArgs e)
		{
			StatusStrip statusStrip = (StatusStrip)sender;
			if (statusStrip.Items.Count == 0)
			{
				statusStrip.ItemRemoved -= OnStatusStripItemRemoved;
				statusStrip.ItemAdded += OnStatusStripItemAdded;

				// Hiding waits 500 ms so that replacing the items (removing all, then adding new
				// ones) does not make the strip flash hidden and visible. The timer fires once.
				_StatusStripDelayedHideTimer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(System.Threading.Timeout.Infinite));
			}
		}

		/// <summary>
		/// Called when the <see cref="StatusStripItemsSource"/> has changed.
		/// </summary>
		/// <param name="oldValue">Old value of <see cref="StatusStripItemsSource"/>.</param>
		/// <param name="newValue">New value of <see cref="StatusStripItemsSource"/>.</param>
		private void OnStatusStripItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			if (oldValue != null)
			{
				if (newValue == null)
				{
					// Clearing the status source destroys the whole status strip, and a later
					// non-null source creates a new one. The toolbar, by contrast, is kept and
					// only emptied.
					DisposeStatusStrip();
				}
				else
				{
					// The old source is detached before the new one is attached, so the strip is
					// emptied and then repopulated through the adapter.
					_StatusStripItemsSourceAdapter.ItemsSource = null;
				}
			}

			if (newValue != null)
			{
				EnsureStatusStrip();
				_StatusStripItemsSourceAdapter.ItemsSource = newValue;
			}
		}



		#endregion


		#region Header #################################################################################################

		/// <summary>
		/// Returns the area which contains the controls defined as the header area.
		/// </summary>
		/// <value>Area which contains the controls defined as the header area.</value>
		protected Rectangle HeaderBounds
		{
			get
			{
				Rectangle targetBounds = base.ClientRectangle;

				Rectangle headerBounds;
				Control headerControl = _Header;
				if (headerControl != null && headerControl.Visible)
				{
					// The header is docked below the toolbar, so the header's bottom edge also
					// covers the toolbar. The toolbar alone is used only when no header is
					// visible.
					headerBounds = Rectangle.FromLTRB(targetBounds.X, targetBounds.Y, targetBounds.Right, _Header.Bottom);
				}
				else
				{
					ToolStrip toolStrip = _ToolBar, header = toolStrip;
					if (header != null && header.Visible)
					{
						headerBounds = Rectangle.FromLTRB(targetBounds.X, targetBounds.Y, targetBounds.Right, header.Bottom);
					}
					else
					{
						headerBounds = Rectangle.Empty;
					}
				}

				return headerBounds;
			}
		}

		#endregion

		#region ToolBar ################################################################################################

		/// <summary>
		/// Returns the <see cref="ToolBar"/> object which contain the command buttons. Additional command buttons can be added to this control.
		/// </summary>
		/// <value>Reference to the <see cref="ToolBar"/> object which contain the command buttons. Additional command buttons can be added to this control.</value>
		/// <remarks>It is not advise to remove the buttons from this control because this type uses styles to create look and feel.</remarks>
		protected ToolStrip ToolBar
		{
			get
			{
				this.EnsureNotDisposed();

				return _ToolBar;
			}
		}

		/// <summary>
		/// Gets/Sets the <see cref="Control"/> at the top of the form which is commonly used to show the form title.
		/// </summary>
		public Control Header
		{
			get
			{
				this.EnsureNotDisposed();

				return _Header;
			}
			set
			{
				this.EnsureNotDisposed();

				// Header changes touch Controls, so they are marshalled to the UI thread.
				// OnHeaderChanged therefore always runs on that thread.
				if (InvokeRequired)
				{
					Invoke((Action)(() => Header = value));
				}
				else
				{
					if (!ReferenceEquals(_Header, value))
					{
						Control oldValue = _Header;
						_Header = value;
						OnHeaderChanged(oldValue, value);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the collection of items to display within the tool bar.
		/// </summary>
		/// <value>The collection of items to display within the tool bar.</value>
		public IEnumerable ToolBarItemsSource
		{
			get
			{
				this.EnsureNotDisposed();

				IItemsSourceAdapter adapter = _ToolBarItemsSourceAdapter;

				return (adapter != null ? adapter.ItemsSource : null);
			}
			set
			{
				this.EnsureNotDisposed();

				IEnumerable oldValue = ToolBarItemsSource;
				if (!ReferenceEquals(oldValue, value))
				{
					OnToolBarItemsSourceChanged(oldValue, value);
				}
			}
		}




		/// <summary>
		/// Creates the control with the specified parameters.
		/// </summary>
		private void EnsureToolBar()
		{
			if (_ToolBar == null)
			{
				ToolStrip toolBar = ComponentProvider.Default.CreateComponent<ToolStrip>();
				toolBar.GripStyle = ToolStripGripStyle.Hidden;
				toolBar.Padding = new Padding(0);
				toolBar.TabIndex = 0;
				toolBar.Dock = DockStyle.Top;
				toolBar.Visible = false;

				ToolStripItemProviderAdapter.AddItemProviderAdapter(toolBar, new ToolStripItemViewProvider());
				toolBar.ItemAdded += OnToolBarItemAdded;

				_ToolBarItemsSourceAdapter = ToolStripItemsSourceAdapter.AddItemsSourceAdapter(toolBar);

				_ToolBar = toolBar;
				_ToolBarDelayedHideTimer = new SafeTimer(OnToolBarDelayedHideAlert, null, TimeSpan.FromMilliseconds(System.Threading.Timeout.Infinite), TimeSpan.FromMilliseconds(System.Threading.Timeout.Infinite));
				Controls.Add(toolBar);
				OnToolBarCreated(toolBar);
			}
		}

		/// <summary>
		/// Reorders the <see cref="Header"/> controls depending on its current visibility state.
		/// </summary>
		private void EnsureToolBarAndHeaderZOrder()
		{
			// WinForms docks children from the highest child index down. Giving the toolbar the
			// highest index docks it first against the top edge, and the header, one index lower,
			// is docked beneath it.
			Int32 zOrder = Controls.Count - 1;

			ToolStrip toolBar = _ToolBar;
			if (toolBar != null)
			{
				if (Controls.IndexOf(toolBar) > -1)
				{
					if (Controls.GetChildIndex(toolBar) != zOrder)
					{
						Controls.SetChildIndex(toolBar, zOrder);
					}
					// The header's slot is one below the toolbar only when the toolbar is actually
					// among the child controls.
					--zOrder;
				}
			}

			Control headerControl = _Header;
			if (headerControl != null)
			{
				if (Controls.IndexOf(headerControl) > -1)
				{
					if (Controls.GetChildIndex(headerControl) != zOrder)
					{
						Controls.SetChildIndex(headerControl, zOrder);
					}
				}
			}
		}

		/// <summary>
		/// Called when the <see cref="Header"/> has changed.
		/// </summary>
		/// <param name="oldValue">Old value of <see cref="Header"/>.</param>
		/// <param name="newValue">New value of <see cref="Header"/>.</param>
		protected virtual void OnHeaderChanged(Control oldValue, Control newValue)
		{
			if (oldValue != null)
			{
				oldValue.VisibleChanged -= OnHeaderVisibleChanged;

				// The old header is removed before its Dock is restored, so restoring it does not
				// re-trigger docking layout on this form.
				Controls.Remove(oldValue);
				oldValue.Dock = _InitialDockStyle;
			}

			if (newValue != null)
			{
				// The header's own Dock value is remembered so that it can be put back when the
				// header is replaced. Only one value is kept, which belongs to the current header.
				_InitialDockStyle = newValue.Dock;
				newValue.Dock = DockStyle.Top;
				Controls.Add(newValue);

				newValue.VisibleChanged += OnHeaderVisibleChanged;
			}
		}

		private void OnHeaderVisibleChanged(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Occurs when the command <see cref="ToolStrip"/> is ready to be initialized.
		/// </summary>
		/// <param name="value">The <see cref="ToolStrip"/> control to initialize.</param>
		protected virtual void OnToolBarCreated(ToolStrip value)
		{
			// nothing for the time being
		}

		/// <summary>
		/// Called when the delayed hide timer elapses and then hides the <see cref="ToolStrip"/> if it's empty.
		/// </summary>
		private void OnToolBarDelayedHideAlert(Object state)
		{
			HideIfEmpty(_ToolBar);
		}

		private void OnToolBarItemAdded(Object sender, ToolStripItemEventArgs e)
		{
			ToolStrip toolStrip = (ToolStrip)sender;
			toolStrip.ItemAdded -= OnToolBarItemAdded;

			_ToolBarDelayedHideTimer.Stop();
			toolStrip.Visible = true;

			toolStrip.ItemRemoved += OnToolBarItemRemoved;
		}

		private void OnToolBarItemRemoved(Object sender, ToolStripItemEventArgs e)
		{
			ToolStrip toolStrip = (ToolStrip)sender;
			if (toolStrip.Items.Count == 0)
			{
				toolStrip.ItemRemoved -= OnToolBarItemRemoved;
				toolStrip.ItemAdded += OnToolBarItemAdded;

				_ToolBarDelayedHideTimer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(System.Threading.Timeout.Infinite));
			}
		}

		/// <summary>
		/// Called when the <see cref="ToolBarItemsSource"/> has changed.
		/// </summary>
		/// <param name="oldValue">Old value of <see cref="ToolBarItemsSource"/>.</param>
		/// <param name="newValue">New value of <see cref="ToolBarItemsSource"/>.</param>
		private void OnToolBarItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			if (oldValue != null)
			{
				// The toolbar is never destroyed here. A null source just empties it, and the
				// delayed-hide timer then hides it.
				_ToolBarItemsSourceAdapter.ItemsSource = null;
			}

			if (newValue != null)
			{
				EnsureToolBar();
				_ToolBarItemsSourceAdapter.ItemsSource = newValue;
			}
		}

		/// <summary>
		/// Releases all resources used by the <see cref="ToolBar"/>.
		/// </summary>
		private void DisposeToolBar()
		{
			if (Interlocked.Increment(ref objectLock) == 1)
			{
				if (_ToolBarDelayedHideTimer != null)
				{
					_ToolBarDelayedHideTimer.Stop();
					using (Interlocked.Exchange(ref _ToolBarDelayedHideTimer, null))
					{
					}
				}

				ToolStrip toolStrip = Interlocked.Exchange(ref _ToolBar, null);

				try
				{
					if (toolStrip != null)
					{
						Controls.Remove(toolStrip);

						toolStrip.ItemRemoved -= OnToolBarItemRemoved;
						toolStrip.ItemAdded -= OnToolBarItemAdded;

						ToolStripItemsSourceAdapter.RemoveItemsSourceAdapter(toolStrip);
						ToolStripItemProviderAdapter.RemoveItemProviderAdapter(toolStrip);
					}
				}
				finally
				{
					if (toolStrip != null)
					{
						toolStrip.Dispose();
					}
				}


				using (Interlocked.Exchange(ref _ToolBarItemsSourceAdapter, null))
				{
				}
			}
		}

		/// <summary>
		/// Hides the specified tool strip if it's value is empty.
		/// </summary>
		/// <param name="toolStrip">The <see cref="ToolStrip"/> object to hide when is empty.</param>
		private void HideIfEmpty(ToolStrip toolStrip)
		{
			try
			{
				if (Interlocked.Increment(ref objectLock) == 1)
				{
					if (toolStrip != null && !this.IsDisposed && !Disposing && !toolStrip.IsDisposed && !toolStrip.Disposing)
					{
						// The timer callback is not on the UI thread, so the visibility change is
						// marshalled to the strip's owning thread before touching Visible.
						if (toolStrip.InvokeRequired)
						{
							toolStrip.Invoke((Action)(() => toolStrip.Visible = toolStrip.Items.Count > 0));
						}
						else
						{
							// Visibility follows the current item count rather than the value the
							// timer was armed for, so an item added during the delay keeps the strip
							// shown.
							toolStrip.Visible = toolStrip.Items.Count > 0;
						}
					}
				}
			}
			finally
			{
				Interlocked.Decrement(ref objectLock);
			}
		}



		#endregion


		/// <summary>
		/// Gets/Sets optional arguments to initialize the dialog box.
		/// </summary>
		public Object[] Args
		{
			get
			{
				return _Args;
			}
			set
			{
				_Args = value;
				OnArgsChanged(value);
			}
		}

		/// <summary>
		/// Gets/Sets Caption of Form.
		/// </summary>
		/// <value>Caption of Form.</value>
		public String Caption
		{
			get
			{
				this.EnsureNotDisposed();

				return InvokeRequired
					? (String)Invoke((Func<String>)(() => Caption))
					: Text;
			}
			set
			{
				this.EnsureNotDisposed();

				if (InvokeRequired)
				{
					Invoke((Action)(() => Caption = value));
				}
				else
				{
					Text = value;
				}
			}
		}

		/// <summary>
		/// Use this property to get/set the contain object.
		/// </summary>
		public Object Result
		{
			get
			{
				return _Result;
			}
			set
			{
				_Result = value;
				// A null result means cancel and anything else means OK. Setting DialogResult on a
				// form shown modally closes it.
				DialogResult result = (value == null) ? DialogResult.Cancel : DialogResult.OK;

				if (InvokeRequired)
				{
					// Setting DialogResult must happen on the form's own thread, so calls from
					// other threads are marshalled.
					Invoke((Action<DialogResult>)(x => DialogResult = x), result);
				}
				else
				{
					DialogResult = result;
				}
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="FormViewBase"/> class.
		/// </summary>
		protected FormViewBase([NotNull] ViewContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}


			// The on-screen keyboard controller exists only when the configuration enables the
			// touch keyboard. Dispose tolerates it being null.
			if (AppConfig.UseTouchKeyboard)
			{
				_OnScreenKeyboardController = new OnScreenKeyboardController(this);
			}

			EnsureStyleName();

			// Creation and the first layout run under one suspension, so the controls added by
			// OnCreateControls cause a single layout pass instead of one per control.
			SuspendLayoutImpl();
			try
			{
				CreateControls(context);

				LayoutControls();
			}
			finally
			{
				ResumeLayoutImpl();
			}
		}

		/// <summary>
		/// Checks if the form needs Dialog.Style.
		/// </summary>
		private void EnsureStyleName()
		{
			// If the process already has a main window, this form is secondary to it and takes the
			// dialog style. The first window of the process keeps the default style.
			if (Process.GetCurrentProcess().MainWindowHandle != IntPtr.Zero)
			{
				Style.Name = "Form.Dialog";
			}
		}

		/// <summary>
		/// Optains the <see cref="Rectangle"/> which can be used to determine the default bounds for a dialog box window.
		/// </summary>
		/// <param name="context">A class that contains parameters for the controller like the owner control, parent view.</param>
		/// <returns>A bounds <see cref="Rectangle"/> structure that outlines the default bounds for a window.</returns>
		protected Rectangle GetParentBounds([NotNull]ViewContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			Rectangle result;
			Control topLevelControl;
			// The owner's top-level window takes priority. Otherwise the working area of the
			// screen holding the process main window is used, or of the primary screen if there is
			// no main window.
			if (context.Owner != null && (topLevelControl = context.Owner.TopLevelControl) != null)
			{
				result = topLevelControl.Bounds;
			}
			else
			{
				IntPtr currentProcessHandle = Process.GetCurrentProcess().MainWindowHandle;

				Screen screen = (currentProcessHandle != IntPtr.Zero) ? Screen.FromHandle(currentProcessHandle) : Screen.PrimaryScreen;
				result = screen.WorkingArea;
			}
			return result;
		}

		/// <summary>
		/// Calculates the required size of the window from the client area size specified.
		/// </summary>
		/// <param name="value">The length and height, in pixels, for the client area of a window.</param>
		/// <returns>The size of the complete window.</returns>
		protected Size GetWindowSizeFromClientSize(Size value)
		{
			Size windowSize = Size;
			Size clientSize = ClientSize;
			// The border and caption size is taken from the current window. For example, a window
			// of 816x639 with an 800x600 client, asked for a 640x480 client, returns 656x519.
			return new Size(value.Width + windowSize.Width - clientSize.Width, value.Height + windowSize.Height - clientSize.Height);
		}

		/// <summary>
		/// Sets the size of the client area of this window.
		/// </summary>
		/// <param name="x">The client area width, in pixels.</param>
		/// <param name="y">The client area height, in pixels.</param>
		protected override void SetClientSizeCore(Int32 x, Int32 y)
		{
			// The window size is set instead of the client size, so that the frame computed here
			// is used. ClientSizeChanged is raised explicitly afterwards.
			base.Size = GetWindowSizeFromClientSize(new Size(x, y));
			OnClientSizeChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the <see cref="Args"/> property has changed.
		/// </summary>
		/// <param name="value">The value specified to <see cref="Args"/>.</param>
		protected virtual void OnArgsChanged(Object[] value)
		{
			// nothing for the time being
		}

		/// <summary>
		/// Occurs when the <see cref="_StatusStrip"/> and <see cref="_ToolBar"/> must be destroyed.
		/// </summary>
		protected virtual void OnDestroyControls()
		{
			DisposeToolBar();
			DisposeStatusStrip();
		}

		/// <summary>
		/// Raises the <see cref="Control.OnResize"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// Layout is skipped while minimized because the client area then has no usable size.
			if (LayoutControlOnResize && WindowState != FormWindowState.Minimized)
			{
				LayoutControls();
			}

			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Gets a value indicating whether the object is currently being disposed.
		/// </summary>
		/// <value><c>true</c> if the object is currently disposing; otherwise, <c>false</c>.</value>
		protected Boolean Disposing
		{
			get
			{
				// This is also true while this class is tearing down its controls, before the base
				// class starts disposing.
				return _Disposing || base.Disposing;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources</param>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// Child strips are torn down before base disposal, while the form and its Controls
				// collection are still usable.
				CheckDestroyControls();

				using (Interlocked.Exchange(ref _OnScreenKeyboardController, null))
				{
				}

				// This goes through the property, so OnArgsChanged is called with null during
				// disposal as well.
				Args = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets a value indicating whether the control is in design mode (the control is sited or parented to a parent that is sited and in design mode).
		/// </summary>
		/// <value><c>true</c> if the control is in design mode, otherwise <c>false</c>.</value>
		protected Boolean IsDesignMode
		{
			get
			{
				return ControlExtends.IsDesignMode(this);
			}
		}



		#region Controls Management ####################################################################################

		/// <summary>
		/// Tries to release all resources used by this <see cref="FormViewBase"/>.
		/// </summary>
		private void CheckDestroyControls()
		{
			// Controls are destroyed only from the ready state. If they were never created, are
			// being laid out, or were already destroyed, nothing happens, so a repeated Dispose is
			// a no-op.
			if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_DESTROYING, STATE_CONTROLS_READY_TO_LAYOUT) == STATE_CONTROLS_READY_TO_LAYOUT)
			{
				// This is set before the strips are torn down so that the Disposing property, and
				// the HideIfEmpty check that uses it, report true during the teardown.
				_Disposing = true;
				OnDestroyControls();

				// Only this method moves the state out of destroying. Any other value here means
				// the state was changed concurrently.
				if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_DESTROYED, STATE_CONTROLS_DESTROYING) != STATE_CONTROLS_DESTROYING)
				{
					throw new InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// Supresses all change notifications until <see cref="ResumeLayoutImpl"/> is called.
		/// </summary>
		private void SuspendLayoutImpl()
		{
			// Suspend and resume are counted so that nested callers (the constructor and
			// LayoutControls) suspend the real layout only once. Every call must be paired with
			// ResumeLayoutImpl.
			if (Interlocked.Increment(ref _SuspendLayoutState) == 1)
			{
				SuspendLayout();
			}
		}

		/// <summary>
		/// Resumes all change notifications until <see cref="SuspendLayoutImpl"/> is called.
		/// </summary>
		private void ResumeLayoutImpl()
		{
			// Only the outermost resume re-enables layout. It then forces a single layout pass for
			// everything changed while suspended.
			if (Interlocked.Decrement(ref _SuspendLayoutState) == 0)
			{
				ResumeLayout(false);
				PerformLayout();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.ControlAdded"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.ControlEventArgs"/> that contains the event data.</param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// This runs before the base handler on every added control, so a control that a
			// subclass adds later cannot push the toolbar or header out of their docking slots.
			EnsureToolBarAndHeaderZOrder();
			base.OnControlAdded(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.HandleCreated"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			LayoutControls();
		}



		/// <summary>
		/// Calls the <see cref="OnCreateControls"/> method if current state allows it.
		/// </summary>
		/// <param name="context">A class that contains parameters for the controller like the owner control, parent view.</param>
		private void CreateControls(ViewContext context)
		{
			// OnCreateControls runs at most once per instance; only the first call from the none
			// state gets through.
			if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_CREATING, STATE_NONE) == STATE_NONE)
			{
				try
				{
					OnCreateControls(context);
				}
				finally
				{
					// The state moves to ready even if OnCreateControls throws, so layout and
					// destroy still work on a partially built form.
					Interlocked.Exchange(ref _ControlsState, STATE_CONTROLS_READY_TO_LAYOUT);
				}
			}
		}

		/// <summary>
		/// Gets a value which indicates whether the controls are being layout.
		/// </summary>
		/// <value><c>true</c> if the controls are being layout; otherwise <c>false</c>.</value>
		protected Boolean IsLayingOutControls
		{
			get
			{
				// The compare-exchange swaps the state with itself, so it never changes anything
				// and serves only as an atomic read of the current state.
				return Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_LAYING_OUT, STATE_CONTROLS_LAYING_OUT) == STATE_CONTROLS_LAYING_OUT;
			}
		}

		/// <summary>
		/// Calculates the bounds of the area where the child controls will be laid out.
		/// </summary>
		/// <returns>The calculated area where the child controls will be laid out.</returns>
		protected virtual Rectangle CalculateTargetBounds()
		{
			Padding offset = new Padding();

			// Toolbar, header and status strip heights are subtracted whenever those controls
			// exist, whether or not they are visible. For example, with an 800x600 client, a 25 px
			// toolbar, a 40 px header and a 22 px status strip, the result is (0, 65, 800, 513).
			Rectangle targetBounds = base.ClientRectangle;

			ToolStrip toolBar = _ToolBar;
			if (toolBar != null)
			{
				offset.Top += toolBar.Height;
			}

			Control header = _Header;
			if (header != null)
			{
				offset.Top += header.Height;
			}

			StatusStrip statusBar = _StatusStrip;
			if (statusBar != null)
			{
				offset.Bottom += statusBar.Height;
			}

			return targetBounds.Deflate(offset);
		}

		/// <summary>
		/// Calls the <see cref="OnLayoutControls"/> if current state allows it.
		/// </summary>
		protected void LayoutControls()
		{
			SuspendLayoutImpl();
			try
			{
				// The request is counted before the state check so that a running pass can see it.
				Interlocked.Increment(ref _LayoutRequestCount);
				// Only one layout pass runs at a time. A call made while a pass is running (for
				// example from a resize raised inside OnLayoutControls) fails this exchange. Its
				// increment of _LayoutRequestCount above then makes the running pass loop once
				// more, so no request is lost.
				if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_LAYING_OUT, STATE_CONTROLS_READY_TO_LAYOUT) == STATE_CONTROLS_READY_TO_LAYOUT)
				{
					try
					{
						do
						{
							// The counter is reset before the bounds are measured. A request that
							// arrives during OnLayoutControls therefore leaves it above zero and
							// forces another iteration against the new bounds.
							Interlocked.Exchange(ref _LayoutRequestCount, 0);
							Rectangle targetBounds = CalculateTargetBounds();

							OnLayoutControls(targetBounds);
						}
						while (_LayoutRequestCount > 0);
					}
					finally
					{
						// The state always returns to ready, even when OnLayoutControls throws, so
						// later layout and destroy requests are not blocked.
						Interlocked.Exchange(ref _ControlsState, STATE_CONTROLS_READY_TO_LAYOUT);
					}
				}
			}
			finally
			{
				ResumeLayoutImpl();
			}
		}

		#endregion

		/// <summary>
		/// This class is used for persisting form size and window state.
		/// </summary>
		protected class FormSize : IXmlConvertible, IEquatable<FormSize>
		{
			public Size Size { get; set; }

			public FormWindowState WindowState { get; set; }

			public Boolean Equals(FormSize other)
			{
				if (ReferenceEquals(null, other))
				{
					return false;
				}
				if (ReferenceEquals(this, other))
				{
					return true;
				}
				return Size.Equals(other.Size) && WindowState == other.WindowState;
			}

			void IXmlConvertible.ReadXml(XmlReader reader)
			{
				reader.ReadXml(SetValueFromXml);
			}

			void IXmlConvertible.WriteXml(XmlWriter writer)
			{
				// At most one element is written, matching Create: a size when one is set, or the
				// state only when maximized.
				if (!Size.IsEmpty)
				{
					writer.AddItem("Size", Size, SystemTypeConverter<Size>.Default);
				}
				else if (WindowState == FormWindowState.Maximized)
				{
					writer.AddItem("WindowState", WindowState);
				}
			}

			public void Apply([NotNull] Form value)
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				if (value.InvokeRequired)
				{
					value.Invoke((Action)(() => Apply(value)));
				}
				else
				{
					// A non-empty size takes priority over the window state. A maximized entry has
					// an empty size, so it restores the maximized state.
					if (!Size.IsEmpty)
					{
						value.Size = Size;
					}
					else
					{
						value.WindowState = WindowState;
					}
				}
			}

			public override Boolean Equals(Object obj)
			{
				if (ReferenceEquals(null, obj))
				{
					return false;
				}
				if (ReferenceEquals(this, obj))
				{
					return true;
				}
				if (obj.GetType() != GetType())
				{
					return false;
				}
				return Equals((FormSize)obj);
			}

			public override Int32 GetHashCode()
			{
				unchecked
				{
					// 397 is an odd prime multiplier, so equal sizes with different states still
					// hash differently.
					return (Size.GetHashCode() * 397) ^ (Int32)WindowState;
				}
			}

			private void SetValueFromXml(XmlReader reader)
			{
				String name = reader.Name;
				switch (name)
				{
					case "Size":
						Size = reader.ReadElementContentAs<Size>(SystemTypeConverter<Size>.Default);

						return;

					case "WindowState":
						WindowState = reader.ReadElementContentAsEnum<FormWindowState>();
						return;

					default:
						// Any element other than Size or WindowState is rejected rather than
						// ignored.
						throw reader.CreateUnexpectedElementException();
				}
			}

			public static FormSize Create([NotNull] Form value)
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				if (value.InvokeRequired)
				{
					return (FormSize)value.Invoke((Func<FormSize>)(() => Create(value)));
				}


				// Only one dimension of state is kept. A normal window stores its size, a
				// maximized window stores only its state, and a minimized window yields null so
				// that it is not persisted.
				switch (value.WindowState)
				{
					case FormWindowState.Normal:
						return new FormSize {Size = value.Size};
					case FormWindowState.Minimized:
						return null;
					case FormWindowState.Maximized:
						return new FormSize {WindowState = value.WindowState};
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}
	}
}
