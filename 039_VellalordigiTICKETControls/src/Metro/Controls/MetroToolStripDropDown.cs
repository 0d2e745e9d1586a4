using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	/// <summary>
	/// <see cref="ToolStripDropDown"/> component, widthh Metro styles applied.
	/// </summary>
	[MetroStyleName("ToolStripDropDown")]
	internal class MetroToolStripDropDown : ToolStripDropDown, IMetroToolStripDropDown, IMetroRendered, IRelayThemeChanged
	{
		#region Fields

		private BorderColors _BorderColor;
		private MetroValueOrDefaultSlim<Padding> _BorderThickness;
		private bool _DisplayFocus;
		private Color _GripDarkColor;
		private Color _GripLightColor;
		private MessageRouter _MessageRouter;
		private MetroValueOrDefaultSlim<Padding> _Padding;
		private MetroStyle _Style;

		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MetroToolStripDropDown"/> class.
		/// </summary>
		public MetroToolStripDropDown()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets a value indicating how drop-down window border should be drawn when its drwan with Metro style.
		/// </summary>
		public BorderColors BorderColor
		{
			get { return this._BorderColor; }
			set
			{
				// Assignment goes through the shared comparer so that a value the comparer treats
				// as equal does not notify the style or cause a repaint.
				if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
				{
					this._BorderColor = value;
					this.OnBorderColorChanged(value);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets border thickness of this drop-down window when its drawn with Metro style.
		/// </summary>
		public Padding BorderThickness
		{
			get { return this._BorderThickness.Value; }
			set
			{
				// This marks the thickness as overridden before comparing, so even assigning the
				// value already in effect pins it, and later changes to MetroBorderThickness no
				// longer reach the rendered thickness.
				this._BorderThickness.OverridingValue();

				// The comparison is against the previous override, not the effective Value, so the
				// first assignment that equals the theme default raises no change notification.
				if (this._BorderThickness.OverrideValue != value)
				{
					this._BorderThickness.OverrideValue = value;
					this.OnBorderThicknessChanged(value);
				}
			}
		}
		
		/// <summary>
		/// Gets the value whether this <see cref="MetroToolStripDropDown"/> has focus.
		/// </summary>
		bool IMetroComponent.Focused
		{
			get { return this.Focused; }
		}

		/// <summary>
		/// Gets or sets default border thickness of this drop-down menu when its drawn with Metro style using theme.
		/// </summary>
		public Padding MetroBorderThickness
		{
			get { return this._BorderThickness.DefaultValue; }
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
		/// Gets or sets default padding of a <see cref="ToolStrip"/> item or object when its drawn with Metro style.
		/// </summary>
		public Padding MetroPadding
		{
			get { return this._Padding.DefaultValue; }
			set
			{
				if (this._Padding.DefaultValue != value)
				{
					this._Padding.DefaultValue = value;
					this.OnMetroPaddingChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets <see cref="IMetroComponent"/> that contains this <see cref="MetroToolStripDropDown"/> as a parent component.
		/// </summary>
		IMetroComponent IMetroComponent.MetroParent
		{
			get { return base.Parent as IMetroComponent; }
		}

		/// <summary>
		/// Gets a <see cref="MetroStyle"/> object that provides access to Metro theme of this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		MetroStyle IMetroComponent.Style
		{
			// Reading the style through the interface creates it on first use; after disposal
			// EnsureNotDisposed is reached first, so the style is not rebuilt for a disposed
			// control.
			get
			{
				this.EnsureStyle();
				return this.Style;
			}
		}
		
		/// <summary>
		/// Returns a <see cref="Rectangle"/> that represents specified portion of this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		/// <param name="portion">A portion of a component that its boundary will be returned.</param>
		/// <returns>A <see cref="Rectangle"/> containing the boundary of a specified portion of this <see cref="MetroToolStripDropDown"/>.</returns>
		Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
		{
			return this.GetBounds(portion);
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// The helper runs before the base measures, so any Metro sizing it applies is already
			// in place when the preferred size is computed.
			MetroToolStripHelper.OnGetPreferredSize(this);
			return base.GetPreferredSize(proposedSize);
		}
		
		/// <summary>
		/// Invalidates the specified region of the <see cref="MetroToolStripDropDown"/> by adding it to the existing update region of the control.
		/// </summary>
		/// <param name="r">The <see cref="Rectangle"/> to invalidate.</param>
		void IMetroComponent.Invalidate(Rectangle r)
		{
			this.Invalidate(r);
		}

		/// <summary>
		/// Invalidates the entire client area and immediately repaints all invalidated areas.
		/// </summary>
		void IMetroComponent.Invalidate()
		{
			this.Invalidate();
		}
		
		/// <summary>
		/// Renders this <see cref="MetroToolStripDropDown" />.
		/// </summary>
		void IMetroComponent.Render(Graphics graphics, bool renderBackground)
		{
			this.Render(graphics, renderBackground);
		}

		/// <summary>
		/// Renders a background of this <see cref="MetroToolStripDropDown" />.
		/// </summary>
		void IMetroComponent.RenderBackground(Graphics graphics)
		{
			this.RenderBackground(graphics);
		}
		
		/// <summary>
		/// Occurs when <see cref="ToolStrip"/> is finished rendering.
		/// </summary>
		public event EventHandler<MetroPaintEventArgs> CustomPaint;
		
		/// <summary>
		/// Occurs when this <see cref="ToolStrip"/>'s background is finished rendering.
		/// </summary>
		public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;
		
		/// <summary>
		/// Gets the <see cref="MessageRouter"/> object of this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		MessageRouter IMetroControl.MessageRouter
		{
			get { return this.MessageRouter; }
		}
		
		/// <summary>
		/// Gets the <see cref="IEnumerable&lt;IMetroComponent&gt;"/> that represents the control to renderer this one's child components.
		/// </summary>
		IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
		{
			// A drop-down draws no child renderers of its own, so callers always get an empty
			// sequence and never null.
			get { return Enumerable.Empty<IMetroComponent>(); }
		}

		/// <summary>
		/// Gets the actual back color of this <see cref="MetroToolStripDropDown"/> used in rendering.
		/// </summary>
		Color IMetroRendered.CurrentBackColor
		{
			get { return MetroToolStripHelper.GetCurrentBackColor(this); }
		}

		/// <summary>
		/// Gets the actual border color of this <see cref="MetroToolStripDropDown"/> used in rendering.
		/// </summary>
		BorderColors IMetroRendered.CurrentBorderColor
		{
			get { return MetroToolStripHelper.GetCurrentBorderColor(this); }
		}

		/// <summary>
		/// Gets the actual border thickness of this <see cref="MetroToolStripDropDown"/> used in rendering.
		/// </summary>
		Padding IMetroRendered.CurrentBorderThickness
		{
			get { return MetroToolStripHelper.GetCurrentBorderThickness(this); }
		}

		/// <summary>
		/// Gets the actual fore color of this <see cref="MetroToolStripDropDown"/> used in rendering.
		/// </summary>
		Color IMetroRendered.CurrentForeColor
		{
			get { return MetroToolStripHelper.GetCurrentForeColor(this); }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether items should be displayed with focused impression.
		/// </summary>
		public bool DisplayFocus
		{
			get { return this._DisplayFocus; }
			set
			{
				if (this._DisplayFocus != value)
				{
					this._DisplayFocus = value;
					this.OnDisplayFocusChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a dark color for grip of this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		public Color GripDarkColor
		{
			get { return this._GripDarkColor; }
			set
			{
				// Grip colors use the shared Color comparer rather than ==, keeping equality
				// consistent with the other Metro properties.
				if (!MetroComparerProvider<Color>.Default.Equals(this._GripDarkColor, value))
				{
					this._GripDarkColor = value;
					this.OnGripDarkColorChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a light color for grip of this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		public Color GripLightColor
		{
			get { return this._GripLightColor; }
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
		/// Gets default padding of a <see cref="ToolStrip"/> item or object when its drawn with Metro style.
		/// </summary>
		protected sealed override Padding DefaultPadding
		{
			// DefaultPadding is the Metro default and not the effective padding, so what the base
			// class treats as its default tracks MetroPadding; it is sealed so a subclass cannot
			// break that link.
			get { return this._Padding.DefaultValue; }
		}
		
		/// <summary>
		/// Gets the <see cref="MessageRouter"/> object of this <see cref="MetroToolStripDropDown"/>.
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
		/// Gets the <see cref="MetroStyle"/> object associated with this <see cref="MetroToolStripDropDown"/> object which provides access to Metro style.
		/// </summary>
		private MetroStyle Style
		{
			get
			{
				this.EnsureStyle();
				return this._Style;
			}
		}

		/// <summary>
		/// Processes a notification from <see cref="ThemeProvider"/>.
		/// </summary>
		void IRelayThemeChanged.OnRelayThemeChanged()
		{
			// Only objects that already exist are notified; using the Style or MessageRouter
			// properties here would create them just to invalidate them.
			if (this._Style != null)
			{
				this._Style.InvalidateTheme();
			}

			if (this._MessageRouter != null)
			{
				this._MessageRouter.OnRelayThemeChanged();
			}

			// The helper runs last, after the style has dropped its cached theme and the router
			// has been told, so whatever it reads comes from the new theme.
			MetroToolStripHelper.OnRelayThemeChanged(this);
		}

		/// <summary>
		/// Prepares a <see cref="MessageRouter"/> for this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		private void EnsureMessageRouter()
		{
			this.EnsureNotDisposed();

			if (this._MessageRouter == null)
			{
				// The disposed check runs on every call, but the disposing check only matters when
				// a new router would be created, so a live router is still returned while disposal
				// is in progress.
				this.EnsureNotDisposing();
				// The router is given base.WndProc, not this.WndProc, so it can forward a message
				// to the default handling without re-entering the override and looping back into
				// itself.
				this._MessageRouter = new MessageRouter(base.WndProc);
			}
		}

		/// <summary>
		/// Prepares a <see cref="MetroStyle"/> object if its null.
		/// </summary>
		private void EnsureStyle()
		{
			this.EnsureNotDisposed();

			if (this._Style == null)
			{
				this._Style = new MetroStyle(this);
			}
		}

		/// <summary>
		/// Returns the boundary of a specified portion of this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		internal Rectangle GetBounds(MetroBoundsPortion portion)
		{
			return MetroToolStripHelper.GetBounds(this, portion);
		}

		/// <summary>
		/// Performs initialization for this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		private void InitializeComponent()
		{
			MetroToolStripHelper.InitializeComponent(this);
			this.EnsureMessageRouter();
		}
		
		/// <summary>
		/// Notifies the style that the border color has changed.
		/// </summary>
		protected virtual void OnBorderColorChanged(BorderColors value)
		{
			// Border changes are forwarded to the style, which is created on demand if it does not
			// exist yet.
			this.Style.OnBorderColorChanged(value);
		}

		/// <summary>
		/// Notifies the style that the border thickness has changed.
		/// </summary>
		protected virtual void OnBorderThicknessChanged(Padding value)
		{
			this.Style.OnBorderThicknessChanged(value);
		}
		
		/// <summary>
		/// Raises the <see cref="CustomPaint" /> event.
		/// </summary>
		protected virtual void OnCustomPaint(MetroPaintEventArgs e)
		{
			// The delegate is copied into a local so that a handler removed on another thread
			// between the null check and the call cannot cause a null invocation.
			var customPaint = this.CustomPaint;

			if (customPaint != null)
			{
				customPaint(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="CustomPaintBackground" /> event.
		/// </summary>
		protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
		{
			// The same local copy protects the background event against a concurrent unsubscribe.
			var customPaintBackground = this.CustomPaintBackground;

			if (customPaintBackground != null)
			{
				customPaintBackground(this, e);
			}
		}

		/// <summary>
		/// Notifies the style that the focus display has changed.
		/// </summary>
		protected virtual void OnDisplayFocusChanged()
		{
			this.Style.OnDisplayFocusChanged();
		}

		/// <summary>
		/// Raises the <see cref="ToolStripDropDown.EnabledChanged" /> event.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// Here the order is reversed: the base updates Enabled and raises the event first, and
			// only then does the helper react to the new state.
			base.OnEnabledChanged(e);

			MetroToolStripHelper.OnEnabledChanged(this, e);
		}
		
		/// <summary>
		/// Repaints the control after the dark grip color has changed.
		/// </summary>
		protected virtual void OnGripDarkColorChanged()
		{
			// A grip color only affects drawing, so a repaint is enough and no layout is needed.
			this.Invalidate();
		}

		/// <summary>
		/// Repaints the control after the light grip color has changed.
		/// </summary>
		protected virtual void OnGripLightColorChanged()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Applies a changed default border thickness unless it is overridden.
		/// </summary>
		protected virtual void OnMetroBorderThicknessChanged(Padding value)
		{
			// A new theme default only matters while no explicit BorderThickness has been set;
			// once overridden, the override wins and this change is not passed on.
			if (!this._BorderThickness.ValueOverrided)
			{
				this.OnBorderThicknessChanged(value);
			}
		}

		/// <summary>
		/// Applies a changed default padding unless it is overridden.
		/// </summary>
		protected virtual void OnMetroPaddingChanged()
		{
			// Padding follows the same rule: a new default raises PaddingChanged only while the
			// padding is not overridden, so layout is not redone for a value that has no effect.
			if (!this._Padding.ValueOverrided)
			{
				OnPaddingChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Raises the <see cref="ToolStripDropDown.MouseDown" /> event.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The helper sees mouse input before the base handler raises the public event, so
			// Metro state is current for subscribers; the same order holds for enter, leave and
			// up.
			MetroToolStripHelper.OnMouseDown(this, e);
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Raises the <see cref="ToolStripDropDown.MouseEnter" /> event.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			MetroToolStripHelper.OnMouseEnter(this, e);
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Raises the <see cref="ToolStripDropDown.MouseLeave" /> event.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			MetroToolStripHelper.OnMouseLeave(this, e);
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Raises the <see cref="ToolStripDropDown.MouseUp" /> event.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			MetroToolStripHelper.OnMouseUp(this, e);
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Applies a new renderer to this <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		protected virtual void OnRendererChanged(ToolStripRenderer oldValue, ToolStripRenderer newValue)
		{
			// The new renderer is applied by assignment, so it takes effect through the base
			// Renderer setter and whatever that setter triggers.
			this.Renderer = newValue;
		}
		
		/// <summary>
		/// Renders a <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		protected void Render(Graphics graphics, bool renderBackground)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Renders a background of <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		protected void RenderBackground(Graphics graphics)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Updates a ToolTip.
		/// </summary>
		internal void UpdateToolTip(ToolStripItem item)
		{
			MetroToolStripHelper.UpdateToolTip(this, item);
		}

		/// <summary>
		/// Sends the specified message to the default window procedure of <see cref="MetroToolStripDropDown"/>.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// A null router means either disposal has already run or a message arrived before
			// InitializeComponent created one; in both cases the message goes straight to the base
			// window procedure, so this must never create the router lazily.
			if (this._MessageRouter != null)
			{
				this._MessageRouter.RouteMessage(ref m);
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.ToolStripDropDown"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The exchange detaches the router before it is disposed, so a message arriving
				// during or after disposal sees null and takes the base path in WndProc instead of
				// reaching a disposed router; a null result is allowed, since a using block skips
				// Dispose on null.
				using (Interlocked.Exchange(ref this._MessageRouter, null))
				{ }
			}

			base.Dispose(disposing);
		}
		
		#region IMetroToolStripDropDown Implementation

		/// <summary>
		/// Members in this region only forward to the base control so that Metro helpers can use
		/// this control through its interfaces.
		/// </summary>
		bool IMetroToolStripDropDown.AllowTransparency
		{
			get { return base.AllowTransparency; }
			set { base.AllowTransparency = value; }
		}

		bool IMetroToolStripDropDown.AutoClose
		{
			get { return this.AutoClose; }
			set { this.AutoClose = value; }
		}

		bool IMetroToolStripDropDown.DropShadowEnabled
		{
			get { return base.DropShadowEnabled; }
			set { base.DropShadowEnabled = value; }
		}

		bool IMetroToolStripDropDown.IsAutoGenerated
		{
			get { return base.IsAutoGenerated; }
		}

		double IMetroToolStripDropDown.Opacity
		{
			get { return base.Opacity; }
			set { base.Opacity = value; }
		}

		ToolStripItem IMetroToolStripDropDown.OwnerItem
		{
			get { return base.OwnerItem; }
			set { base.OwnerItem = value; }
		}

		bool IMetroToolStripDropDown.TopLevel
		{
			get { return base.TopLevel; }
			set { base.TopLevel = value; }
		}

		bool IMetroToolStrip.AllowItemReorder
		{
			get { return base.AllowItemReorder; }
			set { base.AllowItemReorder = value; }
		}

		bool IMetroToolStrip.AllowMerge
		{
			get { return base.AllowMerge; }
			set { base.AllowMerge = value; }
		}

		bool IMetroToolStrip.CanOverflow
		{
			get { return base.CanOverflow; }
			set { base.CanOverflow = value; }
		}

		Padding IMetroToolStrip.GripMargin
		{
			get { return this.GripMargin; }
			set { this.GripMargin = value; }
		}

		Rectangle IMetroToolStrip.GripRectangle
		{
			get { return this.GripRectangle; }
		}

		ToolStripGripStyle IMetroToolStrip.GripStyle
		{
			get { return this.GripStyle; }
			set { this.GripStyle = value; }
		}

		ImageList IMetroToolStrip.ImageList
		{
			get { return base.ImageList; }
			set { base.ImageList = value; }
		}

		Size IMetroToolStrip.ImageScalingSize
		{
			get { return base.ImageScalingSize; }
			set { base.ImageScalingSize = value; }
		}

		bool IMetroToolStrip.IsDropDown
		{
			get { return this.IsDropDown; }
		}

		ToolStripLayoutStyle IMetroToolStrip.LayoutStyle
		{
			get { return this.LayoutStyle; }
			set { this.LayoutStyle = value; }
		}

		Orientation IMetroToolStrip.Orientation
		{
			get { return this.Orientation; }
		}

		ToolStripOverflowButton IMetroToolStrip.OverflowButton
		{
			get { return this.OverflowButton; }
		}

		ToolStripRenderer IMetroToolStrip.Renderer
		{
			get { return base.Renderer; }
			set { base.Renderer = value; }
		}

		ToolStripRenderMode IMetroToolStrip.RenderMode
		{
			get { return this.RenderMode; }
			set { this.RenderMode = value; }
		}

		bool IMetroToolStrip.ShowItemToolTips
		{
			get { return base.ShowItemToolTips; }
			set { base.ShowItemToolTips = value; }
		}

		bool IMetroToolStrip.Stretch
		{
			get { return this.Stretch; }
			set { this.Stretch = value; }
		}

		Size IMetroScrollableControl.AutoScrollMargin
		{
			get { return this.AutoScrollMargin; }
			set { this.AutoScrollMargin = value; }
		}

		Size IMetroScrollableControl.AutoScrollMinSize
		{
			get { return this.AutoScrollMinSize; }
			set { this.AutoScrollMinSize = value; }
		}

		Point IMetroScrollableControl.AutoScrollPosition
		{
			get { return this.AutoScrollPosition; }
			set { this.AutoScrollPosition = value; }
		}

		ScrollableControl.DockPaddingEdges IMetroScrollableControl.DockPadding
		{
			get { return this.DockPadding; }
		}

		HScrollProperties IMetroScrollableControl.HorizontalScroll
		{
			get { return this.HorizontalScroll; }
		}

		VScrollProperties IMetroScrollableControl.VerticalScroll
		{
			get { return this.VerticalScroll; }
		}

		bool IMetroControl.CanFocus
		{
			get { return base.CanFocus; }
		}

		bool IMetroControl.CanSelect
		{
			get { return base.CanSelect; }
		}

		bool IMetroControl.Capture
		{
			get { return base.Capture; }
		}

		bool IMetroControl.CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

		Rectangle IMetroControl.ClientRectangle
		{
			get { return base.ClientRectangle; }
		}

		Size IMetroControl.ClientSize
		{
			get { return base.ClientSize; }
			set { base.ClientSize = value; }
		}

		IContainer IMetroControl.Container
		{
			get { return base.Container; }
		}
		
		bool IMetroControl.ContainsFocus
		{
			get { return base.ContainsFocus; }
		}

		ContextMenu IMetroControl.ContextMenu
		{
			get { return base.ContextMenu; }
			set { base.ContextMenu = value; }
		}

		ContextMenuStrip IMetroControl.ContextMenuStrip
		{
			get { return base.ContextMenuStrip; }
			set { base.ContextMenuStrip = value; }
		}

		Control.ControlCollection IMetroControl.Controls
		{
			get { return base.Controls; }
		}

		bool IMetroControl.Created
		{
			get { return base.Created; }
		}

		bool IMetroControl.Disposing
		{
			get { return base.Disposing; }
		}

		bool IMetroControl.HasChildren
		{
			get { return base.HasChildren; }
		}

		bool IMetroControl.IsHandleCreated
		{
			get { return base.IsHandleCreated; }
		}

		string IMetroControl.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		Control IMetroControl.Parent
		{
			get { return base.Parent; }
			set { base.Parent = value; }
		}

		Size IMetroControl.PreferredSize
		{
			get { return base.PreferredSize; }
		}

		Region IMetroControl.Region
		{
			get { return base.Region; }
			set { base.Region = value; }
		}

		int IMetroControl.TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}

		bool IMetroControl.TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}
		
		object IMetroControl.Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}
		
		bool IMetroControl.UseWaitCursor
		{
			get { return base.UseWaitCursor; }
			set { base.UseWaitCursor = value; }
		}
				
		event EventHandler IMetroComponent.VisibleChanged
		{
			add { base.VisibleChanged += value; }
			remove { base.VisibleChanged -= value; }
		}

		Color IMetroComponent.BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		
		bool IMetroComponent.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}
		
		Color IMetroComponent.ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		
		bool IMetroComponent.IsDisposed
		{
			get { return base.IsDisposed; }
		}

		Padding IMetroComponent.Margin
		{
			get { return base.Margin; }
			set { base.Margin = value; }
		}

		Padding IMetroComponent.Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		bool IMetroComponent.Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}
		
		Point IMetroComponent.PointToClient(Point a)
		{
			return base.PointToClient(a);
		}

		Point IMetroComponent.PointToScreen(Point a)
		{
			return base.PointToScreen(a);
		}

		Rectangle IMetroComponent.RectangleToClient(Rectangle a)
		{
			return base.RectangleToClient(a);
		}

		Rectangle IMetroComponent.RectangleToScreen(Rectangle a)
		{
			return base.RectangleToScreen(a);
		}

		void IMetroComponent.ResumeLayout()
		{
			base.ResumeLayout();
		}

		void IMetroComponent.SuspendLayout()
		{
			base.SuspendLayout();
		}

		int IMetroPosition.Bottom
		{
			get { return base.Bottom; }
		}

		/// <summary>
		/// Bounds can only be set through this interface; callers read position through the
		/// separate edge and size members.
		/// </summary>
		Rectangle IMetroPosition.Bounds
		{
			get { return base.Bounds; }
			set { base.Bounds = value; }
		}

		int IMetroPosition.Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}

		int IMetroPosition.Left
		{
			get { return base.Left; }
			set { base.Left = value; }
		}

		Point IMetroPosition.Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}

		int IMetroPosition.Right
		{
			get { return base.Right; }
		}

		Size IMetroPosition.Size
		{
			get { return base.Size; }
			set { base.Size = value; }
		}

		int IMetroPosition.Top
		{
			get { return base.Top; }
			set { base.Top = value; }
		}

		int IMetroPosition.Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		#endregion
	}
}
