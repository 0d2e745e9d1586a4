/*
 * Turns a WinForms menu item into an owner-drawn Metro component that MetroMenuItemRenderer sizes
 * and paints. The menu first calls OnMeasureItem, which reports the renderer's preferred size. It
 * then calls OnDrawItem, which records the draw bounds and selected state before rendering.
 * GetBounds, the position members, Focused and the Current* members all read these recorded
 * values, so they are empty or unselected until the first draw. Appearance setters store the value
 * and notify a MetroStyle that is created on first use. Explicit padding and border thickness fall
 * back to the Metro values until they are assigned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// An owner-drawn menu item painted by MetroMenuItemRenderer. Its bounds and selected state are
    /// those of the last draw the menu asked for.
    /// </summary>
    [MetroStyleName("*.MenuItem")]
    internal class MetroMenuItem : MenuItem, IMetroMenuItem
    {
        private Color _BackColor;
        private BorderColors _BorderColor;
        private Padding? _BorderThickness;
        /// <summary>
        /// The bounds of the last OnDrawItem; empty until the item has been drawn.
        /// </summary>
        private Rectangle _Bounds;
        private bool _DisplayFocus;
        /// <summary>
        /// Starts as the system menu font, so an item can be measured before any Font is set.
        /// </summary>
        private Font _Font = SystemFonts.MenuFont;
        private Color _ForeColor;
        private bool _IsDisposed;
        /// <summary>
        /// Overwritten by each OnDrawItem from the draw state.
        /// </summary>
        private bool _IsSelected;
        private Padding _Margin;
        private Padding _MetroBorderThickness;
        private Padding _MetroPadding;
        private Padding? _Padding;
        private RightToLeft _RightToLeft;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;
        private MetroStyle _Style;
        private ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;

        public MetroMenuItem()
        {
            // OwnerDraw is needed; without it the menu draws the item itself and never calls
            // OnMeasureItem or OnDrawItem.
            OwnerDraw = true;
        }

        public MetroMenuItem(string text)
            : base(text)
        {
            OwnerDraw = true;
        }

        public event EventHandler VisibleChanged;

        #region Appearance

        public Color BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; Style.OnPropertyChanged(); }
        }

        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set { if (!_BorderColor.Equals(value)) { _BorderColor = value; Style.OnBorderColorChanged(value); } }
        }

        public Padding BorderThickness
        {
            get { return _BorderThickness ?? _MetroBorderThickness; }
            // Any assignment becomes the explicit thickness and ends the fallback to
            // MetroBorderThickness.
            set { _BorderThickness = value; Style.OnBorderThicknessChanged(value); }
        }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set { if (_DisplayFocus != value) { _DisplayFocus = value; Style.OnDisplayFocusChanged(); } }
        }

        public Font Font
        {
            get { return _Font; }
            set { _Font = value; Style.OnPropertyChanged(); }
        }

        public Color ForeColor
        {
            get { return _ForeColor; }
            set { _ForeColor = value; Style.OnPropertyChanged(); }
        }

        public bool IsSelected
        {
            // Reflects the state of the last draw, not a live query of the menu.
            get { return _IsSelected; }
        }

        public Padding Margin
        {
            get { return _Margin; }
            set { _Margin = value; Style.OnPropertyChanged(); }
        }

        public Padding MetroBorderThickness
        {
            get { return _MetroBorderThickness; }
            // Not passed to the style. It is only seen through BorderThickness while no explicit
            // value is set.
            set { _MetroBorderThickness = value; }
        }

        public Padding MetroPadding
        {
            get { return _MetroPadding; }
            set { _MetroPadding = value; }
        }

        public Padding Padding
        {
            get { return _Padding ?? _MetroPadding; }
            // Any assignment replaces the MetroPadding fallback.
            set { _Padding = value; Style.OnPropertyChanged(); }
        }

        public RightToLeft RightToLeft
        {
            get { return _RightToLeft; }
            set { _RightToLeft = value; }
        }

        public Color SelectedBackColor
        {
            get { return _SelectedBackColor; }
            set { _SelectedBackColor = value; Style.OnPropertyChanged(); }
        }

        public BorderColors SelectedBorderColor
        {
            get { return _SelectedBorderColor; }
            set { _SelectedBorderColor = value; Style.OnSelectedBorderColorChanged(value); }
        }

        public Padding SelectedBorderThickness
        {
            get { return _SelectedBorderThickness; }
            set { _SelectedBorderThickness = value; Style.OnSelectedBorderThicknessChanged(value); }
        }

        public Font SelectedFont
        {
            get { return _SelectedFont; }
            set { _SelectedFont = value; Style.OnPropertyChanged(); }
        }

        public Color SelectedForeColor
        {
            get { return _SelectedForeColor; }
            set { _SelectedForeColor = value; Style.OnPropertyChanged(); }
        }

        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set { _TextAlign = value; Style.OnPropertyChanged(); }
        }

        private MetroStyle Style
        {
            get { return _Style ?? (_Style = new MetroStyle(this)); }
        }

        #endregion

        #region Owner draw

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // The size comes from the renderer, measured with Size.Empty as the proposal. The base
            // call then raises MeasureItem, so a handler sees the computed size and may change it.
            Size size = GetPreferredSize(Size.Empty);
            e.ItemWidth = size.Width;
            e.ItemHeight = size.Height;
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Bounds and selection are recorded before Render, because the renderer reads them
            // back through GetBounds and the Current* members. For example, a draw whose State
            // includes Selected makes _IsSelected true for that paint.
            _Bounds = e.Bounds;
            _IsSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Render(e.Graphics, true);
            // The base call raises DrawItem after the Metro painting, so a handler draws on top of
            // it.
            base.OnDrawItem(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set whether or not disposing is true.
            _IsDisposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region IMetroComponent

        bool IMetroComponent.Focused
        {
            // The item counts as focused exactly when its last draw was selected.
            get { return _IsSelected; }
        }

        public bool IsDisposed
        {
            get { return _IsDisposed; }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            // Parent is the containing menu; it counts as the Metro parent only if it implements
            // IMetroComponent.
            get { return Parent as IMetroComponent; }
        }

        MetroStyle IMetroComponent.Style
        {
            get { return Style; }
        }

        public Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle bounds = _Bounds;
            // Works like the list view row but with no check box or image, so deeper portions
            // remove only the padding. Example: draw bounds (0,0,150,22), a selected item with
            // zero SelectedBorderThickness, and padding of 4 give (4,4,142,14).
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref bounds, ((IMetroRendered)this).CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Padding)
                {
                    ShapeHelper.Deflate(ref bounds, Padding);
                }
            }
            return bounds;
        }

        public Size GetPreferredSize(Size proposedSize)
        {
            return MetroMenuItemRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        /// <summary>
        /// A menu item has no window of its own; the menu repaints it when it is shown.
        /// </summary>
        public void Invalidate()
        {
        }

        public void Invalidate(Rectangle r)
        {
        }

        public Point PointToClient(Point p)
        {
            // Coordinates pass through unchanged, because the item has no window to convert
            // against.
            return p;
        }

        public Point PointToScreen(Point p)
        {
            return p;
        }

        public Rectangle RectangleToClient(Rectangle r)
        {
            return r;
        }

        public Rectangle RectangleToScreen(Rectangle r)
        {
            return r;
        }

        public void Render(Graphics graphics, bool renderBackground)
        {
            // Painting is delegated to the shared renderer; OnDrawItem has already set the state
            // it reads.
            MetroMenuItemRenderer.Default.Render(this, graphics, renderBackground);
        }

        public void RenderBackground(Graphics graphics)
        {
            MetroMenuItemRenderer.Default.RenderBackground(this, graphics);
        }

        /// <summary>
        /// Layout suspension does nothing for a menu item, and neither does SuspendLayout.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
        }

        void IMetroComponent.SuspendLayout()
        {
        }

        #endregion

        #region IMetroPosition

        int IMetroPosition.Bottom { get { return _Bounds.Bottom; } }
        /// <summary>
        /// Values are read from the last draw's bounds. The setters throw because the menu places
        /// its items.
        /// </summary>
        Rectangle IMetroPosition.Bounds { get { return _Bounds; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Height { get { return _Bounds.Height; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Left { get { return _Bounds.Left; } set { throw new NotSupportedException(); } }
        Point IMetroPosition.Location { get { return _Bounds.Location; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Right { get { return _Bounds.Right; } }
        Size IMetroPosition.Size { get { return _Bounds.Size; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Top { get { return _Bounds.Top; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Width { get { return _Bounds.Width; } set { throw new NotSupportedException(); } }

        #endregion

        #region IMetroRendered

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            // A menu item has no child renderers.
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        Color IMetroRendered.CurrentBackColor
        {
            // Selection here is the last draw's state. The override applies only when it is not
            // empty.
            get { return _IsSelected && !SelectedBackColor.IsEmpty ? SelectedBackColor : BackColor; }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return _IsSelected && !SelectedBorderColor.IsEmpty ? SelectedBorderColor : BorderColor; }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            // There is no empty check, so a selected item always uses SelectedBorderThickness,
            // which is zero until it is set.
            get { return _IsSelected ? SelectedBorderThickness : BorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return _IsSelected && !SelectedForeColor.IsEmpty ? SelectedForeColor : ForeColor; }
        }

        Font IMetroRenderedText.CurrentFont
        {
            // A null SelectedFont falls back to Font.
            get { return _IsSelected && SelectedFont != null ? SelectedFont : Font; }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only a style that already exists is invalidated; none is created just for this.
            if (_Style != null)
                _Style.InvalidateTheme();
        }

        #endregion
    }
}
