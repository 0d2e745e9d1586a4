/*
 * A WinForms button that paints itself through a Metro renderer and keeps its appearance state in
 * a MetroStyle that is created on first use. Property setters compare the old and new value and,
 * on a change, forward a notification to the style. Border thickness, default image size and
 * padding each keep a theme default and an optional override in a MetroValueOrDefaultSlim; the
 * Metro* setters notify only while no override is in place. Mouse, keyboard and enable events
 * become Hover, Press and Disabled control states on the style. Window messages pass through a
 * MessageRouter wrapping base.WndProc, which is created in the constructor and detached and
 * disposed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// The Current* values pick the Selected* variants while the native check state of the button
    /// is set, and the normal values otherwise.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    [DefaultEvent("Click")]
    [MetroStyleName("Button")]
    class MetroButton : Button, IMetroButton, IRelayThemeChanged
    {
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds a theme default, written by MetroBorderThickness, and an override, written by the
        /// BorderThickness setter; _DefaultImageSize and _Padding follow the same split.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private MetroValueOrDefaultSlim<Size> _DefaultImageSize;
        private bool _DisplayFocus;
        /// <summary>
        /// Created by InitializeComponent during construction and set back to null in Dispose;
        /// WndProc sends messages through it only while the field is non-null.
        /// </summary>
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;
        /// <summary>
        /// Created lazily by EnsureStyle, so the theme relay and the change hooks only reach a
        /// style once something has asked for it.
        /// </summary>
        private MetroStyle _Style;
        private int _SuspendLayout;
        private VectorGraphic _VectorGraphic;

        public event EventHandler TextAlignChanged;

        internal virtual IEnumerable<IMetroComponent> ChildRenderers
        {
            // A plain button has no nested renderable parts; subclasses can override this to
            // expose some to the renderer.
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        protected Padding CurrentBorderThickness
        {
            get { return IsSelected ? SelectedBorderThickness : BorderThickness; }
        }

        protected Font CurrentFont
        {
            get
            {
                // When selected, a null SelectedFont falls back to Font, so a selected button
                // without its own font keeps the normal one.
                return !IsSelected ? Font : SelectedFont ?? Font;
            }
        }

        protected sealed override Padding DefaultPadding
        {
            // WinForms uses DefaultPadding while Padding has not been set, so the theme value held
            // in MetroPadding becomes the button's effective padding in that case.
            get { return _Padding.DefaultValue; }
        }

        internal virtual MessageRouter MessageRouter
        {
            get
            {
                // Creates the router on demand if the field is null, for example after Dispose has
                // cleared it.
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }

        public Size MetroDefaultImageSize
        {
            get { return _DefaultImageSize.DefaultValue; }
            
            set
            {
                // Only the theme default changes here; OnMetroDefaultImageSizeChanged passes the
                // change on only when no override has been set.
                if (_DefaultImageSize.DefaultValue != value)
                {
                    _DefaultImageSize.DefaultValue = value;
                    OnMetroDefaultImageSizeChanged(value);
                }
            }
        }

        internal virtual IMetroRenderer Renderer
        {
            // Subclasses can override this to swap the painter; painting, background painting and
            // preferred size all go through it.
            get { return MetroButtonRenderer.Default; }
        }

        internal MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }

        public MetroButton()
        {
            // Sets the paint styles and creates the message router before the control is used.
            InitializeComponent();
        }

        public Size DefaultImageSize
        {
            get
            {
                // Reading this property goes through the Style property, which creates the style
                // if needed, and calls Ensure on it before the slot's value is read.
                Style.Ensure();
                return _DefaultImageSize.Value;
            }
            
            set
            {
                // Assigning this property goes through OverridingValue before the comparison,
                // while the MetroDefaultImageSize setter leaves the override slot alone.
                _DefaultImageSize.OverridingValue();

                if (_DefaultImageSize.OverrideValue != value)
                {
                    _DefaultImageSize.OverrideValue = value;
                    OnDefaultImageSizeChanged(value);
                }
            }
        }

        public BorderColors BorderColor
        {
            get
            {

                return _BorderColor;
            }

            set
            {
                // Equality goes through MetroComparerProvider, so assigning a value the comparer
                // calls equal raises no notification and leaves the style untouched.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        public Padding BorderThickness
        {
            get 
            {
                return _BorderThickness.Value;
            }
            
            set
            {
                _BorderThickness.OverridingValue();
                
                if (_BorderThickness.OverrideValue != value)
                {
                    // The override is stored and the style is told directly, whatever the theme
                    // default currently holds.
                    _BorderThickness.OverrideValue = value;
                    OnBorderThicknessChanged(value);
                }
            }
        }

        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }
            
            set
            {
                // Changes only the theme default; OnMetroBorderThicknessChanged forwards it to the
                // style only when BorderThickness has not been overridden.
                if (_BorderThickness.DefaultValue != value)
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }

        public Padding MetroPadding
        {
            get { return _Padding.DefaultValue; }
            
            set
            {
                if (_Padding.DefaultValue != value)
                {
                    // OnMetroPaddingChanged raises PaddingChanged only when _Padding reports no
                    // override, so layout follows a new theme padding only in that case.
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            // Null when the parent is not a Metro component, and also when there is no parent.
            get { return Parent as IMetroComponent; }
        }

        MetroStyle IMetroComponent.Style
        {
            get
            {
                EnsureStyle();
                return Style;
            }
        }

        bool IMetroComponent.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            // Delegates to the internal virtual overload so subclasses can change how the portions
            // are computed.
            return GetBounds(portion);
        }

        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            // Sealed so that size calculation always goes through the renderer, which sees the
            // same bounds and padding it paints with.
            return Renderer.GetPreferredSize(this, proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle rectangle)
        {
            Invalidate(rectangle);
        }

        void IMetroComponent.Invalidate()
        {
            Invalidate();
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            // Interface callers such as a Metro parent can paint this button into their own
            // Graphics through the same renderer path as OnPaint.
            Render(graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            RenderBackground(graphics);
        }

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        MessageRouter IMetroControl.MessageRouter
        {
            get { return MessageRouter; }
        }

        Image IMetroImage.CurrentImage
        {
            get
            {
                // All image sources and the default size are passed to the helper, which chooses
                // among them; reading DefaultImageSize here also ensures the style.
                return VectorGraphicHelper.GetCurrentImage(Image, _VectorGraphic, ImageList, ImageIndex, ImageKey, DefaultImageSize);
            }
        }

        public VectorGraphic VectorGraphic
        {
            get { return _VectorGraphic; }
            set
            {
                // Uses reference identity, so assigning a different but equivalent graphic still
                // counts as a change.
                if (ReferenceEquals(_VectorGraphic, value))
                    return;

                _VectorGraphic = value;
                OnVectorGraphicChanged();
            }
        }

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get { return ChildRenderers; }
        }

        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                // Selection is read from the native check state, so the handle is involved each
                // time the renderer asks for the current color.
                Color color = IsSelected ? SelectedBackColor : BackColor;

                Debug.Assert(!color.IsEmpty);
                // An empty color trips the assertion in debug builds; otherwise Magenta is painted
                // instead.
                if (color.IsEmpty)
                    color = Color.Magenta;

                return color;
            }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                // The same empty-value rule applies to the border: an empty BorderColors is
                // replaced by an all-Magenta one.
                BorderColors borderColorForeColor = IsSelected ? SelectedBorderColor : BorderColor;

                Debug.Assert(!borderColorForeColor.IsEmpty);
                if (borderColorForeColor.IsEmpty)
                    borderColorForeColor = new BorderColors(Color.Magenta);

                return borderColorForeColor;
            }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get
            {
                // Mirrors CurrentBackColor: SelectedForeColor when checked, ForeColor otherwise,
                // with Magenta standing in for an empty color.
                Color color = IsSelected ? SelectedForeColor : ForeColor;

                Debug.Assert(!color.IsEmpty);
                if (color.IsEmpty)
                    color = Color.Magenta;

                return color;
            }
        }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            
            set
            {
                if (_DisplayFocus != value)
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }

        Font IMetroRenderedText.CurrentFont
        {
            get { return CurrentFont; }
        }

        public bool IsSelected
        {
            // Reading Control.Handle creates the window handle if it does not exist yet; a null
            // check state reads as false.
            get { return Win32.Button_GetCheck(Handle).GetValueOrDefault(); }
            // The check state lives only in the native window, not in a field, so it is tied to
            // the current handle.
            set { Win32.Button_SetCheck(Handle, value); }
        }

        public Color SelectedBackColor
        {
            get
            {
                return _SelectedBackColor;
            }

            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_SelectedBackColor, value))
                {
                    _SelectedBackColor = value;
                    OnSelectedBackColorChanged();
                }
            }
        }

        public BorderColors SelectedBorderColor
        {
            get
            {
                return _SelectedBorderColor;
            }

            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_SelectedBorderColor, value))
                {
                    _SelectedBorderColor = value;
                    OnSelectedBorderColorChanged(value);
                }
            }
        }

        public Padding SelectedBorderThickness
        {
            get { return _SelectedBorderThickness; }
            
            set
            {
                if (_SelectedBorderThickness != value)
                {
                    _SelectedBorderThickness = value;
                    OnSelectedBorderThicknessChanged(value);
                }
            }
        }

        public Color SelectedForeColor
        {
            get { return _SelectedForeColor; }
            
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_SelectedForeColor, value))
                {
                    _SelectedForeColor = value;
                    OnSelectedForeColorChanged();
                }
            }
        }

        public Font SelectedFont
        {
            get { return _SelectedFont; }
            
            set
            {
                if (!MetroComparerProvider<Font>.Default.Equals(_SelectedFont, value))
                {
                    _SelectedFont = value;
                    OnSelectedFontChanged();
                }
            }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only a style or router that already exists is told about the theme change; nothing
            // is created here.
            if (_Style != null)
                _Style.InvalidateTheme();

            if (_MessageRouter != null)
                _MessageRouter.OnRelayThemeChanged();
        }

        void EnsureMessageRouter()
        {
            // Checked before the null test, so reaching this after disposal goes through
            // EnsureNotDisposed first.
            this.EnsureNotDisposed();

            if (_MessageRouter == null)
            {
                this.EnsureNotDisposing();
                // The router receives base.WndProc as its fallback, so it can hand messages on to
                // the default Button processing without recursing into the override below.
                _MessageRouter = new MessageRouter(base.WndProc);
            }
        }

        void EnsureStyle()
        {
            this.EnsureNotDisposed();
            // Passes the control itself so the style can read the button's properties and state.
            if (_Style == null)
                _Style = new MetroStyle(this);
        }

        internal virtual Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // With a handle the full window rectangle size from Win32 is used, otherwise the
            // managed Size; only the size is kept, so the origin is always (0,0).
            Rectangle bounds = new Rectangle(Point.Empty, !IsHandleCreated ? Size : Win32.GetWindowRect(Handle).Size);

            // Portions are cumulative by enum order: above None the border is removed, and
            // above Padding the padding is removed too. For a 100x40 button with a 2-pixel border
            // and padding of 5, the inner rectangle is 86x26 at (7,7). A portion equal to Border
            // or Padding removes only the border.
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Border)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref bounds, Padding);
                    }
                }

            }

            return bounds;
        }

        /// <summary>
        /// UserPaint with OptimizedDoubleBuffer lets the sealed paint overrides draw everything
        /// into a buffer, and ResizeRedraw repaints the whole control on every resize.
        /// </summary>
        void InitializeComponent()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.OptimizedDoubleBuffer, true);

            EnsureMessageRouter();
        }

        void LogClick()
        {
            // Text wins when non-empty, then Tag, then ImageKey: with empty Text, a null Tag and
            // ImageKey "save", the log line reads "[save] clicked".
            object title = String.IsNullOrEmpty(Text) ? (Tag ?? ImageKey) : Text;
            Log.AddNormal(String.Format("[{0}] clicked", title));
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        protected override void OnClick(EventArgs e)
        {
            // Clicks on buttons placed directly inside a MetroMessageBox are not logged; the Click
            // event is raised in every case.
            if (!(this.Parent is MetroMessageBox))
            {
                LogClick();
            }
            base.OnClick(e);
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> eventHandler = CustomPaint;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            EventHandler<MetroPaintEventArgs> eventHandler = CustomPaintBackground;
            // Skipped when an earlier handler already marked the arguments handled.
            if (!e.Handled && eventHandler != null)
                eventHandler(this, e);
        }

        protected virtual void OnDefaultImageSizeChanged(Size value)
        {
        }

        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Runs after the base so Enabled already holds the new value; Disabled is added when
            // the button becomes disabled and removed when it is enabled again.
            SetControlStates(MetroControlStates.Disabled, !Enabled);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Space pressed or released mirrors the Press state that a left mouse button sets, as
            // long as no earlier handler consumed the key.
            if (!e.Handled && e.KeyCode == Keys.Space)
                SetControlStates(MetroControlStates.Press, true);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (!e.Handled && e.KeyCode == Keys.Space)
                SetControlStates(MetroControlStates.Press, false);
            base.OnKeyUp(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Clears Press when focus leaves, so a press started with Space or the mouse does not
            // stay drawn as pressed after the matching key or button release never arrives.
            SetControlStates(MetroControlStates.Press, false);
            base.OnLeave(e);
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // While an override is in place the effective thickness has not changed, so the style
            // is not notified.
            if (!_BorderThickness.ValueOverrided)
                OnBorderThicknessChanged(value);
        }

        protected virtual void OnMetroDefaultImageSizeChanged(Size value)
        {
            if (!_DefaultImageSize.ValueOverrided)
                OnDefaultImageSizeChanged(value);
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
                OnPaddingChanged(EventArgs.Empty);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left mouse button shows the pressed look; other buttons leave Press
            // untouched.
            if (e.Button == MouseButtons.Left)
                SetControlStates(MetroControlStates.Press, true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetControlStates(MetroControlStates.Hover, false);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                SetControlStates(MetroControlStates.Press, false);
            base.OnMouseUp(e);
        }

        protected sealed override void OnPaint(PaintEventArgs e)
        {
            using (MetroPaintEventArgs args = new MetroPaintEventArgs(e))
            {
                // A CustomPaint handler that sets Handled replaces all painting, including
                // background and content.
                OnCustomPaint(args);
                if (!args.Handled)
                {
                    OnCustomPaintBackground(args);
                    // If a CustomPaintBackground handler marked the arguments handled, the
                    // renderer draws the content without its own background.
                    Render(e.Graphics, !args.Handled);

                    // Marked handled before the arguments are disposed at the end of the using
                    // block.
                    args.Handled = true;
                }
            }
         }

        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (MetroPaintEventArgs args = new MetroPaintEventArgs(pevent))
            {
                // A handler that sets Handled stops the renderer's background; otherwise the
                // renderer paints it.
                OnCustomPaintBackground(args);
                if (!args.Handled)
                {
                    RenderBackground(pevent.Graphics);
                    args.Handled = true;
                }
            }
        }

        protected virtual void OnSelectedBackColorChanged()
        {
            // The selected colors and font have no dedicated style hook, so they go through the
            // generic OnPropertyChanged.
            Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedBorderColorChanged(BorderColors value)
        {
            Style.OnSelectedBorderColorChanged(value);
        }

        protected virtual void OnSelectedBorderThicknessChanged(Padding value)
        {
            Style.OnSelectedBorderThicknessChanged(value);
        }

        protected virtual void OnSelectedFontChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnSelectedForeColorChanged()
        {
            Style.OnPropertyChanged();
        }

        protected virtual void OnTextAlignChanged()
        {
            EventHandler handler = TextAlignChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected virtual void OnVectorGraphicChanged()
        {
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        /// <summary>
        /// Every Hover, Press and Disabled change funnels through here into the style, which
        /// creates it on first use.
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            Style.SetControlStates(value, add);
        }

        protected override void WndProc(ref Message m)
        {
            // Once the router exists it receives every message and decides when to pass it to
            // base.WndProc; the direct base call covers messages that arrive while the field is
            // null.
            if (_MessageRouter != null)
                _MessageRouter.RouteMessage(ref m);
            else
                base.WndProc(ref m);
        }

        #region IMetroButtonBase Members

        /// <summary>
        /// The members from here on are explicit interface pass-throughs to the matching Button or
        /// Control members, so Metro code can reach them through the interfaces alone.
        /// </summary>
        bool IMetroButtonBase.AutoEllipsis
        {
            get { return base.AutoEllipsis; } 
            set { base.AutoEllipsis = value; }
        }

        int IMetroButtonBase.ImageIndex
        {
            get { return base.ImageIndex;} 
            set { base.ImageIndex = value; }
        }

        string IMetroButtonBase.ImageKey
        {
            get { return base.ImageKey; }
            set { base.ImageKey = value; }
        }

        ImageList IMetroButtonBase.ImageList
        {
            get { return base.ImageList; }
            set { base.ImageList = value; }
        }

        bool IMetroButtonBase.UseMnemonic
        {
            get { return base.UseMnemonic; } 
            set { base.UseMnemonic = value; }
        }

        #endregion
        #region IMetroControl Members

        /// <summary>
        /// Read-only pass-throughs; setters are provided only where the base property can be set.
        /// </summary>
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

        #endregion
        #region IMetroTextImageRelation Members

        TextImageRelation IMetroTextImageRelation.TextImageRelation
        {
            get { return base.TextImageRelation; }
            set { base.TextImageRelation = value; }
        }

        #endregion
        #region IMetroImage Members

        Image IMetroImage.Image
        {
            get { return base.Image; }
            set { base.Image = value; }
        }

        ContentAlignment IMetroImage.ImageAlign
        {
            get { return base.ImageAlign; }
            set { base.ImageAlign = value; }
        }

        #endregion
        #region IMetroComponent Members

        /// <summary>
        /// Handlers are attached straight to the base VisibleChanged event, so adding and removing
        /// through the interface acts on the same list as the control's own event.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IMetroComponent.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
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

        #endregion
        #region IMetroPosition Members

        /// <summary>
        /// Position members forward to the base Control geometry; Bottom and Right stay read-only
        /// as they are derived values.
        /// </summary>
        int IMetroPosition.Bottom
        {
            get { return base.Bottom; }
        }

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

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The router is taken out of the field and the field set to null in one step, then
                // disposed by the using block; later messages reach base.WndProc directly, and a
                // null field makes the using block skip Dispose.
                using (Interlocked.Exchange(ref _MessageRouter, null))
                {
                }
            }

            base.Dispose(disposing);
        }
    }
}
