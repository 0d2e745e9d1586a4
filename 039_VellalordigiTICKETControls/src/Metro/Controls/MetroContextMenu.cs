/*
 * Adapts a WinForms ContextMenu to the Metro component contracts so that Metro styling and
 * rendering can treat it like a control. Appearance values (colors, font, border, padding,
 * DisplayFocus) are stored locally and announced through change events or forwarded to a lazily
 * created MetroStyle. Geometry is read from the menu's Handle on every access, and each geometry
 * setter throws NotSupportedException. Popup and collapse notifications drive the Visible flag.
 * Drawing is delegated to MetroContextMenuRenderer.Default, and theme changes only invalidate a
 * style that already exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;


using BorderColors = Vellalor.digiTICKET.Controls.Metro.Controls.BorderColors;
using MouseButtons = System.Windows.Forms.MouseButtons;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// MetroStyleNameResolver reads this attribute's name when it resolves a raw style name from
    /// this type.
    /// </summary>
    [MetroStyleName("ContextMenu")]
    internal class MetroContextMenu : ContextMenu, Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroContextMenu, IMetroMenu, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged, IWin32Window
    {
        private bool _DisplayFocus;

        /// <summary>
        /// DisplayFocus has no event of its own: a real change is passed straight to the style.
        /// </summary>
        public bool DisplayFocus
        {
            get { return _DisplayFocus; }

            set
            {
                if (!(_DisplayFocus == value))
                {
                    _DisplayFocus = value;
                    OnDisplayFocusChanged();
                }
            }
        }

        protected virtual void OnDisplayFocusChanged()
        {
            // Style creates the MetroStyle on first use and throws ObjectDisposedException once
            // the menu is disposed, so this setter fails after disposal.
            Style.OnDisplayFocusChanged();
        }

        private void InitializeComponent()
        { }

        #region from MetroBase

        public MetroContextMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each MetroMenuItem is cast to MenuItem and handed to the base constructor as an array.
        /// </summary>
        public MetroContextMenu(IEnumerable<MetroMenuItem> menuItems)
            : base(menuItems.Cast<MenuItem>().ToArray())
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base collapse handlers run first, and then Visible turns false, so VisibleChanged
        /// fires after Collapse subscribers.
        /// </summary>
        protected override void OnCollapse(EventArgs e)
        {
            base.OnCollapse(e);
            Visible = false;
        }

        /// <summary>
        /// Visible turns true before the base raises Popup, so VisibleChanged subscribers run
        /// before Popup subscribers.
        /// </summary>
        protected override void OnPopup(EventArgs e)
        {
            Visible = true;
            base.OnPopup(e);
        }

        public event EventHandler VisibleChanged;

        protected virtual void OnVisibleChanged()
        {
            EventHandler eventHandler = VisibleChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        private bool _Visible;

        public bool Visible
        {
            // The getter returns the last assigned value; VisibleChanged is raised only when it
            // changes.
            get { return _Visible; }

            set
            {
                if (!(_Visible == value))
                {
                    _Visible = value;
                    OnVisibleChanged();
                }
            }
        }

        #endregion

        #region from Control3

        public event EventHandler BackColorChanged;

        private System.Drawing.Color _BackColor;

        protected virtual void OnBackColorChanged()
        {
            EventHandler eventHandler = BackColorChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Compared through MetroComparerProvider, so BackColorChanged fires only for a real
        /// change. The renderer reads this value through IMetroRendered.CurrentBackColor.
        /// </summary>
        public System.Drawing.Color BackColor
        {
            get { return _BackColor; }

            set
            {
                if (!MetroComparerProvider<System.Drawing.Color>.Default.Equals(_BackColor, value))
                {
                    _BackColor = value;
                    OnBackColorChanged();
                }
            }
        }

        private BorderColors _BorderColor;

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        /// <summary>
        /// Unlike the colors that only raise events, a border color change is pushed into the
        /// style.
        /// </summary>
        public BorderColors BorderColor
        {
            get { return _BorderColor; }

            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// Thickness actually in effect, shared by GetBounds and the renderer.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get { return BorderThickness; }
        }

        /// <summary>
        /// Holds both a style-supplied default (MetroBorderThickness) and an explicit override
        /// (BorderThickness); Value is what readers see.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// OverridingValue is called on every assignment, even one that repeats the current
        /// override. The style is notified only when OverrideValue actually changes.
        /// </summary>
        public Padding BorderThickness
        {
            get { return _BorderThickness.Value; }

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

        private System.Drawing.Font _Font;

        protected virtual void OnFontChanged()
        {
            EventHandler eventHandler = FontChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public System.Drawing.Font Font
        {
            get { return _Font; }

            set
            {
                if (!MetroComparerProvider<System.Drawing.Font>.Default.Equals(_Font, value))
                {
                    _Font = value;
                    OnFontChanged();
                }
            }
        }

        private System.Drawing.Color _ForeColor;

        public event EventHandler FontChanged;

        /// <summary>
        /// A context menu is always reported as enabled and never as focused. Setting Enabled
        /// through the interface throws NotSupportedException.
        /// </summary>
        bool IMetroComponent.Enabled
        {
            get { return true; }

            set { throw new NotSupportedException(); }
        }

        bool IMetroComponent.Focused
        {
            get { return false; }
        }

        protected virtual void OnForeColorChanged()
        {
            EventHandler eventHandler = ForeColorChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public System.Drawing.Color ForeColor
        {
            get { return _ForeColor; }

            set
            {
                if (!MetroComparerProvider<System.Drawing.Color>.Default.Equals(_ForeColor, value))
                {
                    _ForeColor = value;
                    OnForeColorChanged();
                }
            }
        }

        public event EventHandler ForeColorChanged;

        public bool IsDisposed { get; private set; }

        Padding IMetroComponent.Margin
        {
            get { return Padding.Empty; }

            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// This is the default layer. Changing it notifies the style only while ValueOverrided is
        /// false, so a theme default does not announce a change that an explicit BorderThickness
        /// already masks.
        /// </summary>
        public Padding MetroBorderThickness
        {
            get { return _BorderThickness.DefaultValue; }

            set
            {
                if (_BorderThickness.DefaultValue != value)
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        public Padding MetroPadding
        {
            get { return _Padding.DefaultValue; }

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
        /// Same default-versus-override rule as border thickness: PaddingChanged fires for a new
        /// default only when no override is in effect.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return MetroParent; }
        }

        /// <summary>
        /// Null when SourceControl is unset or is not a Metro component. The coordinate conversions
        /// below dereference it, so they need a Metro source control.
        /// </summary>
        private IMetroComponent MetroParent
        {
            get { return SourceControl as IMetroComponent; }
        }

        internal IMetroRenderer Renderer
        {
            get { return MetroContextMenuRenderer.Default; }
        }

        protected virtual Padding DefaultPadding
        {
            get { return _Padding.DefaultValue; }
        }

        private MetroValueOrDefaultSlim<Padding> _Padding;

        protected virtual void OnPaddingChanged(EventArgs e)
        {
            EventHandler eventHandler = PaddingChanged;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        public Padding Padding
        {
            get { return _Padding.Value; }

            set
            {
                _Padding.OverridingValue();

                if (_Padding.OverrideValue != value)
                {
                    _Padding.OverrideValue = value;
                    OnPaddingChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler PaddingChanged;

        MetroStyle IMetroComponent.Style
        {
            get
            {
                EnsureStyle();
                return Style;
            }
        }

        private MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }

        /// <summary>
        /// Created by EnsureStyle on first access through Style. OnRelayThemeChanged reads the
        /// field directly so that it never creates one.
        /// </summary>
        private MetroStyle _Style;

        /// <summary>
        /// Checks disposal before creating, so no style is ever built for a disposed menu.
        /// </summary>
        private void EnsureStyle()
        {
            EnsureNotDisposed();

            if (_Style == null)
            {
                _Style = new MetroStyle(this);
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        /// <summary>
        /// Starts from the full size at the origin and peels layers off in enum order: any portion
        /// past None removes the border, and only a portion past Padding also removes the padding.
        /// Example: Size 200x100, a 1-pixel border and 4-pixel padding, with Deflate trimming each
        /// side, give 1,1,198,98 for Border or Padding and 5,5,190,90 for any later portion.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            var result = new Rectangle(Point.Empty, Size);

            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref result, CurrentBorderThickness);

                if (portion > MetroBoundsPortion.Border)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref result, Padding);
                    }
                }
            }

            return result;
        }

        Size IMetroComponent.GetPreferredSize(Size proposedSize)
        {
            return Renderer.GetPreferredSize(this, proposedSize);
        }

        /// <summary>
        /// Invalidation requests are accepted and ignored; painting goes through Render and
        /// RenderBackground.
        /// </summary>
        public void Invalidate(Rectangle r)
        { }

        public void Invalidate()
        { }

        Point IMetroComponent.PointToClient(Point p)
        {
            return PointToClient(p);
        }

        /// <summary>
        /// Converts through the parent component and then shifts by the menu's Bounds location.
        /// PointToScreen below applies the same two steps in reverse.
        /// </summary>
        private Point PointToClient(Point p)
        {
            p = MetroParent.PointToClient(p);
            p.Offset(-Bounds.X, -Bounds.Y);
            return p;
        }

        Point IMetroComponent.PointToScreen(Point p)
        {
            return PointToScreen(p);
        }

        private Point PointToScreen(Point p)
        {
            p = MetroParent.PointToScreen(p);
            p.Offset(Bounds.X, Bounds.Y);
            return p;
        }

        /// <summary>
        /// Only the location is converted; the size is kept as given.
        /// </summary>
        Rectangle IMetroComponent.RectangleToClient(Rectangle r)
        {
            r.Location = PointToClient(r.Location);
            return r;
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle r)
        {
            r.Location = PointToScreen(r.Location);
            return r;
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            Render(graphics, renderBackground);
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            Renderer.Render(this, graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            RenderBackground(graphics);
        }

        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        void IMetroComponent.ResumeLayout() { }

        void IMetroComponent.SuspendLayout() { }

        #endregion

        /// <summary>
        /// IsDisposed is set after the base disposal, and from then on EnsureNotDisposed, and
        /// anything reaching Style, throws ObjectDisposedException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            IsDisposed = true;
        }

        protected void EnsureNotDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        Control IMetroContextMenu.SourceControl
        {
            get { return SourceControl; }
        }

        #region from MetroContextMenu

        public int Bottom
        {
            get { return Bounds.Bottom; }
        }

        /// <summary>
        /// Every geometry property below derives from this rectangle, which Win32.GetWindowRect
        /// reads from Handle on each access. Nothing is cached, and each setter throws
        /// NotSupportedException.
        /// </summary>
        public Rectangle Bounds
        {
            get { return Win32.GetWindowRect(Handle); }
            set { throw new NotSupportedException(); }
        }

        MenuItem IMetroMenu.MdiListItem
        {
            get { return MdiListItem; }
        }

        Menu.MenuItemCollection IMetroMenu.MenuItems
        {
            get { return MenuItems; }
        }

        string IMetroMenu.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        object IMetroMenu.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        public int Height
        {
            get { return Bounds.Height; }
            set { throw new NotSupportedException(); }
        }

        public int Left
        {
            get { return Bounds.Left; }
            set { throw new NotSupportedException(); }
        }

        public Point Location
        {
            get { return Bounds.Location; }
            set { throw new NotSupportedException(); }
        }

        public int Right
        {
            get { return Bounds.Right; }
        }

        public Size Size
        {
            get { return Bounds.Size; }
            set { throw new NotSupportedException(); }
        }

        public int Top
        {
            get { return Bounds.Top; }
            set { throw new NotSupportedException(); }
        }

        public int Width
        {
            get { return Bounds.Width; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The menu reports no child components to the renderer.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        Color IMetroRendered.CurrentBackColor
        {
            get { return BackColor; }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return BorderColor; }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return ForeColor; }
        }

        IntPtr IWin32Window.Handle
        {
            get { return Handle; }
        }

        /// <summary>
        /// Only a style that already exists is invalidated. A menu that was never styled, or one
        /// that is disposed, is not given a new style by a theme change.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
            {
                _Style.InvalidateTheme();
            }
        }

        #endregion
    }
}
