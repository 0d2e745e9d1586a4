/*
 * Defines MetroListView, an owner-drawn WinForms ListView whose items, sub-items, column headers
 * and background are painted by the shared Metro renderer and the control's style. The constructor
 * sets control styles and owner drawing and creates a MessageRouter that wraps base.WndProc with
 * the mouse-relay, sub-item and erase-background handlers. WndProc sends messages through that
 * router until Dispose removes it. Style, wrapper collections and router are built lazily by
 * Ensure methods that throw once the control is disposed. Sorting passes through a counter, so
 * OnColumnClick can hold back nested sorts and then sort once.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Native;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("ListView")]
    internal partial class MetroListView : ListView, IMetroListView, IMetroControl, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged, IAssociatedItemProvider<Point, IRelayMouse>, IAssociatedItemProvider<IRelayMouse>, IAssociatedItemProvider
    {
        private BorderColors _BorderColor;
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private MetroValueOrDefaultSlim<Size> _DefaultImageSize;
        private bool _DisplayFocus;
        private MessageRouter _MessageRouter;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private MetroStyle _Style;
        /// <summary>
        /// Depth counter for held-back sorting: Sort does nothing while it is above zero.
        /// OnColumnClick raises and lowers it with Interlocked around the column's click relay.
        /// </summary>
        private int _SuppressSort;
        private SelectedMetroListViewItemCollection _SelectedItems;
        private MetroListViewItemCollection _Items;
        private CheckedMetroListViewItemCollection _CheckedItems;
        private SortedMetroColumnCollection _SortedColumns;
        private MetroColumnHeaderCollection _Columns;

        public MetroListView()
        {
            InitializeComponent();
        }

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaint;

        [Category("Metro Appearance")]
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

        /// <summary>
        /// The disposed check runs on every call, and the disposing check runs only when a router
        /// has to be built. The router receives base.WndProc as its inner window procedure, and the
        /// three handlers are added through its collection initializer.
        /// </summary>
        private void EnsureMessageRouter()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_MessageRouter == null)
            {
                ControlExtends.EnsureNotDisposing(this);
                _MessageRouter = new MessageRouter(new WndProcDelegate(base.WndProc))
                {
                    new ListViewRelayMouseMessagesNotifier(),
                    new VerifyMetroSubItemZeroNotifier(),
                    new ListViewEraseBackgroundFilter()
                };
            }
        }

        private void EnsureStyle()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_Style == null)
            {
                _Style = new MetroStyle(this);
            }
        }

        private void EnsureSelectedItems()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_SelectedItems == null)
            {
                _SelectedItems = new SelectedMetroListViewItemCollection(base.SelectedItems);
            }
        }

        private void EnsureItems()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_Items == null)
            {
                _Items = new MetroListViewItemCollection(base.Items);
            }
        }

        private void EnsureCheckedItems()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_CheckedItems == null)
            {
                _CheckedItems = new CheckedMetroListViewItemCollection(base.CheckedItems);
            }
        }

        private void EnsureSortedColumns()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_SortedColumns == null)
            {
                _SortedColumns = new SortedMetroColumnCollection(this);
            }
        }

        private void EnsureColumns()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_Columns == null)
            {
                _Columns = new MetroColumnHeaderCollection(this);
            }
        }

        /// <summary>
        /// For the Entire portion of sub-item 0 in a row with more than one sub-item, the width is
        /// cut to column 0's width. Example: with column 0 at 120 pixels, the rectangle comes back
        /// 120 wide whatever width GetSubItemRect reported.
        /// </summary>
        internal Rectangle GetAppliedSubItemRect(int itemIndex, int subItemIndex, ItemBoundsPortion portion)
        {
            var subItemRect = GetSubItemRect(itemIndex, subItemIndex, portion);

            var subItemCount = Items[itemIndex].SubItems.Count;
            if (portion == ItemBoundsPortion.Entire && subItemCount > 1)
            {
                if (subItemIndex == 0)
                {
                    subItemRect.Width = Win32.ListView_GetColumnWidth(Handle, 0);
                }
            }
            return subItemRect;
        }

        /// <summary>
        /// The size comes from the native window rectangle once a handle exists, and from Size
        /// before that. Any portion above None removes the border thickness. Only portions above
        /// Padding also remove Padding, so Border and Padding give the same result.
        /// </summary>
        private Rectangle GetBounds(MetroBoundsPortion portion)
        {
            var bounds = new Rectangle(Point.Empty, IsHandleCreated ? Win32.GetWindowRect(Handle).Size : Size);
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

        internal int GetColumnWidth(int index)
        {
            if (View != View.Details)
            {
                return 0;
            }
            throw new NotSupportedException();
        }

        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            return Renderer.GetPreferredSize(this, proposedSize);
        }

        /// <summary>
        /// Outside Details view the result is Empty before any argument is checked. In Details view
        /// the item index, sub-item index and portion are validated in that order, and with no
        /// columns the result is Empty.
        /// </summary>
        internal Rectangle GetSubItemRect(int itemIndex, int subItemIndex, ItemBoundsPortion portion)
        {
            if (View != View.Details)
            {
                return Rectangle.Empty;
            }
            if (itemIndex < 0 || itemIndex >= Items.Count)
            {
                throw new ArgumentOutOfRangeException("itemIndex", string.Format("Invalid Argument {0} value {1}", "itemIndex", itemIndex.ToString(CultureInfo.CurrentCulture)));
            }
            var subItemCount = Items[itemIndex].SubItems.Count;
            if (subItemIndex < 0 || subItemIndex >= subItemCount)
            {
                throw new ArgumentOutOfRangeException("subItemIndex", string.Format("Invalid Argument {0} value {1}", "subItemIndex", subItemIndex.ToString(CultureInfo.CurrentCulture)));
            }
            // ItemBoundsPortion defines the values 0 through 3, and anything outside that range
            // throws InvalidEnumArgumentException.
            if ((int) portion < 0 || (int) portion > 3)

            {
                throw new InvalidEnumArgumentException("portion", (int) portion, typeof (ItemBoundsPortion));
            }
            if (Columns.Count == 0)
            {
                return Rectangle.Empty;
            }
            return Win32.ListView_GetSubItemRect(Handle, itemIndex, subItemIndex, portion);
        }

        /// <summary>
        /// The router is created first, so WndProc routes through it from construction on.
        /// OwnerDraw enables the OnDrawItem, OnDrawSubItem and OnDrawColumnHeader paths below. The
        /// default sorter makes the Sort calls in OnColumnClick and SortedColumns do something.
        /// </summary>
        private void InitializeComponent()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            EnsureMessageRouter();
            SuspendLayout();
            //
            // MetroListView
            //
            HideSelection = true;
            OwnerDraw = true;
            FullRowSelect = true;
            BorderStyle = BorderStyle.None;
            ListViewItemSorter = new DefaultMetroListViewItemSorter();
            ResumeLayout();
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // Sorts triggered while the column handles its click, such as SortedColumns changes
            // that call Refresh, are held back by the counter. After the decrement, a single Sort
            // runs if a sorter is set, and only then is the ColumnClick event raised. The finally
            // block lowers the counter even if the relay throws.
            Interlocked.Increment(ref _SuppressSort);
            try
            {
                IRelayMouse column = Columns[e.Column];
                if (column != null)
                {
                    column.OnRelayClick();
                }
            }
            finally
            {
                Interlocked.Decrement(ref _SuppressSort);
            }
            if (ListViewItemSorter != null)
            {
                Sort();
            }
            base.OnColumnClick(e);
        }

        protected void OnCustomDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            var listViewColumnHeader = base.Columns[e.ColumnIndex] as MetroListViewColumnHeader;
            if (listViewColumnHeader != null)
            {
                e.DrawDefault = false;
                listViewColumnHeader.UpdateBounds(e.Bounds);
                RenderingHelper.RenderComponent(e.Graphics, listViewColumnHeader, e.Bounds, true);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            var eventHandler = CustomPaint;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            var eventHandler = CustomPaintBackground;
            if (!e.Handled && eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        protected virtual void OnDefaultImageSizeChanged(Size value)
        {
        }

        protected virtual void OnDisplayFocusChanged()
        {
            Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// A Metro header receives the bounds WinForms gives it and is rendered by the Metro code.
        /// Any other ColumnHeader falls back to default drawing.
        /// </summary>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            var listViewColumnHeader = base.Columns[e.ColumnIndex] as MetroListViewColumnHeader;
            if (listViewColumnHeader != null)
            {
                e.DrawDefault = false;
                listViewColumnHeader.UpdateBounds(e.Bounds);
                RenderingHelper.RenderComponent(e.Graphics, listViewColumnHeader, e.Bounds, true);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            var metroListViewItem = e.Item as MetroListViewItem;
            e.DrawDefault = metroListViewItem == null || metroListViewItem.ListView == null;
            if (metroListViewItem != null && metroListViewItem.ListView != null)
            {
                // Mono sends no LVM_INSERTITEMW, so sub-item zero is made a metro sub-item here.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT && View == View.Details && !(e.Item.SubItems[0] is MetroListViewSubItem))
                {
                    e.Item.SubItems[0] = VerifyMetroSubItemZeroNotifier.ToMetroListViewSubItem(e.Item, e.Item.SubItems[0]);
                }
                // The draw state is stored on the item before rendering, so the renderer reads the
                // current state from the item.
                metroListViewItem.ItemState = e.State;
                RenderingHelper.RenderComponent(e.Graphics, metroListViewItem, e.Bounds, true);
                e.DrawDefault = false;
            }
            else
            {
                e.DrawDefault = true;
            }
            // base.OnDrawItem still runs, so DrawItem handlers fire after the Metro rendering and
            // see the DrawDefault already chosen here.
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            var metroListViewItem = e.Item as MetroListViewItem;
            var metroListViewSubItem = e.SubItem as MetroListViewSubItem;
            // Metro rendering needs a Metro item still attached to a list view, Details view and a
            // MetroListViewSubItem. Otherwise WinForms draws the sub-item.
            if (metroListViewItem != null && metroListViewItem.ListView != null && View == View.Details && metroListViewSubItem != null)
            {
                RenderingHelper.RenderComponent(e.Graphics, metroListViewSubItem, true);
                e.DrawDefault = false;
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            SetControlStates(MetroControlStates.Press, false);
            base.OnLeave(e);
        }

        internal void OnListViewItemInserted()
        {
        }

        internal void OnListViewItemRemoved()
        {
        }

        /// <summary>
        /// These three handlers pass a theme default change on only while the matching slot has no
        /// override, so an explicit BorderThickness, DefaultImageSize or Padding stays in effect.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroDefaultImageSizeChanged(Size value)
        {
            if (!_DefaultImageSize.ValueOverrided)
            {
                OnDefaultImageSizeChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged(EventArgs.Empty);
            }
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

        protected sealed override void OnPaint(PaintEventArgs e)
        {
            using (var paintArgs = new MetroPaintEventArgs(e))
            {
                // CustomPaint runs first, and if a handler marks it handled nothing else is drawn.
                // Otherwise CustomPaintBackground gets the same args, and Render draws the
                // background only if that handler left Handled false. A background handler can
                // therefore replace just the background.
                OnCustomPaint(paintArgs);
                if (!paintArgs.Handled)
                {
                    OnCustomPaintBackground(paintArgs);
                    Render(e.Graphics, !paintArgs.Handled);
                    paintArgs.Handled = true;
                }
            }
        }

        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (var paintArgs = new MetroPaintEventArgs(pevent))
            {
                // A CustomPaintBackground handler that sets Handled stops the Metro background
                // from being drawn.
                OnCustomPaintBackground(paintArgs);
                if (!paintArgs.Handled)
                {
                    RenderBackground(pevent.Graphics);
                    paintArgs.Handled = true;
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            Style.SetControlStates(value, add);
        }

        public new void Sort()
        {
            // CompareExchange with 0 for both values is an atomic read of the counter and never
            // changes it.
            if (Interlocked.CompareExchange(ref _SuppressSort, 0, 0) == 0)
            {
                base.Sort();
            }
        }

        private bool TryGetColumnHeaderAt(Point point, out IMetroListViewColumnHeader result)
        {
            EnsureColumns();
            // HasHeader is checked first because HitTest throws when there is no header. Without a
            // header the result is false with null.
            int index = _Columns.HasHeader ? _Columns.HitTest(point) : -1;
            result = index > -1 ? Columns[index] : null;
            return result != null;
        }

        private bool TryGetColumnHeaderAt(Point point, out MetroListViewColumnHeader result)
        {
            EnsureColumns();
            int index = _Columns.HasHeader ? _Columns.HitTest(point) : -1;
            result = index > -1 ? Columns[index] : null;
            return result != null;
        }

        /// <summary>
        /// Items are hit-tested before column headers, and the first match is returned as the
        /// IRelayMouse target.
        /// </summary>
        private bool TryGetImpl(Point value, out IRelayMouse result)
        {
            result = null;

            MetroListViewItem metroListViewItem;
            if (TryGetListViewItemAt(value, out metroListViewItem))
            {
                result = metroListViewItem;
            }
            else
            {
                MetroListViewColumnHeader metroListViewColumnHeader;
                if (TryGetColumnHeaderAt(value, out metroListViewColumnHeader))
                {
                    result = metroListViewColumnHeader;
                }
            }
            return result != null;
        }

        protected bool TryGetItemAt(int x, int y, out MetroListViewItem result)
        {
            var listViewItem = GetItemAt(x, y);
            result = listViewItem as MetroListViewItem;
            return result != null;
        }

        private bool TryGetListViewItemAt(Point point, out IMetroListViewItem result)
        {
            result = GetItemAt(point.X, point.Y) as IMetroListViewItem;
            return result != null;
        }

        private bool TryGetListViewItemAt(Point point, out MetroListViewItem result)
        {
            result = GetItemAt(point.X, point.Y) as MetroListViewItem;
            return result != null;
        }

        protected override void WndProc(ref Message m)
        {
            // Once Dispose has cleared the router, messages go straight to the base window
            // procedure.
            if (_MessageRouter != null)
            {
                _MessageRouter.RouteMessage(ref m);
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
                // Interlocked.Exchange takes the router and clears the field in one step, so only
                // one caller gets it to dispose, and WndProc falls back to base.WndProc
                // afterwards. The using statement disposes the router, and it also accepts null.
                using (var messageRouter = Interlocked.Exchange(ref _MessageRouter, null))
                {
                }
            }
            base.Dispose(disposing);
        }
    }
}
