/*
 * A WinForms ListBox that paints its items, border and background through a shared renderer and a
 * per-control style object. Items are owner-drawn at variable height: OnMeasureItem and OnDrawItem
 * wrap each item in a short-lived MetroListItem, whose preferred size sets the row size and which
 * is then rendered into the item bounds. Border thickness and padding each keep a theme default
 * and a local override, and a change to the default is announced only while no override has been
 * made. Window messages go through a MessageRouter built in the constructor around base.WndProc,
 * and Dispose releases it. The many explicit interface members simply forward to the inherited
 * ListBox and Control members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("ListBox")]
    internal class MetroListBox : ListBox, IMetroListBox, IMetroSearchableListControl, IMetroListControl, IMetroControl, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged
    {
        /// <summary>
        /// Compared with MetroComparerProvider in the setter, so assigning an equal value raises no
        /// style notification.
        /// </summary>
        private BorderColors                                 _BorderColor;
        /// <summary>
        /// BorderThickness writes the override and reads Value, while MetroBorderThickness reads
        /// and writes DefaultValue; ValueOverrided decides whether a default change is announced.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding>             _BorderThickness;
        private bool                                         _DisplayFocus;
        /// <summary>
        /// Created by InitializeComponent and set back to null in Dispose; WndProc uses the base
        /// handler whenever this is null.
        /// </summary>
        private MessageRouter                                _MessageRouter;
        /// <summary>
        /// Only the default half is used here; it backs both MetroPadding and DefaultPadding.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding>             _Padding;
        /// <summary>
        /// Built lazily by EnsureStyle on first read of Style, so a control that is never styled
        /// never allocates one.
        /// </summary>
        private MetroStyle                                   _Style;

        public MetroListBox()
        {
            InitializeComponent();
        }

        public BorderColors BorderColor
        {
            get => _BorderColor;
            set
            {
                if( MetroComparerProvider<BorderColors>.Default.Equals( _BorderColor, value ) ) return;
                _BorderColor = value;
                OnBorderColorChanged( value );
            }
        }

        /// <summary>
        /// The thickness that GetBounds and the renderer actually apply.
        /// </summary>
        private Padding CurrentBorderThickness => BorderThickness;

        /// <summary>
        /// Sealed so the theme padding stays the value WinForms falls back to when Padding has not
        /// been set.
        /// </summary>
        protected sealed override Padding DefaultPadding => _Padding.DefaultValue;

        public Padding BorderThickness
        {
            get => _BorderThickness.Value;
            set
            {
                // Called before the equality test, so it runs even when the new value equals the
                // current override.
                _BorderThickness.OverridingValue();
                if( _BorderThickness.OverrideValue == value ) return;
                _BorderThickness.OverrideValue = value;
                OnBorderThicknessChanged( value );
            }
        }

        bool IMetroComponent.Focused => Focused;

        public Padding MetroBorderThickness
        {
            get => _BorderThickness.DefaultValue;
            set
            {
                // Only the default is compared; whether anyone is told depends on
                // OnMetroBorderThicknessChanged.
                if( _BorderThickness.DefaultValue == value ) return;
                _BorderThickness.DefaultValue = value;
                OnMetroBorderThicknessChanged( value );
            }
        }

        public Padding MetroPadding
        {
            get => _Padding.DefaultValue;
            set
            {
                if( _Padding.DefaultValue == value ) return;
                _Padding.DefaultValue = value;
                OnMetroPaddingChanged();
            }
        }

        /// <summary>
        /// Null when the parent is a plain control rather than a metro component.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent => Parent as IMetroComponent;

        MetroStyle IMetroComponent.Style
        {
            get
            {
                EnsureStyle();
                return Style;
            }
        }

        internal virtual MessageRouter MessageRouter
        {
            get
            {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }

        /// <summary>
        /// All instances share the renderer's single default instance, so it holds no per-control
        /// state.
        /// </summary>
        private Rendering.IMetroRenderer Renderer => MetroListBoxRenderer.Default;

        private MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }

        Rectangle IMetroComponent.GetBounds( MetroBoundsPortion portion ) => GetBounds( portion );

        /// <summary>
        /// Sealed so layout always asks the renderer, which knows the border and padding, for the
        /// size.
        /// </summary>
        public sealed override Size GetPreferredSize( Size proposedSize ) => MetroListBoxRenderer.Default.GetPreferredSize( this, proposedSize );

        protected virtual void OnBorderColorChanged( BorderColors value ) => Style.OnBorderColorChanged( value );

        protected virtual void OnBorderThicknessChanged( Padding value ) => Style.OnBorderThicknessChanged( value );

        protected virtual void OnCustomPaint( MetroPaintEventArgs e )
        {
            // Handlers only run when UserPaint is set; InitializeComponent does not set it, so
            // they stay silent until that style is turned on.
            if( GetStyle( ControlStyles.UserPaint ) ) customPaint?.Invoke( this, e );
        }

        protected virtual void OnCustomPaintBackground( MetroPaintEventArgs e )
        {
            if( GetStyle( ControlStyles.UserPaint ) ) customPaintBackground?.Invoke( this, e );
        }

        void IMetroComponent.Invalidate( Rectangle r ) => base.Invalidate( r );

        void IMetroComponent.Invalidate() => base.Invalidate();

        void IMetroComponent.Render( Graphics graphics, bool renderBackground ) => Render( graphics, renderBackground );

        void IMetroComponent.RenderBackground( Graphics graphics ) => RenderBackground( graphics );

        protected virtual void OnDisplayFocusChanged() => Style.OnDisplayFocusChanged();

        protected override void OnDrawItem( DrawItemEventArgs e )
        {
            // A negative index arrives when there is no item to draw, such as a focused empty
            // list; that case goes to the base so DrawItem subscribers still run.
            if( e.Index > -1 )
            {
                // The item wrapper is disposed right after rendering, and true asks for its
                // background to be drawn too.
                using( var metroListItem = new MetroListItem( this, e ) )
                    Rendering.RenderingHelper.RenderComponent( e.Graphics, metroListItem, e.Bounds, true );
            }
            else
            {
                base.OnDrawItem( e );
            }

        }

        protected override void OnMeasureItem( MeasureItemEventArgs e )
        {
            if( e.Index > -1 )
            {
                // The preferred size is taken with an empty proposal, so the item picks its own
                // width and height.
                using( var metroListItem = new MetroListItem( this, e ) )
                {
                    Size preferredSize = metroListItem.GetPreferredSize( Size.Empty );
                    e.ItemHeight = preferredSize.Height;
                    e.ItemWidth = preferredSize.Width;
                }
            }
            // The base runs after the sizes are set, so MeasureItem subscribers see them and may
            // still change them.
            base.OnMeasureItem( e );
        }
        protected virtual void OnMetroBorderThicknessChanged( Padding value )
        {
            // While an override is in force the default is not visible, so there is nothing to
            // announce.
            if( _BorderThickness.ValueOverrided ) return;
            OnBorderThicknessChanged( value );
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if( _Padding.ValueOverrided ) return;
            // Raising PaddingChanged lets layout pick up the new DefaultPadding.
            OnPaddingChanged( EventArgs.Empty );
        }

        protected sealed override void OnPaint( PaintEventArgs e )
        {
            // Windows raises OnPaint only for a UserPaint list; Mono raises it after drawing the items.
            if( !GetStyle( ControlStyles.UserPaint ) ) return;
            // CustomPaint handlers get the first chance; if they mark the args handled, nothing
            // else is drawn. Next, a background handler that marks them handled tells Render to
            // skip the background but still draw the rest.
            using( var ea = new MetroPaintEventArgs( e ) )
            {
                OnCustomPaint( ea );
                if( ea.Handled ) return;
                OnCustomPaintBackground( ea );
                this.Render( e.Graphics, !ea.Handled );
                ea.Handled = true;
            }
        }

        protected sealed override void OnPaintBackground( PaintEventArgs pevent )
        {
            using( var ea = new MetroPaintEventArgs( pevent ) )
            {
                // Background handlers may take over the whole background; the renderer draws it
                // only when none did.
                OnCustomPaintBackground( ea );
                if( ea.Handled ) return;
                RenderBackground( pevent.Graphics );
                ea.Handled = true;
            }
        }

        protected void Render( Graphics graphics, bool renderBackground ) => Renderer.Render( this, graphics, renderBackground );

        protected void RenderBackground( Graphics graphics ) => Renderer.RenderBackground( this, graphics );

        protected virtual void SetControlStates( MetroControlStates value, bool add ) => Style.SetControlStates( value, add );

        protected override void WndProc( ref Message m )
        {
            // After Dispose the router is gone, and messages go straight to the base handler.
            if( _MessageRouter is null )
            {
                base.WndProc( ref m );
                return;
            }
            _MessageRouter.RouteMessage( ref m );
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Exchange takes the router and clears the field in one step, so WndProc sees null
                // from then on while the taken router is disposed by the using block.
                using( Interlocked.Exchange( ref _MessageRouter, null ) )
                {
                }
            }
            base.Dispose( disposing );
        }

        #region CustomPaints

        /// <summary>
        /// Backing fields for the public CustomPaint and CustomPaintBackground events, whose
        /// accessors combine and remove delegates here; OnCustomPaint and OnCustomPaintBackground
        /// invoke them.
        /// </summary>
        event EventHandler<MetroPaintEventArgs> customPaint;

        event EventHandler<MetroPaintEventArgs> customPaintBackground;

        public event EventHandler<MetroPaintEventArgs> CustomPaint
        {
            add => customPaint = ( EventHandler<MetroPaintEventArgs> ) Delegate.Combine( customPaint, value );
            remove => customPaint = ( EventHandler<MetroPaintEventArgs> ) Delegate.Remove( customPaint, value );
        }

        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground
        {
            add => customPaintBackground = ( EventHandler<MetroPaintEventArgs> ) Delegate.Combine( customPaintBackground, value );
            remove => customPaintBackground = ( EventHandler<MetroPaintEventArgs> ) Delegate.Remove( customPaintBackground, value );
        }

        #endregion

        MessageRouter IMetroControl.MessageRouter => MessageRouter;

        /// <summary>
        /// A list box has no child renderers, so the renderer walks nothing below it.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers => Enumerable.Empty<IMetroComponent>();

        Color IMetroRendered.CurrentBackColor => BackColor;

        BorderColors IMetroRendered.CurrentBorderColor => BorderColor;

        /// <summary>
        /// Reports the effective thickness, override or default, not just the theme value.
        /// </summary>
        Padding IMetroRendered.CurrentBorderThickness => CurrentBorderThickness;

        Color IMetroRendered.CurrentForeColor => ForeColor;

        public bool DisplayFocus
        {
            get => _DisplayFocus;
            set
            {
                if( _DisplayFocus == value ) return;
                _DisplayFocus = value;
                OnDisplayFocusChanged();
            }
        }

        /// <summary>
        /// Exposes the item collection as a plain IList for searching.
        /// </summary>
        IList IMetroSearchableListControl.Items => Items;

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only objects that already exist are told; neither the style nor the router is
            // created here.
            _Style?.InvalidateTheme();
            _MessageRouter?.OnRelayThemeChanged();
        }

        private void EnsureMessageRouter()
        {
            // The disposed check comes first so even an existing router is not handed out after
            // disposal. The disposing check guards only creation: an existing router is still
            // returned while disposing, but no new one is built.
            this.EnsureNotDisposed();
            if( _MessageRouter is not null ) return;
            this.EnsureNotDisposing();
            _MessageRouter = new MessageRouter( base.WndProc );
        }

        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if( _Style is not null ) return;
            // The style gets this control so it can read the current state when it applies theme
            // changes.
            _Style = new MetroStyle( this );
        }

        /// <summary>
        /// Bounds start at the origin with the control size. Portions up to None return them whole.
        /// Up to Border the border thickness is removed, and that includes the Padding value
        /// itself, since padding is removed only for portions beyond Padding.
        /// </summary>
        internal Rectangle GetBounds( MetroBoundsPortion portion )
        {
            var bounds = new Rectangle( Point.Empty, Size );
            if( portion <= MetroBoundsPortion.None ) return bounds;
            ShapeHelper.Deflate( ref bounds, CurrentBorderThickness );
            if( portion <= MetroBoundsPortion.Border ) return bounds;
            if( portion > MetroBoundsPortion.Padding ) ShapeHelper.Deflate( ref bounds, Padding );
            return bounds;
        }

        /// <summary>
        /// Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw repaints
        /// on resize. OwnerDrawVariable makes the list call OnMeasureItem for each item.
        /// BorderStyle None leaves the border to the renderer, and building the router here routes
        /// every message from handle creation on.
        /// </summary>
        private void InitializeComponent()
        {
            SetStyle( ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true );
            DrawMode = DrawMode.OwnerDrawVariable;
            BorderStyle = BorderStyle.None;
            EnsureMessageRouter();
        }
        
        #region IMetroListBox

        /// <summary>
        /// Each explicit IMetroListBox member forwards to the ListBox member of the same name.
        /// </summary>
        int IMetroListBox.ColumnWidth
        {
            get => ColumnWidth;
            set => ColumnWidth = value;
        }

        ListBox.IntegerCollection IMetroListBox.CustomTabOffsets => CustomTabOffsets;

        int IMetroListBox.HorizontalExtent
        {
            get => HorizontalExtent;
            set => HorizontalExtent = value;
        }

        bool IMetroListBox.HorizontalScrollbar
        {
            get => HorizontalScrollbar;
            set => HorizontalScrollbar = value;
        }

        bool IMetroListBox.IntegralHeight
        {
            get => IntegralHeight;
            set => IntegralHeight = value;
        }

        ListBox.ObjectCollection IMetroListBox.Items => Items;

        bool IMetroListBox.MultiColumn
        {
            get => MultiColumn;
            set => MultiColumn = value;
        }

        bool IMetroListBox.ScrollAlwaysVisible
        {
            get => ScrollAlwaysVisible;
            set => ScrollAlwaysVisible = value;
        }

        SelectedIndexCollection IMetroListBox.SelectedIndices => SelectedIndices;

        SelectedObjectCollection IMetroListBox.SelectedItems => SelectedItems;

        bool IMetroListBox.Sorted
        {
            get => Sorted;
            set => Sorted = value;
        }

        int IMetroListBox.TopIndex
        {
            get => TopIndex;
            set => TopIndex = value;
        }

        bool IMetroListBox.UseCustomTabOffsets
        {
            get => UseCustomTabOffsets;
            set => UseCustomTabOffsets = value;
        }

        bool IMetroListBox.UseTabStops
        {
            get => UseTabStops;
            set => UseTabStops = value;
        }

        Rectangle IMetroListBox.GetItemRectangle( int a ) => GetItemRectangle( a );

        #endregion

        #region IMetroListControl

        /// <summary>
        /// The IMetroListControl members forward to the ListControl data-binding and formatting
        /// members.
        /// </summary>
        object IMetroListControl.DataSource
        {
            get => DataSource;
            set => DataSource = value;
        }

        string IMetroListControl.DisplayMember
        {
            get => DisplayMember;
            set => DisplayMember = value;
        }

        IFormatProvider IMetroListControl.FormatInfo
        {
            get => FormatInfo;
            set => FormatInfo = value;
        }

        string IMetroListControl.FormatString
        {
            get => FormatString;
            set => FormatString = value;
        }

        bool IMetroListControl.FormattingEnabled
        {
            get => FormattingEnabled;
            set => FormattingEnabled = value;
        }

        object IMetroListControl.SelectedValue
        {
            get => SelectedValue;
            set => SelectedValue = value;
        }

        string IMetroListControl.ValueMember
        {
            get => ValueMember;
            set => ValueMember = value;
        }

        string IMetroListControl.GetItemText( object a ) => GetItemText( a );

        #endregion

        #region IMetroControl

        /// <summary>
        /// The IMetroControl members are read-through or read-write forwards to Control.
        /// </summary>
        bool IMetroControl.CanFocus => CanFocus;

        bool IMetroControl.CanSelect => CanSelect;

        bool IMetroControl.Capture => Capture;

        bool IMetroControl.CausesValidation
        {
            get => CausesValidation;
            set => CausesValidation = value;
        }

        Rectangle IMetroControl.ClientRectangle => ClientRectangle;

        Size IMetroControl.ClientSize
        {
            get => ClientSize;
            set => ClientSize = value;
        }

        IContainer IMetroControl.Container => Container;

        bool IMetroControl.ContainsFocus => ContainsFocus;

        ControlCollection IMetroControl.Controls => Controls;

        bool IMetroControl.Created => Created;

        bool IMetroControl.Disposing => Disposing;

        bool IMetroControl.HasChildren => HasChildren;

        bool IMetroControl.IsHandleCreated => IsHandleCreated;

        string IMetroControl.Name
        {
            get => Name;
            set => Name = value;
        }

        Control IMetroControl.Parent
        {
            get => Parent;
            set => Parent = value;
        }

        Size IMetroControl.PreferredSize => PreferredSize;

        Region IMetroControl.Region
        {
            get => Region;
            set => Region = value;
        }

        int IMetroControl.TabIndex
        {
            get => TabIndex;
            set => TabIndex = value;
        }

        bool IMetroControl.TabStop
        {
            get => TabStop;
            set => TabStop = value;
        }

        object IMetroControl.Tag
        {
            get => Tag;
            set => Tag = value;
        }

        bool IMetroControl.UseWaitCursor
        {
            get => UseWaitCursor;
            set => UseWaitCursor = value;
        }
        #endregion
        #region IMetroComponent

        /// <summary>
        /// Subscribers are attached to the control's own VisibleChanged event, so they fire with
        /// the control as sender.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add => VisibleChanged += value;
            remove => VisibleChanged -= value;
        }

        bool IMetroComponent.Enabled
        {
            get => Enabled;
            set => Enabled = value;
        }

        bool IMetroComponent.IsDisposed => IsDisposed;

        Padding IMetroComponent.Margin
        {
            get => Margin;
            set => Margin = value;
        }

        Padding IMetroComponent.Padding
        {
            get => Padding;
            set => Padding = value;
        }

        bool IMetroComponent.Visible
        {
            get => Visible;
            set => Visible = value;
        }

        Point IMetroComponent.PointToClient( Point a ) => PointToClient( a );

        Point IMetroComponent.PointToScreen( Point a ) => PointToScreen( a );

        Rectangle IMetroComponent.RectangleToClient( Rectangle a ) => RectangleToClient( a );

        Rectangle IMetroComponent.RectangleToScreen( Rectangle a ) => RectangleToScreen( a );

        /// <summary>
        /// Pairs with SuspendLayout below; callers must balance the two.
        /// </summary>
        void IMetroComponent.ResumeLayout() => ResumeLayout();

        void IMetroComponent.SuspendLayout() => SuspendLayout();

        #endregion

        #region IMetroPosition

        /// <summary>
        /// The IMetroPosition members forward to the Control position and size members, so setting
        /// one moves or resizes the control itself.
        /// </summary>
        int IMetroPosition.Bottom => Bottom;

        Rectangle IMetroPosition.Bounds
        {
            get => Bounds;
            set => Bounds = value;
        }

        int IMetroPosition.Height
        {
            get => Height;
            set => Height = value;
        }

        int IMetroPosition.Left
        {
            get => Left;
            set => Left = value;
        }

        Point IMetroPosition.Location
        {
            get => Location;
            set => Location = value;
        }

        int IMetroPosition.Right => Right;

        Size IMetroPosition.Size
        {
            get => Size;
            set => Size = value;
        }

        int IMetroPosition.Top
        {
            get => Top;
            set => Top = value;
        }

        int IMetroPosition.Width
        {
            get => Width;
            set => Width = value;
        }
        #endregion
    }
}
