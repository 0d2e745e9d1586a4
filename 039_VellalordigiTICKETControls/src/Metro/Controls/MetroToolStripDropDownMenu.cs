/*
 * Implements a themed drop-down menu on top of the WinForms ToolStripDropDownMenu. Window messages
 * pass through a MessageRouter that wraps the base WndProc; it is created during construction and
 * released on dispose. A lazily built MetroStyle receives border-colour, border-thickness and
 * focus-display changes. Border thickness and padding each keep a theme default plus an optional
 * explicit override, and a change to the default is forwarded only while no override is set.
 * Mouse, enablement, bounds, preferred-size, tooltip and theme-relay work goes to the generic
 * MetroToolStripHelper and MetroToolStripDropDownMenuHelper, and the many explicit interface
 * members forward straight to the base control.
 */
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("ToolStripDropDownMenu")]
    internal class MetroToolStripDropDownMenu : ToolStripDropDownMenu, IMetroToolStripDropDownMenu, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged
    {
        /// <summary>
        /// Border colours as last assigned; the setter forwards each real change to the style and
        /// ignores assignments equal to the stored value.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Pairs the theme default (read and written through MetroBorderThickness) with an explicit
        /// value (BorderThickness); once ValueOverrided is set, default changes stop raising a
        /// thickness change.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        private Color _GripDarkColor;
        private Color _GripLightColor;
        /// <summary>
        /// Cleared by InvalidateMaxItemSize; while false, SetVisibleCore asks the drop-down helper
        /// to recompute the item size just before the menu is shown.
        /// </summary>
        private bool _MaxItemSizeIsValid;
        /// <summary>
        /// Created in the constructor and swapped to null in Dispose; WndProc checks it on every
        /// message and uses the base handler whenever it is null.
        /// </summary>
        private MessageRouter _MessageRouter;
        /// <summary>
        /// The default half doubles as DefaultPadding, so the base control's idea of default
        /// padding follows MetroPadding.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;
        /// <summary>
        /// Built on first use by EnsureStyle; the theme relay only invalidates it when it already
        /// exists, so a theme change never creates one.
        /// </summary>
        private MetroStyle _Style;
        /// <summary>
        /// Raised through OnCustomPaint; subscribers receive this menu as sender.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaint;
        /// <summary>
        /// Raised through OnCustomPaintBackground in the same way as CustomPaint.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        /// <summary>
        /// Sealed, so subclasses cannot detach the base control's default padding from the
        /// MetroPadding value.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
        }

        /// <summary>
        /// Goes through EnsureMessageRouter, so the disposal check runs first and a missing router
        /// is created on demand instead of returning null.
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
        /// Private accessor that creates the style on first read; every border and focus change
        /// handler reaches the style through here.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return this._Style;
            }
        }

        public MetroToolStripDropDownMenu()
        {
            // Runs after the base constructor, so any message handled before this point finds no
            // router and goes to the base WndProc.
            this.InitializeComponent();
        }

        /// <summary>
        /// Lazily creates the router. The delegate wraps base.WndProc rather than this.WndProc, so
        /// when the router passes a message on for default handling it does not re-enter the
        /// override below and loop.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (this._MessageRouter == null)
            {
                // A second check inside the null branch stops a new router from being built while
                // the control is being torn down.
                this.EnsureNotDisposing();
                this._MessageRouter = new MessageRouter(new WndProcDelegate(base.WndProc));
            }
        }

        private void EnsureStyle()
        {
            // Checked before the null test, so asking for the style after disposal goes through
            // that check even if a style was already built.
            this.EnsureNotDisposed();
            if (this._Style == null)
            {
                this._Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// Bounds for the requested portion come entirely from the shared tool strip helper; the
        /// explicit IMetroComponent.GetBounds uses this too.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            return MetroToolStripHelper.GetBounds<MetroToolStripDropDownMenu>(this, portion);
        }

        /// <summary>
        /// The shared helper runs first, then auto-sizing is switched on and image scaling is set
        /// to a square of 24 by 24 pixels. The router is created last, so messages raised by the
        /// earlier steps go to the base handler.
        /// </summary>
        private void InitializeComponent()
        {
            MetroToolStripHelper.InitializeComponent<MetroToolStripDropDownMenu>(this);
            this.AutoSize = true;
            base.ImageScalingSize = new Size(24, 0x18);
            this.EnsureMessageRouter();
        }

        /// <summary>
        /// The flag is always cleared. If the menu is already visible, the recompute happens
        /// immediately, because SetVisibleCore will not run again until the menu is next shown.
        /// </summary>
        internal void InvalidateMaxItemSize()
        {
            this._MaxItemSizeIsValid = false;
            if (base.Visible)
            {
                MetroToolStripDropDownMenuHelper.MaxItemSizeValid<MetroToolStripDropDownMenu>(this, false);
            }
        }

        /// <summary>
        /// Hands the new colours to the style, which is created here if it does not exist yet.
        /// </summary>
        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged(value);
        }

        /// <summary>
        /// Reached both from an explicit BorderThickness assignment and from a theme default change
        /// that was not overridden.
        /// </summary>
        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// The handler is copied to a local before the null test, so an unsubscribe between the
        /// test and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> eventHandler = this.CustomPaint;
            if (eventHandler != null)
            {
                eventHandler((object)this, e);
            }
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> eventHandler = this.CustomPaintBackground;
            if (eventHandler != null)
            {
                eventHandler((object)this, e);
            }
        }

        /// <summary>
        /// Only the style is told; the flag itself is already stored by the DisplayFocus setter.
        /// </summary>
        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// The base handler runs first, so the shared helper sees the menu's updated Enabled state.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            MetroToolStripHelper.OnEnabledChanged<MetroToolStripDropDownMenu>(this, e);
        }

        /// <summary>
        /// Grip colours are read at paint time, so a repaint is all that a change needs.
        /// </summary>
        protected virtual void OnGripDarkColorChanged()
        {
            base.Invalidate();
        }

        protected virtual void OnGripLightColorChanged()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Forwards a theme default change only while no explicit thickness has been set. Example:
        /// after BorderThickness is assigned 1 on every side, setting MetroBorderThickness to 2
        /// calls this method, but ValueOverrided is true, so nothing is forwarded.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!this._BorderThickness.ValueOverrided)
            {
                this.OnBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Raises PaddingChanged for a new theme default only when the padding is not overridden.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (!this._Padding.ValueOverrided)
            {
                this.OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// In each mouse override the shared helper runs before the base handler, so it sees the
        /// event before the base ToolStrip handling and before any subscribed MouseDown handlers.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            MetroToolStripHelper.OnMouseDown<MetroToolStripDropDownMenu>(this, e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            MetroToolStripHelper.OnMouseEnter<MetroToolStripDropDownMenu>(this, e);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MetroToolStripHelper.OnMouseLeave<MetroToolStripDropDownMenu>(this, e);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            MetroToolStripHelper.OnMouseUp<MetroToolStripDropDownMenu>(this, e);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// After the base has placed the menu, it is moved down by 10 pixels from its current
        /// bounds. The move happens before base.OnOpened, so Opened handlers already see the
        /// shifted bounds.
        /// </summary>
        protected override void OnOpened(EventArgs e)
        {
            Rectangle rectangle = base.Bounds;
            rectangle.Y = rectangle.Y + 10;
            base.Bounds = rectangle;
            base.OnOpened(e);
        }

        /// <summary>
        /// Applies the new renderer to the base strip; oldValue is not used here.
        /// </summary>
        protected virtual void OnRendererChanged(ToolStripRenderer oldValue, ToolStripRenderer newValue)
        {
            base.Renderer = newValue;
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            throw new NotSupportedException();
        }

        protected void RenderBackground(Graphics graphics)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The item size is recomputed only when the menu is being shown and the cached size has
        /// been marked stale. Hiding the menu goes straight to the base.
        /// </summary>
        protected override void SetVisibleCore(bool visible)
        {
            if (visible && !this._MaxItemSizeIsValid)
            {
                MetroToolStripDropDownMenuHelper.MaxItemSizeValid<MetroToolStripDropDownMenu>(this, false);
            }
            base.SetVisibleCore(visible);
        }

        /// <summary>
        /// Tooltip handling for the given item goes entirely to the shared helper.
        /// </summary>
        internal void UpdateToolTip(ToolStripItem item)
        {
            MetroToolStripHelper.UpdateToolTip<MetroToolStripDropDownMenu>(this, item);
        }

        /// <summary>
        /// While a router exists, it decides how each message is handled, falling back to default
        /// handling through the base delegate it wraps. Before construction finishes and after
        /// disposal, messages go directly to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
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
        /// Interlocked.Exchange takes the router and nulls the field in one step, and the using
        /// block then disposes what was taken; a null result is simply skipped. Because the field
        /// is already null, messages during base disposal bypass the router. The router is left
        /// alone when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                using (Interlocked.Exchange<MessageRouter>(ref this._MessageRouter, null))
                {
                }
            }
            base.Dispose(disposing);
        }

        public BorderColors BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                // Compared with the shared comparer for BorderColors, so only a real change
                // reaches OnBorderColorChanged.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
                {
                    this._BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// OverridingValue is called before the comparison, so any assignment, even one equal to
        /// the current value, marks the thickness as overridden. From then on, MetroBorderThickness
        /// changes are no longer forwarded.
        /// </summary>
        public Padding BorderThickness
        {
            get
            {
                return this._BorderThickness.Value;
            }
            set
            {
                this._BorderThickness.OverridingValue();
                if (this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Reports the base Focused state.
        /// </summary>
        bool IMetroComponent.Focused
        {
            get
            {
                return this.Focused;
            }
        }

        /// <summary>
        /// Reads and writes only the theme default. A change is forwarded to the style only through
        /// OnMetroBorderThicknessChanged, which ignores it while an override is set.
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
        /// Sets the theme default padding, which is also what DefaultPadding returns; an equal
        /// value raises nothing.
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

        /// <summary>
        /// Null both when the menu has no parent and when the parent is not a Metro component.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent
        {
            get
            {
                return (base.Parent as IMetroComponent);
            }
        }

        /// <summary>
        /// Goes through the same lazy creation as the private Style property.
        /// </summary>
        MetroStyle IMetroComponent.Style
        {
            get
            {
                this.EnsureStyle();
                return this.Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return this.GetBounds(portion);
        }

        /// <summary>
        /// The shared helper runs before the base measurement, the width is then replaced by the
        /// widest item plus one pixel, and the height grows by two. Example: base result 120 by 80
        /// with MaxItemSize width 150 gives 151 by 82.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            MetroToolStripHelper.OnGetPreferredSize<MetroToolStripDropDownMenu>(this);
            Size preferredSize = base.GetPreferredSize(proposedSize);
            preferredSize.Width = this.MaxItemSize.Width + 1;
            preferredSize.Height += 2;
            return preferredSize;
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

        /// <summary>
        /// Returns the router through the checked property, so callers never get null while the
        /// menu is alive.
        /// </summary>
        MessageRouter IMetroControl.MessageRouter
        {
            get
            {
                return this.MessageRouter;
            }
        }

        /// <summary>
        /// This menu reports no child renderers, so anything walking the renderer tree stops here.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                return Enumerable.Empty<IMetroComponent>();
            }
        }

        /// <summary>
        /// The effective colours and thickness are worked out by the shared helper, not read from
        /// the stored fields.
        /// </summary>
        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                return MetroToolStripHelper.GetCurrentBackColor<MetroToolStripDropDownMenu>(this);
            }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                return MetroToolStripHelper.GetCurrentBorderColor<MetroToolStripDropDownMenu>(this);
            }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get
            {
                return MetroToolStripHelper.GetCurrentBorderThickness<MetroToolStripDropDownMenu>(this);
            }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get
            {
                return MetroToolStripHelper.GetCurrentForeColor<MetroToolStripDropDownMenu>(this);
            }
        }

        /// <summary>
        /// Only a real change notifies the style.
        /// </summary>
        public bool DisplayFocus
        {
            get
            {
                return this._DisplayFocus;
            }
            set
            {
                if (this._DisplayFocus != value)
                {
                    this._DisplayFocus = value;
                    this.OnDisplayFocusChanged();
                }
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
                // Compared with the shared colour comparer, so assigning an equal colour causes no
                // repaint.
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
                // Same rule as GripDarkColor: a real change triggers a repaint.
                if (!MetroComparerProvider<Color>.Default.Equals(this._GripLightColor, value))
                {
                    this._GripLightColor = value;
                    this.OnGripLightColorChanged();
                }
            }
        }

        /// <summary>
        /// The style and router are touched only if they already exist, so a theme change never
        /// builds them. The shared helper is called in every case, after both.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
            {
                this._Style.InvalidateTheme();
            }
            if (this._MessageRouter != null)
            {
                this._MessageRouter.OnRelayThemeChanged();
            }
            MetroToolStripHelper.OnRelayThemeChanged<MetroToolStripDropDownMenu>(this);
        }

        /// <summary>
        /// The explicit interface members from here on pass each read and write straight to the
        /// matching base property, so code holding only the interfaces reaches the standard
        /// WinForms behaviour unchanged.
        /// </summary>
        bool IMetroToolStripDropDownMenu.ShowCheckMargin
        {
            get
            {
                return base.ShowCheckMargin;
            }
            set
            {
                base.ShowCheckMargin = value;
            }
        }

        bool IMetroToolStripDropDownMenu.ShowImageMargin
        {
            get
            {
                return base.ShowImageMargin;
            }
            set
            {
                base.ShowImageMargin = value;
            }
        }

        bool IMetroToolStripDropDown.AllowTransparency
        {
            get
            {
                return base.AllowTransparency;
            }
            set
            {
                base.AllowTransparency = value;
            }
        }

        bool IMetroToolStripDropDown.AutoClose
        {
            get
            {
                return base.AutoClose;
            }
            set
            {
                base.AutoClose = value;
            }
        }

        bool IMetroToolStripDropDown.DropShadowEnabled
        {
            get
            {
                return base.DropShadowEnabled;
            }
            set
            {
                base.DropShadowEnabled = value;
            }
        }

        /// <summary>
        /// Read-only: the base decides whether the menu was generated automatically.
        /// </summary>
        bool IMetroToolStripDropDown.IsAutoGenerated
        {
            get
            {
                return base.IsAutoGenerated;
            }
        }

        double IMetroToolStripDropDown.Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                base.Opacity = value;
            }
        }

        ToolStripItem IMetroToolStripDropDown.OwnerItem
        {
            get
            {
                return base.OwnerItem;
            }
            set
            {
                base.OwnerItem = value;
            }
        }

        bool IMetroToolStripDropDown.TopLevel
        {
            get
            {
                return base.TopLevel;
            }
            set
            {
                base.TopLevel = value;
            }
        }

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

        /// <summary>
        /// Writing here replaces the 24-by-24 scaling set during construction.
        /// </summary>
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

        /// <summary>
        /// Assigns the base renderer directly; OnRendererChanged is not called on this path.
        /// </summary>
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

        /// <summary>
        /// Scrolling properties map to the base ScrollableControl members.
        /// </summary>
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

        /// <summary>
        /// The focus, selection and capture properties are read-only snapshots of the base state.
        /// </summary>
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

        ContextMenu IMetroControl.ContextMenu
        {
            get
            {
                return base.ContextMenu;
            }
            set
            {
                base.ContextMenu = value;
            }
        }

        ContextMenuStrip IMetroControl.ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            set
            {
                base.ContextMenuStrip = value;
            }
        }

        Control.ControlCollection IMetroControl.Controls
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

        /// <summary>
        /// Handlers added through the interface are attached to the base VisibleChanged event, so
        /// they can be removed through either path.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add
            {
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

        /// <summary>
        /// Writes the actual base padding, which is separate from the MetroPadding theme default.
        /// </summary>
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

        /// <summary>
        /// The coordinate conversions use the base control's own mapping between screen and client
        /// space.
        /// </summary>
        Point IMetroComponent.PointToClient(Point point)
        {
            return base.PointToClient(point);
        }

        Point IMetroComponent.PointToScreen(Point point)
        {
            return base.PointToScreen(point);
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle rectangle)
        {
            return base.RectangleToClient(rectangle);
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle rectangle)
        {
            return base.RectangleToScreen(rectangle);
        }

        /// <summary>
        /// The interface exposes the base SuspendLayout and ResumeLayout, and callers must pair
        /// them just as with the base methods.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
            base.ResumeLayout();
        }

        void IMetroComponent.SuspendLayout()
        {
            base.SuspendLayout();
        }

        /// <summary>
        /// The position members read and write the base geometry directly.
        /// </summary>
        int IMetroPosition.Bottom
        {
            get
            {
                return base.Bottom;
            }
        }

        /// <summary>
        /// Setting bounds here moves the window directly; the 10-pixel shift in OnOpened is applied
        /// only when the menu opens.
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
    }
}
