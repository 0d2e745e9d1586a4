/*
 * A checked list box that takes part in the Metro theming system. Its setters for border color,
 * border thickness, padding and focus display store the value and notify a lazily created
 * MetroStyle. Painting, item measuring and preferred-size queries are handed to
 * MetroListBoxRenderer and MetroListItem. Window messages pass through a MessageRouter built
 * around the base WndProc, which is created during construction and released on dispose. Border
 * thickness and padding each keep a theme default plus an override slot, so a theme change only
 * takes effect while no override is set. The explicit interface members at the end forward each
 * call to the inherited WinForms member.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// The style name attribute ties this control to the "CheckedListBox" entries of the Metro
    /// style system.
    /// </summary>
    [MetroStyleName("CheckedListBox")]
    internal class MetroCheckedListBox : CheckedListBox, IMetroCheckedListBox
    {
        /// <summary>
        /// Raw border color. It is stored only when the setter's comparer sees a difference, so
        /// repeated assignments of an equal value raise no style notification.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds the theme default (MetroBorderThickness) and an explicit override
        /// (BorderThickness); Value is what the getter and the renderer read.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        /// <summary>
        /// Null until EnsureMessageRouter runs and again after Dispose; WndProc checks it to decide
        /// whether to route or fall back to the base.
        /// </summary>
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        /// <summary>
        /// Created on first access through EnsureStyle, so theme invalidation only reaches a style
        /// that already exists.
        /// </summary>
        private MetroStyle _Style;

        public MetroCheckedListBox()
        {
            InitializeComponent();
        }

        public BorderColors BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                // Compares with the Metro default comparer for BorderColors rather than reference
                // equality, then forwards the new value to the style.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// Effective thickness used by GetBounds and reported to the renderer; it reads the
        /// combined Value, not the raw override.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get
            {
                return BorderThickness;
            }
        }

        /// <summary>
        /// Sealed so that WinForms' default padding always comes from the Metro default slot;
        /// MetroPadding changes what this returns.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                return _Padding.DefaultValue;
            }
        }

        public Padding BorderThickness
        {
            get
            {
                return _BorderThickness.Value;
            }
            // Writes the override slot after calling OverridingValue, and notifies the style only
            // when the override actually changes.
            set
            {
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }
        bool IMetroComponent.Focused
        {
            get
            {
                return Focused;
            }
        }

        /// <summary>
        /// Theme-level default thickness. Changing it notifies the style only if BorderThickness
        /// has not overridden it (see OnMetroBorderThicknessChanged).
        /// </summary>
        public Padding MetroBorderThickness
        {
            get
            {
                return _BorderThickness.DefaultValue;
            }
            set
            {
                if (_BorderThickness.DefaultValue != value)
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Theme-level default padding. It is returned by DefaultPadding, and a change raises
        /// PaddingChanged only while the padding has not been overridden.
        /// </summary>
        public Padding MetroPadding
        {
            get
            {
                return _Padding.DefaultValue;
            }
            set
            {
                if (_Padding.DefaultValue != value)
                {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }


        /// <summary>
        /// Null when the parent control is not itself a Metro component.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent
        {
            get
            {
                return Parent as IMetroComponent;
            }
        }

        MetroStyle IMetroComponent.Style
        {
            get
            {
                EnsureStyle();
                return Style;
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        /// <summary>
        /// Sealed; size negotiation is left entirely to the list box renderer so layout matches
        /// what it draws.
        /// </summary>
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            return MetroListBoxRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle r)
        {
            Invalidate(r);
        }

        void IMetroComponent.Invalidate()
        {
            Invalidate();
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            Render(graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            RenderBackground(graphics);
        }

        public event System.EventHandler<MetroPaintEventArgs> CustomPaint;
        public event System.EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        Messages.MessageRouter IMetroControl.MessageRouter
        {
             get
            {
                return MessageRouter;
            }
        }



        /// <summary>
        /// Empty because the items are drawn per item in OnDrawItem, not as child renderers of this
        /// control.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                return Enumerable.Empty<IMetroComponent>();
            }
        }

        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                return BackColor;
            }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                return BorderColor;
            }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get
            {
                return CurrentBorderThickness;
            }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get
            {
                return ForeColor;
            }
        }

        /// <summary>
        /// Uses a change check so the style is told only when the flag really flips.
        /// </summary>
        public bool DisplayFocus
        {
            get
            {
                return _DisplayFocus;
            }
            set
            {
                if (!_DisplayFocus.Equals(value))
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }

        /// <summary>
        /// Creates the router on demand, so callers never see null while the control is alive;
        /// after disposal EnsureNotDisposed is consulted first.
        /// </summary>
        internal virtual Messages.MessageRouter MessageRouter
        {
             get
            {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }

        IMetroRenderer Renderer
        {
            get
            {
                return MetroListBoxRenderer.Default;
            }
        }

        MetroStyle Style
        {
             get
            {
                EnsureStyle();
                return _Style;
            }
        }

        System.Collections.IList IMetroSearchableListControl.Items
        {
            get
            {
                return Items;
            }
        }

        /// <summary>
        /// Touches only the style and router that already exist instead of creating them, so a
        /// theme change on a control that has never been styled costs nothing.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
                _Style.InvalidateTheme();
            if (_MessageRouter != null)
                _MessageRouter.OnRelayThemeChanged();
        }

        /// <summary>
        /// EnsureNotDisposed is checked on every call, but EnsureNotDisposing only when a router
        /// must be built. The router wraps base.WndProc so messages it does not consume still reach
        /// the stock list box handling.
        /// </summary>
        void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (_MessageRouter is null)
            {
                this.EnsureNotDisposing();
                _MessageRouter = new MessageRouter(base.WndProc);
            }
        }

        void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (_Style is null)
                _Style = new MetroStyle(this);
        }

        /// <summary>
        /// Portions are compared by order. None returns the whole control at origin (0,0). Border
        /// and Padding both stop after deflating by CurrentBorderThickness. Only portions past
        /// Padding also remove the Padding. For example, Border on a 100x50 control takes the first
        /// branch only.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle r = new Rectangle(Point.Empty, Size);
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref r, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Border)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref r, Padding);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// UserPaint is not among the styles set here, so OnPaint returns early and the CustomPaint
        /// events stay silent unless that style is enabled elsewhere. CheckOnClick makes a single
        /// click toggle an item's check, and the router is built before any message needs routing.
        /// </summary>
        void InitializeComponent()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BorderStyle = BorderStyle.FixedSingle;
            CheckOnClick = true;

            EnsureMessageRouter();
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// The event is raised only for a UserPaint control, matching the guard in OnPaint.
        /// </summary>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            if (GetStyle(ControlStyles.UserPaint))
            {
                if (CustomPaint != null)
                    CustomPaint(this, e);
            }
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            if (GetStyle(ControlStyles.UserPaint))
            {
                if (CustomPaintBackground != null)
                    CustomPaintBackground(this, e);
            }
        }

        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// Real items (Index 0 or more) are wrapped in a MetroListItem and rendered with their
        /// background. Index -1, where there is no item to draw, falls back to the base drawing.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index > -1)
            {
                using (MetroListItem mlItem = new MetroListItem(this, e))
                {
                    RenderingHelper.RenderComponent(e.Graphics, mlItem, e.Bounds, true);
                }
            }
            else
            {
                base.OnDrawItem(e);
            }
        }

        /// <summary>
        /// The item's preferred size for an unconstrained proposal sets both height and width. The
        /// base call still runs afterwards, so MeasureItem handlers can adjust the result.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            if (e.Index > -1)
            {
                Size size;
                using (MetroListItem mlItem = new MetroListItem(this, e))
                {
                    size = mlItem.GetPreferredSize(Size.Empty);
                }
                e.ItemHeight = size.Height;
                e.ItemWidth = size.Width;
            }
            base.OnMeasureItem(e);
        }

        /// <summary>
        /// Forwards to the normal thickness notification only while no explicit override exists;
        /// otherwise the override keeps winning and nothing visible changes.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Order matters. CustomPaint runs first, and setting Handled there skips all Metro
        /// drawing. Otherwise CustomPaintBackground receives the same args, and setting Handled
        /// there suppresses only the renderer's background; the foreground is still rendered.
        /// </summary>
        protected sealed override void OnPaint(PaintEventArgs e)
        {
            // Windows raises OnPaint only for a UserPaint list; Mono raises it after drawing the items.
            if (!GetStyle(ControlStyles.UserPaint)) return;
            using (MetroPaintEventArgs ee = new MetroPaintEventArgs(e))
            {
                OnCustomPaint(ee);
                if (!ee.Handled)
                {
                    OnCustomPaintBackground(ee);
                    Render(e.Graphics, !ee.Handled);
                    ee.Handled = true;
                }
            }
        }

        /// <summary>
        /// A CustomPaintBackground handler that sets Handled replaces the renderer's background
        /// entirely.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (MetroPaintEventArgs ee = new MetroPaintEventArgs(pevent))
            {
                OnCustomPaintBackground(ee);
                if (!ee.Handled)
                {
                    RenderBackground(pevent.Graphics);
                    ee.Handled = true;
                }
            }
        }

        /// <summary>
        /// Both render helpers pass this control as the rendered component, so the renderer reads
        /// its Current* colors, thickness and bounds.
        /// </summary>
        protected void Render(Graphics graphics, bool renderBackground)
        {
            Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        /// <summary>
        /// Adds or removes the given state flags on the style; add=false clears them.
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Before construction finishes and after Dispose the router is null, so messages go
        /// straight to the base WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (_MessageRouter != null)
            {
                _MessageRouter.RouteMessage(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Interlocked.Exchange clears the field before the old router is disposed by the using
        /// block. Any message arriving afterwards therefore bypasses the router; a null router is
        /// simply skipped by using.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                using (Interlocked.Exchange(ref _MessageRouter, null))
            {

            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Every explicit interface member from here on forwards to the same inherited
        /// CheckedListBox/ListBox/Control member, so interface callers get stock WinForms behavior.
        /// </summary>
        CheckedListBox.CheckedIndexCollection IMetroCheckedListBox.CheckedIndices => base.CheckedIndices;

        CheckedListBox.CheckedItemCollection IMetroCheckedListBox.CheckedItems => base.CheckedItems;

        bool IMetroCheckedListBox.CheckOnClick { get => base.CheckOnClick; set => base.CheckOnClick = value; }

        bool IMetroCheckedListBox.GetItemChecked(int a) => base.GetItemChecked(a);

        int IMetroListBox.ColumnWidth { get => base.ColumnWidth; set => base.ColumnWidth = value; }

        ListBox.IntegerCollection IMetroListBox.CustomTabOffsets => base.CustomTabOffsets;

        int IMetroListBox.HorizontalExtent { get => base.HorizontalExtent; set => base.HorizontalExtent = value; }

        bool IMetroListBox.HorizontalScrollbar { get => base.HorizontalScrollbar; set => base.HorizontalScrollbar = value; }

        bool IMetroListBox.IntegralHeight { get => base.IntegralHeight; set => base.IntegralHeight = value; }

        ListBox.ObjectCollection IMetroListBox.Items => base.Items;

        bool IMetroListBox.MultiColumn { get => base.MultiColumn; set => base.MultiColumn = value; }

        bool IMetroListBox.ScrollAlwaysVisible { get => base.ScrollAlwaysVisible; set => base.ScrollAlwaysVisible = value; }

        ListBox.SelectedIndexCollection IMetroListBox.SelectedIndices => base.SelectedIndices;

        ListBox.SelectedObjectCollection IMetroListBox.SelectedItems => base.SelectedItems;

        bool IMetroListBox.Sorted { get => base.Sorted; set => base.Sorted = value; }

        int IMetroListBox.TopIndex { get => base.TopIndex; set => base.TopIndex = value; }

        bool IMetroListBox.UseCustomTabOffsets { get => base.UseCustomTabOffsets; set => base.UseCustomTabOffsets = value; }

        bool IMetroListBox.UseTabStops { get => base.UseTabStops; set => base.UseTabStops = value; }

        Rectangle IMetroListBox.GetItemRectangle(int a) => base.GetItemRectangle(a);

        object IMetroListControl.DataSource { get => base.DataSource; set => base.DataSource = value; }

        string IMetroListControl.DisplayMember { get => base.DisplayMember; set => base.DisplayMember = value; }

        IFormatProvider IMetroListControl.FormatInfo { get => base.FormatInfo; set => base.FormatInfo = value; }

        string IMetroListControl.FormatString { get => base.FormatString; set => base.FormatString = value; }

        bool IMetroListControl.FormattingEnabled { get => base.FormattingEnabled; set => base.FormattingEnabled = value; }

        object IMetroListControl.SelectedValue { get => base.SelectedValue; set => base.SelectedValue = value; }

        string IMetroListControl.ValueMember { get => base.ValueMember; set => base.ValueMember = value; }

        string IMetroListControl.GetItemText(object a) => base.GetItemText(a);

        bool IMetroControl.CanFocus => base.CanFocus;

        bool IMetroControl.CanSelect => base.CanSelect;

        bool IMetroControl.Capture => base.Capture;

        bool IMetroControl.CausesValidation { get => base.CausesValidation; set => base.CausesValidation = value; }

        Rectangle IMetroControl.ClientRectangle => base.ClientRectangle;

        Size IMetroControl.ClientSize { get => base.ClientSize; set => base.ClientSize = value; }

        System.ComponentModel.IContainer IMetroControl.Container => base.Container;

        bool IMetroControl.ContainsFocus => base.ContainsFocus;

        ControlCollection IMetroControl.Controls => base.Controls;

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

        /// <summary>
        /// Adds and removes handlers directly on the base VisibleChanged event, so they fire
        /// exactly as Control raises it.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged { add { base.VisibleChanged += value; } remove { base.VisibleChanged -= value; } }

        bool IMetroComponent.Enabled { get => base.Enabled; set => base.Enabled = value; }

        bool IMetroComponent.IsDisposed => base.IsDisposed;

        Padding IMetroComponent.Margin { get => base.Margin; set => base.Margin = value; }

        /// <summary>
        /// Sets the base Padding directly, which is separate from the MetroPadding default slot.
        /// </summary>
        Padding IMetroComponent.Padding { get => base.Padding; set => base.Padding = value; }

        bool IMetroComponent.Visible { get => base.Visible; set => base.Visible = value; }

        Point IMetroComponent.PointToClient(Point a) => base.PointToClient(a);

        Point IMetroComponent.PointToScreen(Point a) => base.PointToScreen(a);

        Rectangle IMetroComponent.RectangleToClient(Rectangle a) => base.RectangleToClient(a);

        Rectangle IMetroComponent.RectangleToScreen(Rectangle a) => base.RectangleToScreen(a);

        /// <summary>
        /// Layout suspension is not counted here; pairing SuspendLayout with ResumeLayout is left
        /// to the base control.
        /// </summary>
        void IMetroComponent.ResumeLayout() => base.ResumeLayout();

        void IMetroComponent.SuspendLayout() => base.SuspendLayout();

        int IMetroPosition.Bottom => base.Bottom;

        /// <summary>
        /// Like the other position members, this reads and writes the control's real bounds, which
        /// in turn changes what GetBounds returns.
        /// </summary>
        Rectangle IMetroPosition.Bounds { get => base.Bounds; set => base.Bounds = value; }

        int IMetroPosition.Height { get => base.Height; set => base.Height = value; }

        int IMetroPosition.Left { get => base.Left; set => base.Left = value; }

        Point IMetroPosition.Location { get => base.Location; set => base.Location = value; }

        int IMetroPosition.Right => base.Right;

        Size IMetroPosition.Size { get => base.Size; set => base.Size = value; }

        int IMetroPosition.Top { get => base.Top; set => base.Top = value; }

        int IMetroPosition.Width { get => base.Width; set => base.Width = value; }
    }
}
