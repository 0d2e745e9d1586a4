/*
 * A Metro-styled WinForms status strip that hands most of its behavior to the shared generic
 * MetroToolStripHelper and a lazily created MetroStyle, and exposes the base StatusStrip members
 * through explicit interface implementations. Windows messages pass through a MessageRouter that
 * is built in the constructor and wraps the base window procedure. WndProc falls back to the base
 * procedure once Dispose has cleared that router. Border thickness and padding each hold a Metro
 * default plus an override, and a change to the default is reported only while no override is set.
 * A theme change invalidates the style if it exists, notifies the router if it exists, and then
 * always calls the helper.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using System.Collections.Generic;
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	/// <summary>Provides a Metro styled StatusStrip.</summary>
	[System.ComponentModel.DefaultEvent(nameof(Click))]
	[MetroStyleName("StatusStrip")]
	[ToolboxBitmap(typeof(System.Windows.Forms.StatusStrip))]
	internal class MetroStatusStrip : System.Windows.Forms.StatusStrip, IMetroStatusStrip, IMetroToolStrip, IMetroScrollableControl, IMetroControl, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		#region Fields

		/// <summary>
		/// Stored border color. The setter notifies the style only when the MetroComparerProvider
		/// comparer reports a difference.
		/// </summary>
		private BorderColors _BorderColor;
		/// <summary>
		/// Two-level thickness value. BorderThickness reads Value and writes OverrideValue, and
		/// MetroBorderThickness reads and writes DefaultValue.
		/// </summary>
		private MetroValueOrDefaultSlim<Padding> _BorderThickness;
		/// <summary>
		/// Focus-display flag. A change is forwarded to the style object.
		/// </summary>
		private bool _DisplayFocus;
		/// <summary>
		/// Grip colors here and on the next field only trigger a full repaint when changed; nothing
		/// else in the class reads them.
		/// </summary>
		private Color _GripDarkColor;
		private Color _GripLightColor;
		/// <summary>
		/// Created in the constructor around base.WndProc and set to null in Dispose, after which
		/// WndProc calls the base procedure directly.
		/// </summary>
		private MessageRouter _MessageRouter;
		/// <summary>
		/// Padding default that also backs DefaultPadding. It is checked for an override before a
		/// padding change is raised.
		/// </summary>
		private MetroValueOrDefaultSlim<Padding> _Padding;
		/// <summary>
		/// Null until EnsureStyle first runs, so the theme relay skips invalidation for a strip
		/// whose style was never touched.
		/// </summary>
		private MetroStyle _Style;

		#endregion Fields

		#region Events

		/// <summary>
		/// Raised through OnCustomPaint with this strip as the sender; it is a no-op when no
		/// handler is attached.
		/// </summary>
		public event EventHandler<MetroPaintEventArgs> CustomPaint;

		public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

		#endregion Events

		#region Constructors

		/// <summary>
		/// The helper sets up the strip first, then the router is created eagerly so WndProc routes
		/// messages rather than taking the base fallback.
		/// </summary>
		public MetroStatusStrip()
		{
			this.InitializeComponent();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Runs EnsureMessageRouter on every read, so a router cleared to null is rebuilt here
		/// after the disposal checks in that method.
		/// </summary>
		internal virtual MessageRouter MessageRouter
		{
			get
			{
				this.EnsureMessageRouter();
				return this._MessageRouter;
			}
		}

		/// <summary>
		/// Lazy accessor; the first read constructs the MetroStyle bound to this control.
		/// </summary>
		private MetroStyle Style
		{
			get
			{
				this.EnsureStyle();
				return this._Style;
			}
		}

		public BorderColors BorderColor
		{
			get
			{
				return this._BorderColor;
			}
			set
			{
				// Assigning an equal color does nothing, so the style sees no spurious
				// border-color change.
				if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
				{
					this._BorderColor = value;
					this.OnBorderColorChanged(value);
				}
			}
		}

		public Padding BorderThickness
		{
			get
			{
				return this._BorderThickness.Value;
			}
			set
			{
				// OverridingValue runs before the comparison, so it runs even when the new value
				// equals the current override and no change is raised.
				this._BorderThickness.OverridingValue();
				if (this._BorderThickness.OverrideValue != value)
				{
					this._BorderThickness.OverrideValue = value;
					this.OnBorderThicknessChanged(value);
				}
			}
		}

		public bool DisplayFocus
		{
			get
			{
				return this._DisplayFocus;
			}
			set
			{
				// Plain inequality check; setting the same flag again does not notify the style.
				if (this._DisplayFocus != value)
				{
					this._DisplayFocus = value;
					this.OnDisplayFocusChanged();
				}
			}
		}

		bool IMetroComponent.Focused
		{
			get
			{
				return this.Focused;
			}
		}

		public Color GripDarkColor
		{
			get
			{
				return this._GripDarkColor;
			}
			set
			{
				if (!MetroComparerProvider<Color>.Default.Equals(this._GripDarkColor, value))
				{
					this._GripDarkColor = value;
					this.OnGripDarkColorChanged();
				}
			}
		}

		public Color GripLightColor
		{
			get
			{
				return this._GripLightColor;
			}
			set
			{
				if (!MetroComparerProvider<Color>.Default.Equals(this._GripLightColor, value))
				{
					this._GripLightColor = value;
					this.OnGripLightColorChanged();
				}
			}
		}

		/// <summary>
		/// Writes only the default layer. OnMetroBorderThicknessChanged passes it on to the style
		/// only while BorderThickness has no override.
		/// </summary>
		public Padding MetroBorderThickness
		{
			get
			{
				return this._BorderThickness.DefaultValue;
			}
			set
			{
				if (this._BorderThickness.DefaultValue != value)
				{
					this._BorderThickness.DefaultValue = value;
					this.OnMetroBorderThicknessChanged(value);
				}
			}
		}

		/// <summary>
		/// Writes the default padding, which DefaultPadding also returns, and raises PaddingChanged
		/// only while the padding is not overridden.
		/// </summary>
		public Padding MetroPadding
		{
			get
			{
				return this._Padding.DefaultValue;
			}
			set
			{
				if (this._Padding.DefaultValue != value)
				{
					this._Padding.DefaultValue = value;
					this.OnMetroPaddingChanged();
				}
			}
		}

		IMetroComponent IMetroComponent.MetroParent
		{
			get
			{
				// Null when the strip has no parent or its parent is not an IMetroComponent.
				return this.Parent as IMetroComponent;
			}
		}

		MetroStyle IMetroComponent.Style
		{
			get
			{
				this.EnsureStyle();
				return this.Style;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Routes through the internal GetBounds, which asks the helper for the requested portion
		/// of the strip.
		/// </summary>
		Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
		{
			return this.GetBounds(portion);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// The helper runs before the base measurement, so any adjustment it makes is in place
			// when the base size is computed.
			MetroToolStripHelper.OnGetPreferredSize<MetroStatusStrip>(this);
			return base.GetPreferredSize(proposedSize);
		}

		void IMetroComponent.Invalidate(Rectangle r)
		{
			base.Invalidate(r);
		}

		void IMetroComponent.Invalidate()
		{
			base.Invalidate();
		}

		void IMetroComponent.Render(Graphics graphics, bool renderBackground)
		{
			this.Render(graphics, renderBackground);
		}

		void IMetroComponent.RenderBackground(Graphics graphics)
		{
			this.RenderBackground(graphics);
		}
		#endregion Methods

		#region ThemeSupport

		/// <summary>
		/// Goes through the lazy MessageRouter property, so callers of the interface get a router
		/// even if the field was null.
		/// </summary>
		Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRouter IMetroControl.MessageRouter
		{
			get
			{
				return this.MessageRouter;
			}
		}

		IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
		{
			get
			{
				// A fresh empty sequence; the strip reports no nested rendered components to the
				// Metro renderer.
				return Enumerable.Empty<IMetroComponent>();
			}
		}

		Color IMetroRendered.CurrentBackColor
		{
			get
			{
				// The current colors and border values here and below are computed by the helper
				// from this strip's state, not read from fields.
				return MetroToolStripHelper.GetCurrentBackColor<MetroStatusStrip>(this);
			}
		}

		BorderColors IMetroRendered.CurrentBorderColor
		{
			get
			{
				return MetroToolStripHelper.GetCurrentBorderColor<MetroStatusStrip>(this);
			}
		}

		Padding IMetroRendered.CurrentBorderThickness
		{
			get
			{
				return MetroToolStripHelper.GetCurrentBorderThickness<MetroStatusStrip>(this);
			}
		}

		Color IMetroRendered.CurrentForeColor
		{
			get
			{
				return MetroToolStripHelper.GetCurrentForeColor<MetroStatusStrip>(this);
			}
		}

		/// <summary>
		/// Ensures the message router.
		/// </summary>
		private void EnsureMessageRouter()
		{
			((Control)this).EnsureNotDisposed();
			// Creation happens only on the null path, so the disposing check is skipped once a
			// router exists.
			if (this._MessageRouter == null)
			{
				this.EnsureNotDisposing();
				// A delegate made from base.WndProc binds to the StatusStrip implementation
				// non-virtually, so routed messages reach the base handling without re-entering
				// this class's WndProc override.
				this._MessageRouter = new MessageRouter(base.WndProc);
			}
		}

		/// <summary>
		/// Ensures the style.
		/// </summary>
		private void EnsureStyle()
		{
			((Control)this).EnsureNotDisposed();
			if (this._Style == null)
			{
				// Created once and reused; later reads return the same instance until the control
				// is gone.
				this._Style = new MetroStyle(this);
			}
		}

		internal Rectangle GetBounds(MetroBoundsPortion portion)
		{
			return MetroToolStripHelper.GetBounds<MetroStatusStrip>(this, portion);
		}

		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			MetroToolStripHelper.InitializeComponent<MetroStatusStrip>(this);
			this.EnsureMessageRouter();
		}

		/// <summary>Called when the border color has changed.</summary>
		protected virtual void OnBorderColorChanged(BorderColors value)
		{
			// Reading Style here creates the style on demand, so a border change made before any
			// paint still reaches it.
			this.Style.OnBorderColorChanged(value);
		}

		/// <summary>Called when the border thickness has changed.</summary>
		protected virtual void OnBorderThicknessChanged(Padding value)
		{
			this.Style.OnBorderThicknessChanged(value);
		}

		/// <summary>Raises the <see cref="CustomPaint"/> event.</summary>
		/// <param name="e">A <see cref="MetroPaintEventArgs"/> that contains the event data.</param>
		protected virtual void OnCustomPaint(MetroPaintEventArgs e)
		{
			// The null-conditional invoke reads the delegate once and skips the call when no
			// handler is attached.
			this.CustomPaint?.Invoke(this, e);
		}

		/// <summary>Raises the <see cref="CustomPaintBackground"/> event.</summary>
		/// <param name="e">A <see cref="MetroPaintEventArgs"/> that contains the event data.</param>
		protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
		{
			this.CustomPaintBackground?.Invoke(this, e);
		}
		/// <summary>Called when the <see cref="DisplayFocus"/> value has changed.</summary>
		protected virtual void OnDisplayFocusChanged()
		{
			this.Style.OnDisplayFocusChanged();
		}

		/// <summary>Raises the <see cref="Control.EnabledChanged"/> event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// The base raises EnabledChanged first, then the helper reacts to the new Enabled
			// state.
			base.OnEnabledChanged(e);
			MetroToolStripHelper.OnEnabledChanged<MetroStatusStrip>(this, e);
		}

		/// <summary>Called when the <see cref="GripDarkColor"/> value has changed.</summary>
		protected virtual void OnGripDarkColorChanged()
		{
			// Grip colors affect only drawing, so invalidating the whole surface is the full
			// effect of the change.
			this.Invalidate();
		}

		/// <summary>Called when the <see cref="GripLightColor"/> value has changed.</summary>
		protected virtual void OnGripLightColorChanged()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Called when the <see cref="MetroBorderThickness" /> value has changed.
		/// </summary>
		/// <param name="value">The new value.</param>
		protected virtual void OnMetroBorderThicknessChanged(Padding value)
		{
			// For example, after BorderThickness was set to 2 and MetroBorderThickness then
			// changes from 1 to 3, ValueOverrided is true and nothing is raised.
			if (!this._BorderThickness.ValueOverrided)
			{
				this.OnBorderThicknessChanged(value);
			}
		}

		/// <summary>
		/// Called when the <see cref="MetroPadding" /> value has changed.
		/// </summary>
		protected virtual void OnMetroPaddingChanged()
		{
			if (!this._Padding.ValueOverrided)
			{
				// Raises PaddingChanged with empty arguments instead of the thickness-style value
				// handoff, because padding has no style hook here.
				this.OnPaddingChanged(EventArgs.Empty);
			}
		}

		/// <summary>Raises the <see cref="Control.MouseDown"/> event.</summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Each mouse override below lets the helper update its state before the base raises
			// the event, so handlers see the helper's updated state.
			MetroToolStripHelper.OnMouseDown<MetroStatusStrip>(this, e);
			base.OnMouseDown(e);
		}

		/// <summary>Raises the <see cref="Control.MouseEnter"/> event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			MetroToolStripHelper.OnMouseEnter<MetroStatusStrip>(this, e);
			base.OnMouseEnter(e);
		}

		/// <summary>Raises the <see cref="Control.MouseLeave"/> event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			MetroToolStripHelper.OnMouseLeave<MetroStatusStrip>(this, e);
			base.OnMouseLeave(e);
		}

		/// <summary>Raises the <see cref="Control.MouseUp"/> event.</summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			MetroToolStripHelper.OnMouseUp<MetroStatusStrip>(this, e);
			base.OnMouseUp(e);
		}

		/// <summary>Applies the new renderer.</summary>
		/// <param name="oldValue">The previous renderer.</param>
		/// <param name="newValue">The new renderer.</param>
		protected virtual void OnRendererChanged(ToolStripRenderer oldValue, ToolStripRenderer newValue)
		{
			base.Renderer = newValue;
		}
		/// <summary>Renders the current content to the specified <paramref name="graphics"/>.</summary>
		/// <param name="graphics">The graphics to use for drawing operations.</param>
		/// <param name="renderBackground">A value indicating whether the background should be rendered.</param>
		protected void Render(Graphics graphics, bool renderBackground)
		{
			throw new NotSupportedException();
		}

		protected void RenderBackground(Graphics graphics)
		{
			throw new NotSupportedException();
		}

		internal void UpdateToolTip(ToolStripItem item)
		{
			// Lets the helper refresh the tooltip for one item of this strip.
			MetroToolStripHelper.UpdateToolTip<MetroStatusStrip>(this, item);
		}
		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message" /> to process.</param>
		protected override void WndProc(ref Message m)
		{
			// The router is null only after Dispose, so late messages during teardown still reach
			// the base procedure.
			if (this._MessageRouter != null)
			{
				this._MessageRouter.RouteMessage(ref m);
			}
			else
			{
				base.WndProc(ref m);
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Exchange clears the field before the old router is disposed, so WndProc never
				// routes through a disposing router. Using on a null result simply skips disposal.
				using (Interlocked.Exchange(ref this._MessageRouter, null))
				{
				}
			}
			// The base disposal runs after the router is released, whether disposing is true or
			// false.
			base.Dispose(disposing);
		}
		#endregion ThemeSupport

		#region IMetroStatusStrip Members

		/// <summary>
		/// The status-strip members pass straight through to the base StatusStrip sizing-grip
		/// properties.
		/// </summary>
		Rectangle IMetroStatusStrip.SizeGripBounds => base.SizeGripBounds;

		bool IMetroStatusStrip.SizingGrip { get => base.SizingGrip; set => base.SizingGrip = value; }

		#endregion IMetroStatusStrip Members

		#region IMetroToolStrip Members

		/// <summary>
		/// Each ToolStrip member below is a direct get or set on the base with no extra logic, so
		/// behavior matches a plain ToolStrip.
		/// </summary>
		bool IMetroToolStrip.AllowItemReorder { get => base.AllowItemReorder; set => base.AllowItemReorder = value; }
		bool IMetroToolStrip.AllowMerge { get => base.AllowMerge; set => base.AllowMerge = value; }
		bool IMetroToolStrip.CanOverflow { get => base.CanOverflow; set => base.CanOverflow = value; }
		Padding IMetroToolStrip.GripMargin { get => base.GripMargin; set => base.GripMargin = value; }
		Rectangle IMetroToolStrip.GripRectangle => base.GripRectangle;
		ToolStripGripStyle IMetroToolStrip.GripStyle { get => base.GripStyle; set => base.GripStyle = value; }
		ImageList IMetroToolStrip.ImageList { get => base.ImageList; set => base.ImageList = value; }
		Size IMetroToolStrip.ImageScalingSize { get => base.ImageScalingSize; set => base.ImageScalingSize = value; }
		bool IMetroToolStrip.IsDropDown => base.IsDropDown;
		ToolStripLayoutStyle IMetroToolStrip.LayoutStyle { get => base.LayoutStyle; set => base.LayoutStyle = value; }
		System.Windows.Forms.Orientation IMetroToolStrip.Orientation => base.Orientation;
		ToolStripOverflowButton IMetroToolStrip.OverflowButton => base.OverflowButton;
		ToolStripRenderer IMetroToolStrip.Renderer { get => base.Renderer; set => base.Renderer = value; }
		ToolStripRenderMode IMetroToolStrip.RenderMode { get => base.RenderMode; set => base.RenderMode = value; }
		bool IMetroToolStrip.ShowItemToolTips { get => base.ShowItemToolTips; set => base.ShowItemToolTips = value; }
		bool IMetroToolStrip.Stretch { get => base.Stretch; set => base.Stretch = value; }

		#endregion IMetroToolStrip Members

		#region IMetroScrollableControl Members

		/// <summary>
		/// The scrolling members pass straight through to the base scrollable-control properties.
		/// </summary>
		Size IMetroScrollableControl.AutoScrollMargin { get => base.AutoScrollMargin; set => base.AutoScrollMargin = value; }
		Size IMetroScrollableControl.AutoScrollMinSize { get => base.AutoScrollMinSize; set => base.AutoScrollMinSize = value; }
		Point IMetroScrollableControl.AutoScrollPosition { get => base.AutoScrollPosition; set => base.AutoScrollPosition = value; }
		DockPaddingEdges IMetroScrollableControl.DockPadding => base.DockPadding;
		HScrollProperties IMetroScrollableControl.HorizontalScroll => base.HorizontalScroll;
		VScrollProperties IMetroScrollableControl.VerticalScroll => base.VerticalScroll;

		#endregion IMetroScrollableControl Members

		#region IMetroControl Members

		/// <summary>
		/// The control members below forward to the base Control without side effects.
		/// </summary>
		bool IMetroControl.CanFocus => base.CanFocus;
		bool IMetroControl.CanSelect => base.CanSelect;
		bool IMetroControl.Capture => base.Capture;
		bool IMetroControl.CausesValidation { get => base.CausesValidation; set => base.CausesValidation = value; }
		Rectangle IMetroControl.ClientRectangle => base.ClientRectangle;
		Size IMetroControl.ClientSize { get => base.ClientSize; set => base.ClientSize = value; }
		System.ComponentModel.IContainer IMetroControl.Container => base.Container;
		bool IMetroControl.ContainsFocus => base.ContainsFocus;
		Control.ControlCollection IMetroControl.Controls => base.Controls;
		bool IMetroControl.Created => base.Created;
		bool IMetroControl.Disposing => base.Disposing;
		bool IMetroControl.HasChildren => base.HasChildren;
		bool IMetroControl.IsHandleCreated => base.IsHandleCreated;
		string IMetroControl.Name { get => base.Name; set => base.Name = value; }
		Control IMetroControl.Parent { get => base.Parent; set => base.Parent = value; }
		Size IMetroControl.PreferredSize => base.PreferredSize;
		Region IMetroControl.Region { get => base.Region; set => base.Region = value; }
		int IMetroControl.TabIndex { get => base.TabIndex; set => base.TabIndex = value; }
		bool IMetroControl.TabStop { get => base.TabStop; set => base.TabStop = value; }
		object IMetroControl.Tag { get => base.Tag; set => base.Tag = value; }
		bool IMetroControl.UseWaitCursor { get => base.UseWaitCursor; set => base.UseWaitCursor = value; }

		#endregion IMetroControl Members

		#region IMetroComponent Members

		/// <summary>
		/// Subscriptions go directly to the base VisibleChanged event, so removing a handler
		/// through the interface matches adding it.
		/// </summary>
		event EventHandler IMetroComponent.VisibleChanged { add => base.VisibleChanged += value; remove => base.VisibleChanged -= value; }

		Color IMetroComponent.BackColor { get => base.BackColor; set => base.BackColor = value; }
		bool IMetroComponent.Enabled { get => base.Enabled; set => base.Enabled = value; }
		Color IMetroComponent.ForeColor { get => base.ForeColor; set => base.ForeColor = value; }
		bool IMetroComponent.IsDisposed => base.IsDisposed;
		Padding IMetroComponent.Margin { get => base.Margin; set => base.Margin = value; }
		Padding IMetroComponent.Padding { get => base.Padding; set => base.Padding = value; }
		bool IMetroComponent.Visible { get => base.Visible; set => base.Visible = value; }

		/// <summary>
		/// The coordinate conversions and layout suspension forward to the base Control.
		/// </summary>
		Point IMetroComponent.PointToClient(Point a) => base.PointToClient(a);
		Point IMetroComponent.PointToScreen(Point a) => base.PointToScreen(a);
		Rectangle IMetroComponent.RectangleToClient(Rectangle a) => base.RectangleToClient(a);
		Rectangle IMetroComponent.RectangleToScreen(Rectangle a) => base.RectangleToScreen(a);
		void IMetroComponent.ResumeLayout() => base.ResumeLayout();
		void IMetroComponent.SuspendLayout() => base.SuspendLayout();

		#endregion IMetroComponent Members

		#region IMetroPosition Members

		/// <summary>
		/// Sealed so derived classes cannot bypass MetroPadding. Changing MetroPadding changes what
		/// the base treats as the default padding.
		/// </summary>
		protected sealed override Padding DefaultPadding => this._Padding.DefaultValue;

		int IMetroPosition.Bottom => base.Bottom;
		Rectangle IMetroPosition.Bounds { get { return base.Bounds; } set { base.Bounds = value; } }
		int IMetroPosition.Height { get => base.Height; set => base.Height = value; }
		int IMetroPosition.Left { get => base.Left; set => base.Left = value; }
		Point IMetroPosition.Location { get => base.Location; set => base.Location = value; }
		int IMetroPosition.Right => base.Right;
		Size IMetroPosition.Size { get => base.Size; set => base.Size = value; }
		int IMetroPosition.Top { get => base.Top; set => base.Top = value; }
		int IMetroPosition.Width { get => base.Width; set => base.Width = value; }

		#endregion IMetroPosition Members

		/// <summary>
		/// Called when theme changed.
		/// </summary>
		void IRelayThemeChanged.OnRelayThemeChanged()
		{
			// Only components that already exist are refreshed. The helper call that follows
			// always runs, even when neither the style nor the router has been created.
			if (this._Style != null)
			{
				this._Style.InvalidateTheme();
			}
			if (this._MessageRouter != null)
			{
				this._MessageRouter.OnRelayThemeChanged();
			}
			MetroToolStripHelper.OnRelayThemeChanged<MetroStatusStrip>(this);
		}
	}
}
