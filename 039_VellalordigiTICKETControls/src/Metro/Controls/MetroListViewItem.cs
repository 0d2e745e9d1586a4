/*
 * Adapts a WinForms list view row to the Metro component contracts, so the shared renderer and
 * style code can handle it like a control. Appearance setters store a value and then notify a
 * MetroStyle that is created on first use. The Current* members use a selected-state override only
 * while the row is selected and the override is set; otherwise they fall back to the normal value.
 * Geometry comes from the base item's Bounds, which are in list view coordinates. For that reason
 * position setters throw, and invalidation and coordinate conversion are passed to the owning list
 * view. The check box and the image are child renderers, each built once from this row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// A list view row drawn by MetroListViewItemRenderer when its MetroListView owner-draws. Its
    /// sub-items (MetroListViewSubItem) take their colours, padding and font from this row. The
    /// list view sets <see cref="ItemState"/> before each draw.
    /// </summary>
    [MetroStyleName("*.ListViewItem")]
    internal class MetroListViewItem : ListViewItem, IMetroListViewItem, IRelayMouse, IMetroChildStyle
    {
        /// <summary>
        /// Typed view over the row's sub-items.
        /// </summary>
        public class MetroListViewSubItemCollection : ListViewSubItemCollection
        {
            public MetroListViewSubItemCollection(MetroListViewItem owner)
                : base(owner)
            {
            }
        }

        private BorderColors _BorderColor;
        /// <summary>
        /// Null until BorderThickness is assigned; while it is null, BorderThickness returns
        /// _MetroBorderThickness.
        /// </summary>
        private Padding? _BorderThickness;
        private IMetroCheckIndicator _CheckIndicator;
        private bool _DisplayFocus;
        /// <summary>
        /// Starts true, so a new row counts as enabled.
        /// </summary>
        private bool _Enabled = true;
        private IMetroImageListItem _ImageListItem;
        /// <summary>
        /// Set only by Dispose. IsDisposed also reports true once the owning list view is disposed.
        /// </summary>
        private bool _IsDisposed;
        private Padding _Margin;
        private Padding _MetroBorderThickness;
        private Padding _MetroPadding;
        /// <summary>
        /// Null until Padding is assigned; while it is null, Padding returns _MetroPadding.
        /// </summary>
        private Padding? _Padding;
        private RightToLeft _RightToLeft;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;
        private MetroStyle _Style;
        /// <summary>
        /// The alignment used until TextAlign is assigned.
        /// </summary>
        private ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;

        public MetroListViewItem()
        {
        }

        public MetroListViewItem(string text)
            : base(text)
        {
        }

        public MetroListViewItem(string text, int imageIndex)
            : base(text, imageIndex)
        {
        }

        public MetroListViewItem(string text, string imageKey)
            : base(text, imageKey)
        {
        }

        /// <summary>
        /// The key is stored as Name, which the list view's item collection uses for lookups by
        /// key.
        /// </summary>
        public MetroListViewItem(string key, string text, string imageKey)
            : base(text, imageKey)
        {
            Name = key;
        }

        public MetroListViewItem(string key, string text, int imageIndex)
            : base(text, imageIndex)
        {
            Name = key;
        }

        /// <summary>
        /// Raised by Dispose, once, after the row has been removed.
        /// </summary>
        public event EventHandler Disposed;

        public event EventHandler VisibleChanged;

        /// <summary>
        /// The draw state the list view reported for the last paint of this row.
        /// </summary>
        internal ListViewItemStates ItemState { get; set; }

        /// <summary>
        /// The check box drawn in the row while the list view shows check boxes.
        /// </summary>
        internal IMetroCheckIndicator CheckIndicator
        {
            get
            {
                // Null while the row is outside a list view or check boxes are off, so GetBounds
                // and ChildRenderers then skip the check box. Once built, the indicator is kept
                // and reused if check boxes are turned off and on again.
                if (base.ListView != null && base.ListView.CheckBoxes)
                    return _CheckIndicator ?? (_CheckIndicator = new MetroCheckIndicator<IMetroListViewItem>(this));
                return null;
            }
        }

        /// <summary>
        /// The row's image from the list view's image list.
        /// </summary>
        internal IMetroImageListItem ImageListItem
        {
            get
            {
                // Built once. The three delegates select this row's ImageList, ImageIndex and
                // ImageKey, so the image follows later changes to them.
                return _ImageListItem ?? (_ImageListItem = new MetroImageListItem<IMetroListViewItem>(this, x => x.ImageList, x => x.ImageIndex, x => x.ImageKey));
            }
        }

        #region Appearance

        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            // The equality check skips the style notification when the same colours are assigned
            // again.
            set { if (!_BorderColor.Equals(value)) { _BorderColor = value; Style.OnBorderColorChanged(value); } }
        }

        public Padding BorderThickness
        {
            get { return _BorderThickness ?? _MetroBorderThickness; }
            // Any assignment, even of the current value, becomes the explicit thickness and ends
            // the fallback to MetroBorderThickness.
            set { _BorderThickness = value; Style.OnBorderThicknessChanged(value); }
        }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set { if (_DisplayFocus != value) { _DisplayFocus = value; Style.OnDisplayFocusChanged(); } }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set { if (_Enabled != value) { _Enabled = value; Style.OnPropertyChanged(); } }
        }

        public bool IsSelected
        {
            // Mirrors the base Selected flag, which follows the list view's selection.
            get { return Selected; }
        }

        public Padding Margin
        {
            get { return _Margin; }
            set { _Margin = value; Style.OnPropertyChanged(); }
        }

        public Padding MetroBorderThickness
        {
            get { return _MetroBorderThickness; }
            // Set without notifying the style. It only takes effect through BorderThickness, and
            // only while no explicit thickness has been assigned.
            set { _MetroBorderThickness = value; }
        }

        public Padding MetroPadding
        {
            get { return _MetroPadding; }
            // Set without notifying the style. It is only seen through Padding while _Padding is
            // null.
            set { _MetroPadding = value; }
        }

        public Padding Padding
        {
            get { return _Padding ?? _MetroPadding; }
            // Like BorderThickness, any assignment replaces the MetroPadding fallback.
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

        internal MetroStyle Style
        {
            // Created on first read. OnRelayThemeChanged only reaches a style that has already
            // been created.
            get { return _Style ?? (_Style = new MetroStyle(this)); }
        }

        #endregion

        #region IMetroListViewItem

        public new MetroListView ListView
        {
            get { return base.ListView as MetroListView; }
        }

        public new MetroListViewSubItemCollection SubItems
        {
            // Returns a new wrapper on each read; the wrapper is built over this same row.
            get { return new MetroListViewSubItemCollection(this); }
        }

        public new MetroListViewSubItem GetSubItemAt(int x, int y)
        {
            // Returns null where the hit sub-item is a plain ListViewSubItem rather than a
            // MetroListViewSubItem.
            return base.GetSubItemAt(x, y) as MetroListViewSubItem;
        }

        #endregion

        #region IMetroComponent

        public ISite Site { get; set; }

        public bool IsDisposed
        {
            // A row that is in no list view counts as disposed only after Dispose has been called.
            get { return _IsDisposed || (base.ListView != null && base.ListView.IsDisposed); }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return base.ListView as IMetroComponent; }
        }

        MetroStyle IMetroComponent.Style
        {
            get { return Style; }
        }

        /// <summary>
        /// The row's style is named under its list view's, as its "*.ListViewItem" style name asks.
        /// </summary>
        bool IMetroChildStyle.TryGetParentStyleName(out string result)
        {
            // With no list view, or one that does not implement IMetroComponent, the result is
            // null and the method returns false. An empty style name also returns false.
            result = base.ListView is IMetroComponent parent ? parent.Style.Name : null;
            return !string.IsNullOrEmpty(result);
        }

        bool IMetroComponent.Visible
        {
            // Visibility means being in a list view; a row cannot be shown or hidden on its own,
            // so the setter throws.
            get { return base.ListView != null; }
            set { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
            // The flag makes repeat calls do nothing, so Remove and the Disposed event run once.
            if (!_IsDisposed)
            {
                _IsDisposed = true;
                // The row leaves its list view before Disposed is raised, so handlers see it
                // already detached.
                Remove();
                Disposed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Bounds in list view coordinates; deeper portions remove the border, the check box and
        /// image, then the padding.
        /// </summary>
        public Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle bounds = base.Bounds;
            // Portions are compared by enum order. None keeps the raw bounds. A portion above None
            // but not above Padding removes only the border. Any later portion also removes the
            // check box and image, then the padding. Example: Bounds (0,20,200,24) with a 1-pixel
            // border gives (1,21,198,22). With padding of 2 and nothing excluded, the deeper
            // result is (3,23,194,18).
            if (portion > MetroBoundsPortion.None)
            {
                // The border removed is CurrentBorderThickness, so it depends on whether the row
                // is selected.
                ShapeHelper.Deflate(ref bounds, ((IMetroRendered)this).CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Padding)
                {
                    CheckIndicatorWithImageListItemHelper.ExcludeAlign(ref bounds, CheckIndicator, ImageListItem);
                    ShapeHelper.Deflate(ref bounds, Padding);
                }
            }
            return bounds;
        }

        public Size GetPreferredSize(Size proposedSize)
        {
            return MetroListViewItemRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        public void Invalidate()
        {
            // A row outside a list view has nothing to repaint.
            if (base.ListView != null)
                base.ListView.Invalidate(base.Bounds);
        }

        public void Invalidate(Rectangle r)
        {
            // The rectangle is taken as list view coordinates and passed on unchanged.
            if (base.ListView != null)
                base.ListView.Invalidate(r);
        }

        /// <summary>
        /// The row's coordinates are those of its list view.
        /// </summary>
        public Point PointToClient(Point p)
        {
            return base.ListView != null ? base.ListView.PointToClient(p) : p;
        }

        public Point PointToScreen(Point p)
        {
            // With no list view, the point is returned unchanged.
            return base.ListView != null ? base.ListView.PointToScreen(p) : p;
        }

        public Rectangle RectangleToClient(Rectangle r)
        {
            // With no list view, the rectangle is returned unchanged.
            return base.ListView != null ? base.ListView.RectangleToClient(r) : r;
        }

        public Rectangle RectangleToScreen(Rectangle r)
        {
            return base.ListView != null ? base.ListView.RectangleToScreen(r) : r;
        }

        public void Render(Graphics graphics, bool renderBackground)
        {
            // Drawing is delegated to the shared renderer, which reads this row's Current* values
            // and bounds.
            MetroListViewItemRenderer.Default.Render(this, graphics, renderBackground);
        }

        public void RenderBackground(Graphics graphics)
        {
            MetroListViewItemRenderer.Default.RenderBackground(this, graphics);
        }

        /// <summary>
        /// Layout suspension has no meaning for a row, so this call and SuspendLayout do nothing.
        /// </summary>
        void IMetroComponent.ResumeLayout()
        {
        }

        void IMetroComponent.SuspendLayout()
        {
        }

        #endregion

        #region IRelayMouse

        // The list view relays its mouse messages to the item under the pointer; the item redraws
        // so hover and pressed looks follow the pointer.
        void IRelayMouse.OnRelayClick() { }
        void IRelayMouse.OnRelayDoubleClick() { }
        void IRelayMouse.OnRelayMouseClick(MouseEventArgs e) { }
        void IRelayMouse.OnRelayMouseDoubleClick(MouseEventArgs e) { }
        /// <summary>
        /// Only pointer changes that alter the look invalidate: down, up, enter and leave. Clicks,
        /// moves, hovers and wheel turns do nothing.
        /// </summary>
        void IRelayMouse.OnRelayMouseDown(MouseEventArgs e) { Invalidate(); }
        void IRelayMouse.OnRelayMouseEnter() { Invalidate(); }
        void IRelayMouse.OnRelayMouseHover() { }
        void IRelayMouse.OnRelayMouseLeave() { Invalidate(); }
        void IRelayMouse.OnRelayMouseMove(MouseEventArgs e) { }
        void IRelayMouse.OnRelayMouseUp(MouseEventArgs e) { Invalidate(); }
        void IRelayMouse.OnRelayMouseWheel(MouseEventArgs e) { }

        #endregion

        #region IMetroPosition


        int IMetroPosition.Bottom { get { return base.Bounds.Bottom; } }
        /// <summary>
        /// Values are read from base Bounds. The setters throw because ListViewItem.Bounds is
        /// read-only.
        /// </summary>
        Rectangle IMetroPosition.Bounds { get { return base.Bounds; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Height { get { return base.Bounds.Height; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Left { get { return base.Bounds.Left; } set { throw new NotSupportedException(); } }
        Point IMetroPosition.Location { get { return base.Bounds.Location; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Right { get { return base.Bounds.Right; } }
        Size IMetroPosition.Size { get { return base.Bounds.Size; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Top { get { return base.Bounds.Top; } set { throw new NotSupportedException(); } }
        int IMetroPosition.Width { get { return base.Bounds.Width; } set { throw new NotSupportedException(); } }

        #endregion

        #region IMetroRendered

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                // The check indicator comes first when present. The image item always follows,
                // even when the row has no image.
                var checkIndicator = CheckIndicator;
                if (checkIndicator != null)
                    yield return checkIndicator;
                yield return ImageListItem;
            }
        }

        Color IMetroRendered.CurrentBackColor
        {
            // A selected row uses the override only when the override colour is not empty. For
            // example, if SelectedBackColor is empty, a selected row still draws with BackColor.
            get { return IsSelected && !SelectedBackColor.IsEmpty ? SelectedBackColor : BackColor; }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return IsSelected && !SelectedBorderColor.IsEmpty ? SelectedBorderColor : BorderColor; }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            // Unlike the colours, the thickness has no empty check. A selected row always uses
            // SelectedBorderThickness, which is zero on every side until it is set.
            get { return IsSelected ? SelectedBorderThickness : BorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return IsSelected && !SelectedForeColor.IsEmpty ? SelectedForeColor : ForeColor; }
        }

        Font IMetroRenderedText.CurrentFont
        {
            // A null SelectedFont falls back to the row's Font.
            get { return IsSelected && SelectedFont != null ? SelectedFont : Font; }
        }

        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            // Only a style that already exists is invalidated; no style is created just for this.
            if (_Style != null)
                _Style.InvalidateTheme();
        }

        #endregion
    }
}
