using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName( "MenuStrip" )]
    /// <summary>
    /// Class MetroMenuStrip.
    /// </summary>
    internal class MetroMenuStrip : MenuStrip, IMetroMenuStrip, IRelayThemeChanged
    {
        /// <summary>
        /// The border color.
        /// </summary>
        private BorderColors _BorderColor;

        /// <summary>
        /// The border thickness.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;

        /// <summary>
        /// Should display focus rectangle.
        /// </summary>
        private bool _DisplayFocus;

        /// <summary>
        /// The grip dark color.
        /// </summary>
        private Color _GripDarkColor;

        /// <summary>
        /// The grip light color.
        /// </summary>
        private Color _GripLightColor;

        /// <summary>
        /// The message router.
        /// </summary>
        private MessageRouter _MessageRouter;

        /// <summary>
        /// The padding.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;

        /// <summary>
        /// The theme.
        /// </summary>
        private MetroStyle _Style;

        /// <summary>
        /// Gets the default padding.
        /// </summary>
        /// <returns>The default Metro Padding.</returns>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                // Sealed, so the value the base control treats as its default padding always
                // follows MetroPadding and a subclass cannot make the two disagree.
                return _Padding.DefaultValue;
            }
        }

        /// <summary>
        /// Gets the message router.
        /// </summary>
        /// <value>The message router.</value>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                // Goes through the same checks as construction, so reading the router after
                // disposal fails rather than returning a cleared field.
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>The style.</value>
        private MetroStyle Style
        {
            get
            {
                // Lazily created, so the first read of Style inside a change notification is what
                // builds the style object.
                this.EnsureStyle();
                return _Style;

            }
        }

        /// <summary>
        /// Initializes a new instance of the MetroMenuStrip.
        /// </summary>
        public MetroMenuStrip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        public BorderColors BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                // The comparer decides equality, and only a real change notifies the style.
                // Setting the same colours again does nothing.
                if( !MetroComparerProvider<BorderColors>.Default.Equals( _BorderColor, value ) )
                {
                    _BorderColor = value;
                    OnBorderColorChanged( value );
                }
            }
        }

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        /// <value>The border thickness.</value>
        public Padding BorderThickness
        {
            get
            {
                // Returns the effective value, which is the override when one is set and otherwise
                // the default from MetroBorderThickness.
                return _BorderThickness.Value;
            }
            set
            {
                // OverridingValue runs before the comparison and even when the value is unchanged.
                // Assigning BorderThickness, even to its current value, therefore still goes
                // through the override path, and later MetroBorderThickness changes stop affecting
                // the effective value.
                _BorderThickness.OverridingValue();
                // 值改变
                if( _BorderThickness.OverrideValue != value )
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged( value );
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has input focus.
        /// </summary>
        /// <value><c>true</c> if this instance has input focus; otherwise, <c>false</c>.</value>
        bool IMetroComponent.Focused
        {
            get
            {
                // Inside this class the simple name Focused binds to Control.Focused, not to this
                // explicit interface member, so this does not recurse.
                return Focused;
            }
        }

        /// <summary>
        /// Gets or sets the metro border thickness.
        /// </summary>
        /// <value>The metro border thickness.</value>
        public Padding MetroBorderThickness
        {
            get
            {
                // Returns the default layer only. BorderThickness may differ from this once it has
                // been overridden.
                return _BorderThickness.DefaultValue;
            }
            set
            {
                // 值改变
                if( _BorderThickness.DefaultValue != value )
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged( value );
                }
            }
        }

        /// <summary>
        /// Gets or sets the metro padding.
        /// </summary>
        /// <value>The metro padding.</value>
        public Padding MetroPadding
        {
            get
            {
                // Returns the stored default, which DefaultPadding also reports.
                return _Padding.DefaultValue;
            }
            set
            {
                // 设置
                if( _Padding.DefaultValue != value )
                {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }

        /// <summary>
        /// Gets the MetroParent.
        /// </summary>
        /// <value>The MetroParent.</value>
        IMetroComponent IMetroComponent.MetroParent
        {
            get
            {
                // Null when there is no parent or when the parent does not implement
                // IMetroComponent.
                return Parent as IMetroComponent;
            }
        }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>The style.</value>
        MetroStyle IMetroComponent.Style
        {
            get
            {
                EnsureStyle();
                return Style;
            }
        }

        #region IMetroComponent Members

        /// <summary>
        /// Gets the bounds of the specified portion.
        /// </summary>
        /// <param name="portion">The portion of the bounds.</param>
        /// <returns>A <see cref="T:System.Drawing.Rectangle"/> that represents the bounds of the specified portion.</returns>
        Rectangle IMetroComponent.GetBounds( MetroBoundsPortion portion )
        {
            return GetBounds( portion );
        }

        #endregion

        #region IMetroComponent Members

        /// <summary>
        /// Retrieves the size of a rectangular area into which a control can be fitted.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for a control.</param>
        /// <returns>
        /// An ordered pair of type <see cref="T:System.Drawing.Size"/> representing the width and height of a rectangle.
        /// </returns>
        public override Size GetPreferredSize( Size proposedSize )
        {
            // The helper runs before the base layout calculation, so any state it updates is
            // already in place when the base size is measured.
            MetroToolStripHelper.OnGetPreferredSize( this );
            return base.GetPreferredSize( proposedSize );
        }

        /// <summary>
        /// Invalidates a specific region of the control and causes a paint message to be sent to the control.
        /// </summary>
        /// <param name="r">A <see cref="T:System.Drawing.Rectangle"/> that represents the region to invalidate.</param>
        void IMetroComponent.Invalidate( Rectangle r )
        {
            base.Invalidate( r );
        }

        /// <summary>
        /// Invalidates the entire surface of the control and causes the control to be redrawn.
        /// </summary>
        void IMetroComponent.Invalidate()
        {
            base.Invalidate();
        }

        #endregion

        #region IMetroComponent Members

        /// <summary>
        /// Renders the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="renderBackground">if set to <c>true</c> [display background].</param>
        void IMetroComponent.Render( Graphics graphics, bool renderBackground )
        {
            Render( graphics, renderBackground );
        }

        /// <summary>
        /// Renders the background.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        void IMetroComponent.RenderBackground( Graphics graphics )
        {
            RenderBackground( graphics );
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires after this control is being painted.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        /// <summary>
        /// Fires after this control is being painted background.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        #endregion

        #region IMetroControl Members

        /// <summary>
        /// Gets the metro message router.
        /// </summary>
        /// <value>The message router.</value>
        MessageRouter IMetroControl.MessageRouter
        {
            get
            {
                return MessageRouter;
            }
        }

        #endregion

        #region IMetroRendered Members

        /// <summary>
        /// Gets the child renderers.
        /// </summary>
        /// <value>The child renderers.</value>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                // This strip reports no child renderers, so callers walking the render tree stop
                // here.
                return Enumerable.Empty<IMetroComponent>();
            }
        }

        /// <summary>
        /// Gets the current background color.
        /// </summary>
        /// <value>The color of the current background.</value>
        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                // The current colours and thickness are resolved by the helper on each read rather
                // than cached in this class.
                return MetroToolStripHelper.GetCurrentBackColor( this );
            }
        }

        /// <summary>
        /// Gets the current color of the border.
        /// </summary>
        /// <value>The color of the current border.</value>
        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                return MetroToolStripHelper.GetCurrentBorderColor( this );
            }
        }

        /// <summary>
        /// Gets the current border thickness.
        /// </summary>
        /// <value>The current border thickness.</value>
        Padding IMetroRendered.CurrentBorderThickness
        {
            get
            {
                return MetroToolStripHelper.GetCurrentBorderThickness( this );
            }
        }

        /// <summary>
        /// Gets the current foreground color.
        /// </summary>
        /// <value>The color of the current foreground.</value>
        Color IMetroRendered.CurrentForeColor
        {
            get
            {
                return MetroToolStripHelper.GetCurrentForeColor( this );
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether focus rectangle is displayed.
        /// </summary>
        /// <value><c>true</c> if focus rectangle is displayed; otherwise, <c>false</c>.</value>
        public bool DisplayFocus
        {
            get
            {
                return _DisplayFocus;
            }
            set
            {
                // Notification happens only on an actual change, so repeated assignment of the
                // same flag does not touch the style.
                if( _DisplayFocus != value )
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the grip dark.
        /// </summary>
        /// <value>The color of the grip dark.</value>
        public Color GripDarkColor
        {
            get
            {
                return _GripDarkColor;
            }
            set
            {
                // A grip colour change only repaints and is not forwarded to the style.
                if( !MetroComparerProvider<Color>.Default.Equals( _GripDarkColor, value ) )
                {
                    _GripDarkColor = value;
                    OnGripDarkColorChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the grip light.
        /// </summary>
        /// <value>The color of the grip light.</value>
        public Color GripLightColor
        {
            get
            {
                return _GripLightColor;
            }
            set
            {
                if( !MetroComparerProvider<Color>.Default.Equals( _GripLightColor, value ) )
                {
                    _GripLightColor = value;
                    OnGripLightColorChanged();
                }
            }
        }

        #endregion

        #region IRelayThemeChanged Members

        /// <summary>
        /// Called when [relay theme changed].
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only objects that were already created are notified. A theme change never forces the
            // style or router into existence, and it stays safe after Dispose has cleared the
            // router. The helper is notified last, after the style and router have dropped their
            // theme state.
            if( _Style != null )
            {
                _Style.InvalidateTheme();
            }
            if( _MessageRouter != null )
            {
                _MessageRouter.OnRelayThemeChanged();
            }
            MetroToolStripHelper.OnRelayThemeChanged( this );
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ensures the message router.
        /// </summary>
        private void EnsureMessageRouter()
        {
            // The disposed check runs on every access, including when the router already exists.
            // The disposing check runs only when a new router would be created, so an existing
            // router can still be read while Dispose is in progress.
            this.EnsureNotDisposed();
            if( _MessageRouter == null )
            {
                this.EnsureNotDisposing();
                // The delegate is built from base.WndProc, so it binds to the ToolStrip
                // implementation and is not dispatched virtually. The router can therefore hand
                // messages on without re-entering this class's WndProc override, which would loop
                // back into the router.
                _MessageRouter = new MessageRouter( base.WndProc );
            }
        }

        /// <summary>
        /// Ensures the style.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if( _Style == null )
            {
                // The style is created on first use, not in the constructor, and receives this
                // control. Unlike the router, no disposing check is made here, only the disposed
                // check.
                _Style = new MetroStyle( this );
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The get bounds.
        /// </summary>
        /// <param name="portion">The portion.</param>
        /// <returns>The <see cref="Rectangle"/>.</returns>
        internal Rectangle GetBounds( MetroBoundsPortion portion )
        {
            // Bounds for each portion are computed by the helper. The explicit interface member
            // forwards here.
            return MetroToolStripHelper.GetBounds( this, portion );
        }

        /// <summary>
        /// Helper setup runs before the router exists. Creating the router here means messages are
        /// routed from the end of construction onward, rather than waiting for the first
        /// MessageRouter access.
        /// </summary>
        private void InitializeComponent()
        {
            MetroToolStripHelper.InitializeComponent( this );
            this.EnsureMessageRouter();
        }

        /// <summary>
        /// Called when the border color changed.
        /// </summary>
        /// <param name="value">The value.</param>
        protected virtual void OnBorderColorChanged( BorderColors value )
        {
            // Reading Style creates the style on first use, so this call can throw once the
            // control is disposed.
            Style.OnBorderColorChanged( value );
        }

        /// <summary>
        /// Called when the border thickness changed.
        /// </summary>
        /// <param name="value">The value.</param>
        protected virtual void OnBorderThicknessChanged( Padding value )
        {
            Style.OnBorderThicknessChanged( value );
        }

        /// <summary>
        /// Called when [custom paint].
        /// </summary>
        /// <param name="e">The <see cref="MetroPaintEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCustomPaint( MetroPaintEventArgs e )
        {
            // The delegate is copied first so an unsubscribe between the null check and the call
            // cannot leave a null handler being invoked.
            EventHandler<MetroPaintEventArgs> handler = CustomPaint;
            if( handler != null )
            {
                handler( this, e );
            }
        }

        /// <summary>
        /// Called when [custom paint background].
        /// </summary>
        /// <param name="e">The <see cref="MetroPaintEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCustomPaintBackground( MetroPaintEventArgs e )
        {
            // Same local copy as in OnCustomPaint, for the same reason.
            EventHandler<MetroPaintEventArgs> handler = CustomPaintBackground;
            if( handler != null )
            {
                handler( this, e );
            }
        }

        /// <summary>
        /// Called when the display focus changed.
        /// </summary>
        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged( EventArgs e )
        {
            // Unlike the mouse handlers, base runs first here, so EnabledChanged subscribers run
            // before the helper reacts.
            base.OnEnabledChanged( e );
            MetroToolStripHelper.OnEnabledChanged( this, e );
        }

        /// <summary>
        /// Called when [grip dark color changed].
        /// </summary>
        protected virtual void OnGripDarkColorChanged()
        {
            // Full invalidation, because the grip colours are not tied to a known region.
            base.Invalidate();
        }

        /// <summary>
        /// Called when [grip light color changed].
        /// </summary>
        protected virtual void OnGripLightColorChanged()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Called when the metro border thickness changed.
        /// </summary>
        /// <param name="value">The value.</param>
        protected virtual void OnMetroBorderThicknessChanged( Padding value )
        {
            // A new default changes the effective thickness only while no override is set. With an
            // override in place the visible value stays the same, so no change is raised.
            if( !_BorderThickness.ValueOverrided )
            {
                OnBorderThicknessChanged( value );
            }
        }

        /// <summary>
        /// Called when the metro padding changed.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            // Same rule as the border thickness: the padding change is raised only while the
            // default is the value in effect.
            if( !_Padding.ValueOverrided )
            {
                OnPaddingChanged( EventArgs.Empty );
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown( MouseEventArgs e )
        {
            // The helper updates its state before base raises MouseDown, so subscribers see the
            // updated state. The other mouse overrides follow the same order.
            MetroToolStripHelper.OnMouseDown( this, e );
            base.OnMouseDown( e );
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseEnter"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnMouseEnter( EventArgs e )
        {
            MetroToolStripHelper.OnMouseEnter( this, e );
            base.OnMouseEnter( e );
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseLeave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave( EventArgs e )
        {
            MetroToolStripHelper.OnMouseLeave( this, e );
            base.OnMouseLeave( e );
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp( MouseEventArgs e )
        {
            MetroToolStripHelper.OnMouseUp( this, e );
            base.OnMouseUp( e );
        }

        /// <summary>
        /// Called when the renderer changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnRendererChanged( ToolStripRenderer oldValue, ToolStripRenderer newValue )
        {
            // Hands the new renderer to the base ToolStrip. The old value is not used.
            base.Renderer = newValue;
        }

        /// <summary>
        /// Renders the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="renderBackground">if set to <c>true</c> [display background].</param>
        protected void Render( Graphics graphics, bool renderBackground )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Renders the background.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        protected void RenderBackground( Graphics graphics )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The force update tooltip.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        internal void UpdateToolTip( ToolStripItem item )
        {
            // Forwards to the helper so tooltip updates share the helper's handling for every
            // strip.
            MetroToolStripHelper.UpdateToolTip( this, item );
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"/> to process.</param>
        protected override void WndProc( ref Message m )
        {
            // The router is created in the constructor, so this branch normally routes every
            // message. The base path covers messages that arrive while the router is still null,
            // such as during base construction or after Dispose has cleared the field. Any message
            // seen here therefore reaches ToolStrip's own handling exactly once.
            if( _MessageRouter != null )
            {
                _MessageRouter.RouteMessage( ref m );
            }
            else
            {
                base.WndProc( ref m );
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose( bool disposing )
        {
            // Clean up any components being used.
            if( disposing )
            {
                // Interlocked.Exchange reads the router and clears the field in one step, so
                // WndProc falls back to base handling for any message that follows. A using block
                // on a null reference does nothing, so a second Dispose call is harmless here. The
                // router is released before base.Dispose runs, so messages raised during base
                // teardown go straight to ToolStrip.
                using( Interlocked.Exchange( ref _MessageRouter, null ) )
                {
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region MenuStrip Members

        /// <summary>
        /// Explicit members in this and the following regions forward to base so that interface
        /// callers reach the MenuStrip and ToolStrip implementations directly.
        /// </summary>
        ToolStripMenuItem IMetroMenuStrip.MdiWindowListItem
        {
            get
            {
                return base.MdiWindowListItem;
            }
            set
            {
                base.MdiWindowListItem = value;
            }
        }

        #endregion

        #region ToolStrip Members

        bool IMetroToolStrip.AllowItemReorder
        {
            get
            {
                return base.AllowItemReorder;
            }
            set
            {
                base.AllowItemReorder = value;
            }
        }

        bool IMetroToolStrip.AllowMerge
        {
            get
            {
                return base.AllowMerge;
            }
            set
            {
                base.AllowMerge = value;
            }
        }

        bool IMetroToolStrip.CanOverflow
        {
            get
            {
                return base.CanOverflow;
            }
            set
            {
                base.CanOverflow = value;
            }
        }

        Padding IMetroToolStrip.GripMargin
        {
            get
            {
                return base.GripMargin;
            }
            set
            {
                base.GripMargin = value;
            }
        }

        Rectangle IMetroToolStrip.GripRectangle
        {
            get
            {
                return base.GripRectangle;
            }
        }

        ToolStripGripStyle IMetroToolStrip.GripStyle
        {
            get
            {
                return base.GripStyle;
            }
            set
            {
                base.GripStyle = value;
            }
        }

        ImageList IMetroToolStrip.ImageList
        {
            get
            {
                return base.ImageList;
            }
            set
            {
                base.ImageList = value;
            }
        }

        Size IMetroToolStrip.ImageScalingSize
        {
            get
            {
                return base.ImageScalingSize;
            }
            set
            {
                base.ImageScalingSize = value;
            }
        }

        bool IMetroToolStrip.IsDropDown
        {
            get
            {
                return base.IsDropDown;
            }
        }

        ToolStripLayoutStyle IMetroToolStrip.LayoutStyle
        {
            get
            {
                return base.LayoutStyle;
            }
            set
            {
                base.LayoutStyle = value;
            }
        }

        Orientation IMetroToolStrip.Orientation
        {
            get
            {
                return base.Orientation;
            }
        }

        ToolStripOverflowButton IMetroToolStrip.OverflowButton
        {
            get
            {
                return base.OverflowButton;
            }
        }

        ToolStripRenderer IMetroToolStrip.Renderer
        {
            get
            {
                return base.Renderer;
            }
            set
            {
                base.Renderer = value;
            }
        }

        ToolStripRenderMode IMetroToolStrip.RenderMode
        {
            get
            {
                return base.RenderMode;
            }
            set
            {
                base.RenderMode = value;
            }
        }

        bool IMetroToolStrip.ShowItemToolTips
        {
            get
            {
                return base.ShowItemToolTips;
            }
            set
            {
                base.ShowItemToolTips = value;
            }
        }

        bool IMetroToolStrip.Stretch
        {
            get
            {
                return base.Stretch;
            }
            set
            {
                base.Stretch = value;
            }
        }

        #endregion

        #region ScrollableControl Members

        Size IMetroScrollableControl.AutoScrollMargin
        {
            get
            {
                return base.AutoScrollMargin;
            }
            set
            {
                base.AutoScrollMargin = value;
            }
        }

        Size IMetroScrollableControl.AutoScrollMinSize
        {
            get
            {
                return base.AutoScrollMinSize;
            }
            set
            {
                base.AutoScrollMinSize = value;
            }
        }

        Point IMetroScrollableControl.AutoScrollPosition
        {
            get
            {
                return base.AutoScrollPosition;
            }
            set
            {
                base.AutoScrollPosition = value;
            }
        }

        ScrollableControl.DockPaddingEdges IMetroScrollableControl.DockPadding
        {
            get
            {
                return base.DockPadding;
            }
        }

        HScrollProperties IMetroScrollableControl.HorizontalScroll
        {
            get
            {
                return base.HorizontalScroll;
            }
        }

        VScrollProperties IMetroScrollableControl.VerticalScroll
        {
            get
            {
                return base.VerticalScroll;
            }
        }

        #endregion

        #region Control Members

        bool IMetroControl.CanFocus
        {
            get
            {
                return base.CanFocus;
            }
        }

        bool IMetroControl.CanSelect
        {
            get
            {
                return base.CanSelect;
            }
        }

        bool IMetroControl.Capture
        {
            get
            {
                return base.Capture;
            }
        }

        bool IMetroControl.CausesValidation
        {
            get
            {
                return base.CausesValidation;
            }
            set
            {
                base.CausesValidation = value;
            }
        }

        Rectangle IMetroControl.ClientRectangle
        {
            get
            {
                return base.ClientRectangle;
            }
        }

        Size IMetroControl.ClientSize
        {
            get
            {
                return base.ClientSize;
            }
            set
            {
                base.ClientSize = value;
            }
        }

        IContainer IMetroControl.Container
        {
            get
            {
                return base.Container;
            }
        }

        bool IMetroControl.ContainsFocus
        {
            get
            {
                return base.ContainsFocus;
            }
        }

        ControlCollection IMetroControl.Controls
        {
            get
            {
                return base.Controls;
            }
        }

        bool IMetroControl.Created
        {
            get
            {
                return base.Created;
            }
        }

        bool IMetroControl.Disposing
        {
            get
            {
                return base.Disposing;
            }
        }

        bool IMetroControl.HasChildren
        {
            get
            {
                return base.HasChildren;
            }
        }

        bool IMetroControl.IsHandleCreated
        {
            get
            {
                return base.IsHandleCreated;
            }
        }

        string IMetroControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        Control IMetroControl.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }

        Size IMetroControl.PreferredSize
        {
            get
            {
                return base.PreferredSize;
            }
        }

        Region IMetroControl.Region
        {
            get
            {
                return base.Region;
            }
            set
            {
                base.Region = value;
            }
        }

        int IMetroControl.TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        bool IMetroControl.TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        object IMetroControl.Tag
        {
            get
            {
                return base.Tag;
            }
            set
            {
                base.Tag = value;
            }
        }

        bool IMetroControl.UseWaitCursor
        {
            get
            {
                return base.UseWaitCursor;
            }
            set
            {
                base.UseWaitCursor = value;
            }
        }

        event EventHandler IMetroComponent.VisibleChanged
        {
            add
            {
                // Subscriptions made through the interface attach to the control's own
                // VisibleChanged event, so removing through either path detaches the same handler.
                base.VisibleChanged += value;
            }
            remove
            {
                base.VisibleChanged -= value;
            }
        }

        Color IMetroComponent.BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        bool IMetroComponent.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        Color IMetroComponent.ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        bool IMetroComponent.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        Padding IMetroComponent.Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                base.Margin = value;
            }
        }

        Padding IMetroComponent.Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                base.Padding = value;
            }
        }

        bool IMetroComponent.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        Point IMetroComponent.PointToClient( Point a )
        {
            return base.PointToClient( a );
        }

        Point IMetroComponent.PointToScreen( Point a )
        {
            return base.PointToScreen( a );
        }

        Rectangle IMetroComponent.RectangleToClient( Rectangle a )
        {
            return base.RectangleToClient( a );
        }

        Rectangle IMetroComponent.RectangleToScreen( Rectangle a )
        {
            return base.RectangleToScreen( a );
        }

        void IMetroComponent.ResumeLayout()
        {
            base.ResumeLayout();
        }

        void IMetroComponent.SuspendLayout()
        {
            base.SuspendLayout();
        }

        #endregion

        #region IMetroPosition Members

        int IMetroPosition.Bottom
        {
            get
            {
                return base.Bottom;
            }
        }

        /// <summary>
        /// This member can only be set. Reading bounds through this interface goes through
        /// IMetroComponent.GetBounds instead.
        /// </summary>
        Rectangle IMetroPosition.Bounds
        {
            get { return base.Bounds; }
            set
            {
                base.Bounds = value;
            }
        }

        int IMetroPosition.Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        int IMetroPosition.Left
        {
            get
            {
                return base.Left;
            }
            set
            {
                base.Left = value;
            }
        }

        Point IMetroPosition.Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
            }
        }

        int IMetroPosition.Right
        {
            get
            {
                return base.Right;
            }
        }

        Size IMetroPosition.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        int IMetroPosition.Top
        {
            get
            {
                return base.Top;
            }
            set
            {
                base.Top = value;
            }
        }

        int IMetroPosition.Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion
    }
}
