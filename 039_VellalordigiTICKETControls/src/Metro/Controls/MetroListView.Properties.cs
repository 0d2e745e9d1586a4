/*
 * Supplies MetroListView's property surface: explicit interface members that forward to the
 * inherited ListView and Control members, the Metro styling properties, and typed wrapper
 * collections. Border thickness, padding and default image size each live in a slot with a theme
 * default, written by the Metro* property, and an override, written by the plain property. The
 * item, selection, check and column wrappers pass every call on to the underlying WinForms
 * collection and cast elements to the Metro types. SortedColumns keeps its own ordered
 * column/sort-order list and re-sorts the owner after each change. MetroColumnHeaderCollection
 * talks to the native header window for hit-testing and item bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    partial class MetroListView
    {
        #region Final relays

        /// <summary>
        /// Each relay in this region passes straight through to the member of the same name on this
        /// control, so a value set through an interface behaves the same as one set on the control
        /// directly.
        /// </summary>
        System.Windows.Forms.ItemActivation IMetroListView.Activation
        {
            get { return Activation; }
            set { Activation = value; }
        }

        System.Windows.Forms.ListViewAlignment IMetroListView.Alignment
        {
            get { return Alignment; }
            set { Alignment = value; }
        }

        bool IMetroListView.AllowColumnReorder
        {
            get { return AllowColumnReorder; }
            set { AllowColumnReorder = value; }
        }

        bool IMetroListView.AutoArrange
        {
            get { return AutoArrange; }
            set { AutoArrange = value; }
        }

        bool IMetroListView.BackgroundImageTiled
        {
            get { return BackgroundImageTiled; }
            set { BackgroundImageTiled = value; }
        }

        bool IMetroListView.CheckBoxes
        {
            get { return CheckBoxes; }
            set { CheckBoxes = value; }
        }

        System.Windows.Forms.ListView.CheckedIndexCollection IMetroListView.CheckedIndices
        {
            get { return CheckedIndices; }
        }

        /// <summary>
        /// Returns the CheckedMetroListViewItemCollection over base.CheckedItems, created on first
        /// use and reused on later calls. The attributes keep it out of the property grid and out
        /// of designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        MetroListView.CheckedMetroListViewItemCollection IMetroListView.CheckedItems
        {
            get
            {
                EnsureCheckedItems();
                return _CheckedItems;
            }
        }

        System.Windows.Forms.ListViewItem IMetroListView.FocusedItem
        {
            get { return FocusedItem; }
        }

        bool IMetroListView.FullRowSelect
        {
            get { return FullRowSelect; }
            set { FullRowSelect = value; }
        }

        bool IMetroListView.GridLines
        {
            get { return GridLines; }
            set { GridLines = value; }
        }

        System.Windows.Forms.ListViewGroupCollection IMetroListView.Groups
        {
            get { return Groups; }
        }

        System.Windows.Forms.ColumnHeaderStyle IMetroListView.HeaderStyle
        {
            get { return HeaderStyle; }
            set { HeaderStyle = value; }
        }

        bool IMetroListView.HideSelection
        {
            get { return HideSelection; }
            set { HideSelection = value; }
        }

        bool IMetroListView.HotTracking
        {
            get { return HotTracking; }
            set { HotTracking = value; }
        }

        bool IMetroListView.HoverSelection
        {
            get { return HoverSelection; }
            set { HoverSelection = value; }
        }

        System.Windows.Forms.ListViewInsertionMark IMetroListView.InsertionMark
        {
            get { return InsertionMark; }
        }

        bool IMetroListView.LabelEdit
        {
            get { return LabelEdit; }
            set { LabelEdit = value; }
        }

        bool IMetroListView.LabelWrap
        {
            get { return LabelWrap; }
            set { LabelWrap = value; }
        }

        ImageList IMetroListView.LargeImageList
        {
            get { return LargeImageList; }
            set { LargeImageList = value; }
        }

        IComparer IMetroListView.ListViewItemSorter
        {
            get { return ListViewItemSorter; }
            set { ListViewItemSorter = value; }
        }

        bool IMetroListView.MultiSelect
        {
            get { return MultiSelect; }
            set { MultiSelect = value; }
        }

        bool IMetroListView.Scrollable
        {
            get { return Scrollable; }
            set { Scrollable = value; }
        }

        System.Windows.Forms.ListView.SelectedIndexCollection IMetroListView.SelectedIndices
        {
            get { return SelectedIndices; }
        }

        /// <summary>
        /// Hides ListView.SelectedItems for callers that hold a MetroListView and returns the
        /// reused wrapper over base.SelectedItems. Code inside the class still reaches the WinForms
        /// collection through base.SelectedItems, as SelectedItem below does.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedMetroListViewItemCollection SelectedItems
        {
            get
            {
                EnsureSelectedItems();
                return _SelectedItems;
            }
        }

        bool IMetroListView.ShowGroups
        {
            get { return ShowGroups; }
            set { ShowGroups = value; }
        }

        bool IMetroListView.ShowItemToolTips
        {
            get { return ShowItemToolTips; }
            set { ShowItemToolTips = value; }
        }

        ImageList IMetroListView.SmallImageList
        {
            get { return SmallImageList; }
            set { SmallImageList = value; }
        }

        ImageList IMetroListView.StateImageList
        {
            get { return StateImageList; }
            set { StateImageList = value; }
        }

        System.Drawing.Size IMetroListView.TileSize
        {
            get { return TileSize; }
            set { TileSize = value; }
        }

        System.Windows.Forms.ListViewItem IMetroListView.TopItem
        {
            get { return TopItem; }
            set { TopItem = value; }
        }

        bool IMetroListView.UseCompatibleStateImageBehavior
        {
            get { return UseCompatibleStateImageBehavior; }
            set { UseCompatibleStateImageBehavior = value; }
        }

        System.Windows.Forms.View IMetroListView.View
        {
            get { return View; }
            set { View = value; }
        }

        int IMetroListView.VirtualListSize
        {
            get { return VirtualListSize; }
            set { VirtualListSize = value; }
        }

        bool IMetroListView.VirtualMode
        {
            get { return VirtualMode; }
            set { VirtualMode = value; }
        }

        bool IMetroControl.CanFocus
        {
            get { return CanFocus; }
        }

        bool IMetroControl.CanSelect
        {
            get { return CanSelect; }
        }

        bool IMetroControl.Capture
        {
            get { return Capture; }
        }

        bool IMetroControl.CausesValidation
        {
            get { return CausesValidation; }
            set { CausesValidation = value; }
        }

        Rectangle IMetroControl.ClientRectangle
        {
            get { return ClientRectangle; }
        }

        Size IMetroControl.ClientSize
        {
            get { return ClientSize; }
            set { ClientSize = value; }
        }

        IContainer IMetroControl.Container
        {
            get { return Container; }
        }

        bool IMetroControl.ContainsFocus
        {
            get { return ContainsFocus; }
        }

        System.Windows.Forms.Control.ControlCollection IMetroControl.Controls
        {
            get { return Controls; }
        }

        bool IMetroControl.Created
        {
            get { return Created; }
        }

        bool IMetroControl.Disposing
        {
            get { return Disposing; }
        }

        bool IMetroControl.HasChildren
        {
            get { return HasChildren; }
        }

        bool IMetroControl.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        string IMetroControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        System.Windows.Forms.Control IMetroControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        Size IMetroControl.PreferredSize
        {
            get { return PreferredSize; }
        }

        Region IMetroControl.Region
        {
            get { return Region; }
            set { Region = value; }
        }

        int IMetroControl.TabIndex
        {
            get { return TabIndex; }
            set { TabIndex = value; }
        }

        bool IMetroControl.TabStop
        {
            get { return TabStop; }
            set { TabStop = value; }
        }

        object IMetroControl.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        bool IMetroControl.UseWaitCursor
        {
            get { return UseWaitCursor; }
            set { UseWaitCursor = value; }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            // Null when there is no parent or when the parent is not itself an IMetroComponent.
            get { return Parent as IMetroComponent; }
        }

        MetroStyle IMetroComponent.Style
        {
            get
            {
                // Goes through EnsureStyle, so the style is built on first access and the call
                // throws on a disposed control.
                EnsureStyle();
                return Style;
            }
        }

        /// <summary>
        /// Handlers added through the interface are attached to the inherited
        /// Control.VisibleChanged event, so they fire for the same changes as handlers added to the
        /// control directly.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IMetroComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IMetroComponent.IsDisposed
        {
            get { return IsDisposed; }
        }

        Padding IMetroComponent.Margin
        {
            get { return Margin; }
            set { Margin = value; }
        }

        Padding IMetroComponent.Padding
        {
            get { return Padding; }
            set { Padding = value; }
        }

        bool IMetroComponent.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        System.Drawing.Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            // Forwards to the private GetBounds in the main class, which starts from the window
            // size and trims it by border and padding according to portion.
            return GetBounds(portion);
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

        Point IMetroComponent.PointToClient(Point a)
        {
            return PointToClient(a);
        }

        Point IMetroComponent.PointToScreen(Point a)
        {
            return PointToScreen(a);
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle a)
        {
            return RectangleToClient(a);
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle a)
        {
            return RectangleToScreen(a);
        }

        void IMetroComponent.ResumeLayout()
        {
            ResumeLayout();
        }

        void IMetroComponent.SuspendLayout()
        {
            SuspendLayout();
        }

        int IMetroPosition.Bottom
        {
            get { return Bottom; }
        }

        Rectangle IMetroPosition.Bounds
        {
            get { return Bounds; }
            set { Bounds = value; }
        }

        int IMetroPosition.Height
        {
            get { return Height; }
            set { Height = value; }
        }

        int IMetroPosition.Left
        {
            get { return Left; }
            set { Left = value; }
        }

        Point IMetroPosition.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        int IMetroPosition.Right
        {
            get { return Right; }
        }

        Size IMetroPosition.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        int IMetroPosition.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        int IMetroPosition.Width
        {
            get { return Width; }
            set { Width = value; }
        }

        #endregion

        /// <summary>
        /// Exposes the inherited WinForms column collection, which Columns below hides.
        /// MetroColumnHeaderCollection reads and changes columns only through this property.
        /// </summary>
        internal ListView.ColumnHeaderCollection BaseColumns
        {
            get { return base.Columns; }
        }

        /// <summary>
        /// Hides ListView.Items. Every call returns the same MetroListViewItemCollection, created
        /// over base.Items on first use, and the call throws once the control is disposed.
        /// </summary>
        public new MetroListViewItemCollection Items
        {
            get
            {
                EnsureItems();
                return _Items;
            }
        }

        /// <summary>
        /// Created on first use and kept for the life of the control, so the sort list persists
        /// between calls and between column clicks.
        /// </summary>
        public SortedMetroColumnCollection SortedColumns
        {
            get
            {
                EnsureSortedColumns();
                return _SortedColumns;
            }
        }

        /// <summary>
        /// Typed as IList&lt;MetroListViewColumnHeader&gt;, but it is backed by
        /// MetroColumnHeaderCollection, which also offers the header hit-test used by the main
        /// class.
        /// </summary>
        public new IList<MetroListViewColumnHeader> Columns
        {
            get
            {
                EnsureColumns();
                return _Columns;
            }
        }

        private Padding CurrentBorderThickness
        {
            get { return BorderThickness; }
        }

        /// <summary>
        /// WinForms falls back to DefaultPadding while Padding has not been set, so the theme value
        /// stored through MetroPadding becomes the control's default padding.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get { return _Padding.DefaultValue; }
        }

        Messages.MessageRouter IMetroControl.MessageRouter
        {
            get { return MessageRouter; }
        }

        /// <summary>
        /// The untyped lookup is not supported. Callers use one of the typed overloads below, which
        /// both end in TryGetImpl.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            throw new NotSupportedException();
        }

        bool IAssociatedItemProvider<IRelayMouse>.TryGetItem(object value, out IRelayMouse result)
        {
            // A value that is not a boxed Point becomes Point.Empty, so the lookup then hit-tests
            // at the client origin.
            return TryGetImpl((value as Point?) ?? Point.Empty, out result);
        }

        bool IAssociatedItemProvider<Point, IRelayMouse>.TryGetItem(Point value, out IRelayMouse result)
        {
            return TryGetImpl(value, out result);
        }

        public Size DefaultImageSize
        {
            get
            {
                // Style.Ensure() runs before the value is read, so whatever the style sets up on
                // first use is in place by then.
                Style.Ensure();
                return _DefaultImageSize.Value;
            }

            set
            {
                // OverridingValue() is called on every set, including a set to the current value.
                // OnDefaultImageSizeChanged runs only when OverrideValue actually changes.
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
            get { return _BorderColor; }

            set
            {
                // Equality comes from the default MetroComparerProvider comparer for BorderColors.
                // OnBorderColorChanged, which passes the new value to the style, runs only on a
                // real change.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// The getter reads the combined Value of the slot, while the setter writes only its
        /// override. MetroBorderThickness below writes the default of the same slot.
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

        bool IMetroComponent.Focused
        {
            get { return Focused; }
        }

        /// <summary>
        /// A changed default calls OnMetroBorderThicknessChanged, which forwards to
        /// OnBorderThicknessChanged only while the slot reports no override.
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

        /// <summary>
        /// A changed default reaches OnMetroPaddingChanged, which raises PaddingChanged only while
        /// no override is set. DefaultPadding returns this same value.
        /// </summary>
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
        /// The list view exposes no child Metro renderers. Items, sub-items and column headers are
        /// painted from the owner-draw handlers in the main class instead.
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

        /// <summary>
        /// The style and router are notified only if they already exist, so a theme change does not
        /// create them. Items and Columns, however, are created on demand by their getters. The
        /// foreach casts each element to IRelayThemeChanged, which throws InvalidCastException for
        /// an element that does not implement it; an item that is not a MetroListViewItem fails
        /// earlier, in the wrapper's enumerator.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
            {
                _Style.InvalidateTheme();
            }
            if (_MessageRouter != null)
            {
                _MessageRouter.OnRelayThemeChanged();
            }
            foreach (IRelayThemeChanged item in Items)
            {
                item.OnRelayThemeChanged();
            }
            foreach (IRelayThemeChanged item in Columns)
            {
                item.OnRelayThemeChanged();
            }
        }

        /// <summary>
        /// EnsureMessageRouter throws on a disposed control. It also refuses to build a new router
        /// while the control is disposing, but an existing router is still returned in that case.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                EnsureMessageRouter();
                return _MessageRouter;
            }
        }

        public Size MetroDefaultImageSize
        {
            get { return _DefaultImageSize.DefaultValue; }

            set
            {
                if (_DefaultImageSize.DefaultValue != value)
                {
                    _DefaultImageSize.DefaultValue = value;
                    OnMetroDefaultImageSizeChanged(value);
                }
            }
        }

        /// <summary>
        /// All list views share the single MetroListViewRenderer.Default instance for painting and
        /// preferred size.
        /// </summary>
        private IMetroRenderer Renderer
        {
            get { return MetroListViewRenderer.Default; }
        }

        /// <summary>
        /// Returns the first entry of the WinForms selection, or null when nothing is selected. The
        /// cast throws InvalidCastException if that entry is a plain ListViewItem.
        /// </summary>
        public MetroListViewItem SelectedItem
        {
            get { return base.SelectedItems.Count > 0 ? (MetroListViewItem) base.SelectedItems[0] : null; }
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
        /// The owner collection is kept in a WeakValue and read back through Owner on every member.
        /// The wrapper stores nothing else, so it always reflects the current selection.
        /// </summary>
        [ListBindable(false)]
        public class SelectedMetroListViewItemCollection : IReadOnlyList<MetroListViewItem>, IList
        {
            private WeakValue<SelectedListViewItemCollection> _Owner;

            private SelectedListViewItemCollection Owner
            {
                get { return _Owner.Value; }
            }

            public virtual MetroListViewItem this[string key]
            {
                // The owner's result is cast as is; WinForms gives null for a key that is not
                // found, and null passes through the cast.
                get { return (MetroListViewItem) Owner[key]; }
            }

            public SelectedMetroListViewItemCollection(SelectedListViewItemCollection owner)
            {
                _Owner = new WeakValue<SelectedListViewItemCollection>(owner);
            }

            bool ICollection.IsSynchronized
            {
                get { return ((ICollection) Owner).IsSynchronized; }
            }

            object ICollection.SyncRoot
            {
                get { return ((ICollection) Owner).SyncRoot; }
            }

            public void CopyTo(Array dest, int index)
            {
                Owner.CopyTo(dest, index);
            }

            public IEnumerator GetEnumerator()
            {
                return Owner.GetEnumerator();
            }

            /// <summary>
            /// The generic enumerator casts each selected item to MetroListViewItem, so a plain
            /// item in the selection throws while enumerating. The public non-generic GetEnumerator
            /// returns the owner's items without any cast.
            /// </summary>
            IEnumerator<MetroListViewItem> IEnumerable<MetroListViewItem>.GetEnumerator()
            {
                return Owner.Cast<MetroListViewItem>().GetEnumerator();
            }

            bool IList.IsFixedSize
            {
                get { return ((IList) Owner).IsFixedSize; }
            }

            public bool IsReadOnly
            {
                get { return Owner.IsReadOnly; }
            }

            object IList.this[int index]
            {
                get { return Owner[index]; }

                set
                {
                    var metUiControlListViewItem = value as MetroListViewItem;
                    if (value == null)
                    {
                        throw new ArgumentException("value");
                    }
                    ((IList) Owner)[index] = metUiControlListViewItem;
                }
            }

            int IList.Add(object value)
            {
                var listViewItem = value as MetroListViewItem;
                if (value == null)
                {
                    throw new ArgumentException("value");
                }
                return ((IList) Owner).Add(listViewItem);
            }

            public void Clear()
            {
                Owner.Clear();
            }

            bool IList.Contains(object item)
            {
                return ((IList) Owner).Contains(item);
            }

            int IList.IndexOf(object item)
            {
                return ((IList) Owner).IndexOf(item);
            }

            void IList.Insert(int index, object value)
            {
                var listViewItem = value as MetroListViewItem;
                if (value == null)
                {
                    throw new ArgumentException("value");
                }
                ((IList) Owner).Insert(index, listViewItem);
            }

            void IList.Remove(object value)
            {
                ((IList) Owner).Remove(value);
            }

            void IList.RemoveAt(int index)
            {
                ((IList) Owner).RemoveAt(index);
            }

            [Browsable(false)]
            public int Count
            {
                get { return Owner.Count; }
            }

            public MetroListViewItem this[int index]
            {
                get { return (MetroListViewItem) Owner[index]; }
            }

            public bool Contains(MetroListViewItem item)
            {
                return Owner.Contains(item);
            }

            public virtual bool ContainsKey(string key)
            {
                return Owner.ContainsKey(key);
            }

            public int IndexOf(MetroListViewItem item)
            {
                return Owner.IndexOf(item);
            }

            public virtual int IndexOfKey(string key)
            {
                return Owner.IndexOfKey(key);
            }
        }


        /// <summary>
        /// Typed view over the control's ListViewItemCollection. Its typed members take and return
        /// MetroListViewItem, and its IList members reject other item types with ArgumentException
        /// before passing the call to the owner.
        /// </summary>
        [ListBindable(false)]
        internal class MetroListViewItemCollection : IList<MetroListViewItem>, IList
        {
            private WeakValue<ListViewItemCollection> _Owner;

            private ListViewItemCollection Owner
            {
                get { return _Owner.Value; }
            }

            public virtual MetroListViewItem this[string key]
            {
                get { return (MetroListViewItem) Owner[key]; }
            }

            internal MetroListViewItemCollection(ListViewItemCollection owner)
            {
                _Owner = new WeakValue<ListViewItemCollection>(owner);
            }

            bool ICollection.IsSynchronized
            {
                get { return ((ICollection) Owner).IsSynchronized; }
            }

            object ICollection.SyncRoot
            {
                get { return ((ICollection) Owner).SyncRoot; }
            }

            public void CopyTo(Array dest, int index)
            {
                Owner.CopyTo(dest, index);
            }

            [Browsable(false)]
            public int Count
            {
                get { return Owner.Count; }
            }

            public bool IsReadOnly
            {
                get { return Owner.IsReadOnly; }
            }

            /// <summary>
            /// Null is rejected here with ArgumentNullException before the owner sees it. Contains,
            /// Remove and Insert apply the same rule.
            /// </summary>
            public virtual void Add(MetroListViewItem value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                Owner.Add(value);
            }

            public virtual void Clear()
            {
                Owner.Clear();
            }

            public bool Contains(MetroListViewItem item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                return Owner.Contains(item);
            }

            /// <summary>
            /// Copies in list order through the typed enumerator, so each item is cast to
            /// MetroListViewItem while it is written. Writing starts at arrayIndex.
            /// </summary>
            public void CopyTo(MetroListViewItem[] array, int arrayIndex)
            {
                if (array == null)
                {
                    throw new ArgumentNullException("array");
                }
                foreach (MetroListViewItem current in ((IEnumerable<MetroListViewItem>) this))
                {
                    array[arrayIndex++] = current;
                }
            }

            /// <summary>
            /// Membership is checked first so the result can report whether anything was removed,
            /// because Owner.Remove returns nothing.
            /// </summary>
            public virtual bool Remove(MetroListViewItem item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                var result = false;
                if (Owner.IndexOf(item) > -1)
                {
                    Owner.Remove(item);
                    result = true;
                }
                return result;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return Owner.GetEnumerator();
            }

            IEnumerator<MetroListViewItem> IEnumerable<MetroListViewItem>.GetEnumerator()
            {
                return Owner.Cast<MetroListViewItem>().GetEnumerator();
            }

            bool IList.IsFixedSize
            {
                get { return ((IList) Owner).IsFixedSize; }
            }

            object IList.this[int index]
            {
                get { return ((IList) Owner)[index]; }

                set
                {
                    // Only MetroListViewItem instances get through, and null fails the is-test
                    // too. The boxed value itself is then handed on.
                    if (!(value is MetroListViewItem))
                    {
                        throw new ArgumentException("value");
                    }
                    ((IList) Owner)[index] = value;
                }
            }

            int IList.Add(object item)
            {
                if (!(item is MetroListViewItem))
                {
                    throw new ArgumentException("item");
                }
                return ((IList) Owner).Add(item);
            }

            bool IList.Contains(object item)
            {
                return ((IList) Owner).Contains(item);
            }

            int IList.IndexOf(object item)
            {
                return ((IList) Owner).IndexOf(item);
            }

            void IList.Insert(int index, object item)
            {
                if (!(item is MetroListViewItem))
                {
                    throw new ArgumentException("item");
                }
                ((IList) Owner).Insert(index, item);
            }

            void IList.Remove(object item)
            {
                ((IList) Owner).Remove(item);
            }

            public virtual MetroListViewItem this[int index]
            {
                get { return (MetroListViewItem) Owner[index]; }

                set { Owner[index] = value; }
            }

            public int IndexOf(MetroListViewItem item)
            {
                return Owner.IndexOf(item);
            }

            public void Insert(int index, MetroListViewItem item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                Owner.Insert(index, item);
            }

            public virtual void RemoveAt(int index)
            {
                Owner.RemoveAt(index);
            }

            /// <summary>
            /// Each Add and Insert overload below builds a new MetroListViewItem from its arguments
            /// and hands it to the owner. It returns the owner's result, which is the added item,
            /// cast back.
            /// </summary>
            public virtual MetroListViewItem Add(string text)
            {
                return (MetroListViewItem) Owner.Add(new MetroListViewItem(text));
            }

            public virtual MetroListViewItem Add(string text, int imageIndex)
            {
                return (MetroListViewItem) Owner.Add(new MetroListViewItem(text, imageIndex));
            }

            public virtual MetroListViewItem Add(string text, string imageKey)
            {
                return (MetroListViewItem) Owner.Add(new MetroListViewItem(text, imageKey));
            }

            public virtual MetroListViewItem Add(string key, string text, string imageKey)
            {
                return (MetroListViewItem) Owner.Add(new MetroListViewItem(key, text, imageKey));
            }

            public virtual MetroListViewItem Add(string key, string text, int imageIndex)
            {
                return (MetroListViewItem) Owner.Add(new MetroListViewItem(key, text, imageIndex));
            }

            /// <summary>
            /// The array is cast element by element to ListViewItem, and the owner adds the items
            /// as one range.
            /// </summary>
            public void AddRange(MetroListViewItem[] items)
            {
                if (items == null)
                {
                    throw new ArgumentNullException("items");
                }
                Owner.AddRange(items.Cast<ListViewItem>().ToArray());
            }

            public void AddRange(MetroListViewItemCollection items)
            {
                Owner.AddRange(items.Cast<ListViewItem>().ToArray());
            }

            public virtual bool ContainsKey(string key)
            {
                return Owner.ContainsKey(key);
            }

            /// <summary>
            /// Searches by key through the owner, optionally in all sub-items, and casts every
            /// match. A plain ListViewItem among the matches throws InvalidCastException.
            /// </summary>
            public MetroListViewItem[] Find(string key, bool searchAllSubItems)
            {
                return Owner.Find(key, searchAllSubItems).Cast<MetroListViewItem>().ToArray();
            }

            public virtual int IndexOfKey(string key)
            {
                return Owner.IndexOfKey(key);
            }

            public MetroListViewItem Insert(int index, string text)
            {
                return (MetroListViewItem) Owner.Insert(index, new MetroListViewItem(text));
            }

            public MetroListViewItem Insert(int index, string text, int imageIndex)
            {
                return (MetroListViewItem) Owner.Insert(index, new MetroListViewItem(text, imageIndex));
            }

            public MetroListViewItem Insert(int index, string text, string imageKey)
            {
                return (MetroListViewItem) Owner.Insert(index, new MetroListViewItem(text, imageKey));
            }

            public virtual MetroListViewItem Insert(int index, string key, string text, string imageKey)
            {
                return (MetroListViewItem) Owner.Insert(index, new MetroListViewItem(key, text, imageKey));
            }

            public virtual MetroListViewItem Insert(int index, string key, string text, int imageIndex)
            {
                return (MetroListViewItem) Owner.Insert(index, new MetroListViewItem(key, text, imageIndex));
            }

            public virtual void RemoveByKey(string key)
            {
                Owner.RemoveByKey(key);
            }
        }

        [ListBindable(false)]
        public class CheckedMetroListViewItemCollection : IReadOnlyList<MetroListViewItem>, IList
        {
            private WeakValue<CheckedListViewItemCollection> _Owner;

            private CheckedListViewItemCollection Owner
            {
                get { return _Owner.Value; }
            }

            public virtual MetroListViewItem this[string key]
            {
                get { return (MetroListViewItem) Owner[key]; }
            }

            /// <summary>
            /// Unlike the selected-items wrapper, this one rejects a null owner at construction.
            /// </summary>
            internal CheckedMetroListViewItemCollection(CheckedListViewItemCollection owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }
                _Owner = new WeakValue<CheckedListViewItemCollection>(owner);
            }

            bool ICollection.IsSynchronized
            {
                get { return ((ICollection) Owner).IsSynchronized; }
            }

            object ICollection.SyncRoot
            {
                get { return ((ICollection) Owner).SyncRoot; }
            }

            public void CopyTo(Array array, int index)
            {
                Owner.CopyTo(array, index);
            }

            public IEnumerator GetEnumerator()
            {
                return Owner.GetEnumerator();
            }

            IEnumerator<MetroListViewItem> IEnumerable<MetroListViewItem>.GetEnumerator()
            {
                return Owner.Cast<MetroListViewItem>().GetEnumerator();
            }

            bool IList.IsFixedSize
            {
                get { return ((IList) Owner).IsFixedSize; }
            }

            public bool IsReadOnly
            {
                get { return Owner.IsReadOnly; }
            }

            object IList.this[int index]
            {
                get { return Owner[index]; }

                set
                {
                    // Null and non-Metro values alike throw ArgumentException. The same rule holds
                    // for Add and Insert below.
                    MetroListViewItem metUiControlListViewItem = value as MetroListViewItem;
                    if (metUiControlListViewItem == null)
                    {
                        throw new ArgumentException("value");
                    }
                    ((IList) Owner)[index] = metUiControlListViewItem;
                }
            }

            int IList.Add(object value)
            {
                MetroListViewItem item = value as MetroListViewItem;
                if (item == null)
                {
                    throw new ArgumentException("value");
                }
                return ((IList) Owner).Add(item);
            }

            void IList.Clear()
            {
                ((IList) Owner).Clear();
            }

            bool IList.Contains(object item)
            {
                return ((IList) Owner).Contains(item);
            }

            int IList.IndexOf(object item)
            {
                return ((IList) Owner).IndexOf(item);
            }

            void IList.Insert(int index, object value)
            {
                MetroListViewItem metUiControlListViewItem = value as MetroListViewItem;
                if (metUiControlListViewItem == null)
                {
                    throw new ArgumentException("value");
                }
                ((IList) Owner).Insert(index, metUiControlListViewItem);
            }

            void IList.Remove(object value)
            {
                ((IList) Owner).Remove(value);
            }

            void IList.RemoveAt(int index)
            {
                ((IList) Owner).RemoveAt(index);
            }

            [Browsable(false)]
            public int Count
            {
                get { return Owner.Count; }
            }

            public MetroListViewItem this[int index]
            {
                get { return (MetroListViewItem) Owner[index]; }
            }

            public bool Contains(MetroListViewItem item)
            {
                return Owner.Contains(item);
            }

            public virtual bool ContainsKey(string key)
            {
                return Owner.ContainsKey(key);
            }

            public int IndexOf(MetroListViewItem item)
            {
                return Owner.IndexOf(item);
            }

            public virtual int IndexOfKey(string key)
            {
                return Owner.IndexOfKey(key);
            }
        }

        /// <summary>
        /// Keeps the user-chosen sort columns in priority order, separately from the column order
        /// of the view. Every change that alters the list calls Refresh, which asks the owner list
        /// view to sort again.
        /// </summary>
        [ListBindable(false)]
        internal class SortedMetroColumnCollection : ICollection<MetroListViewColumnHeader>, IList
        {
            /// <summary>
            /// Ordered column/sort-order pairs, first entry first. No method here stores
            /// SortOrder.None: asking for None removes the column instead. Each add, insert or set
            /// also removes any earlier entry for the same column, so a column appears at most
            /// once.
            /// </summary>
            private readonly List<KeyValuePair<MetroListViewColumnHeader, SortOrder>> _InternalList;
            private WeakValue<MetroListView> _Owner;

            protected MetroListView ListView
            {
                get { return _Owner.Value; }
            }

            /// <summary>
            /// An unknown key gives index -1, which the List indexer rejects with
            /// ArgumentOutOfRangeException.
            /// </summary>
            public virtual MetroListViewColumnHeader this[string key]
            {
                get { return this[IndexOfKey(key)]; }
            }

            public virtual MetroListViewColumnHeader this[int index]
            {
                get { return _InternalList[index].Key; }
            }

            internal SortedMetroColumnCollection(MetroListView owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }
                _Owner = new WeakValue<MetroListView>(owner);
                _InternalList = new List<KeyValuePair<MetroListViewColumnHeader, SortOrder>>();
            }

            #region IList Members

            bool ICollection.IsSynchronized
            {
                get { return ((ICollection) _InternalList).IsSynchronized; }
            }

            object ICollection.SyncRoot
            {
                get { return ((ICollection) _InternalList).SyncRoot; }
            }

            void ICollection.CopyTo(Array dest, int index)
            {
                ((ICollection) _InternalList).CopyTo(dest, index);
            }

            #endregion

            #region ICollection<ColumnHeader> Members

            [Browsable(false)]
            public int Count
            {
                get { return _InternalList.Count; }
            }

            public bool IsReadOnly
            {
                get { return ((IList) _InternalList).IsReadOnly; }
            }

            /// <summary>
            /// A column added without an order sorts ascending. If it is already in the list, it
            /// moves to the end.
            /// </summary>
            public virtual void Add(MetroListViewColumnHeader value)
            {
                Add(value, SortOrder.Ascending);
            }

            /// <summary>
            /// Re-sorts only when there was something to remove.
            /// </summary>
            public virtual void Clear()
            {
                if (_InternalList.Count > 0)
                {
                    _InternalList.Clear();
                    Refresh();
                }
            }

            public bool Contains(MetroListViewColumnHeader value)
            {
                return IndexOf(value) > -1;
            }

            public void CopyTo([NotNull] MetroListViewColumnHeader[] array, int arrayIndex)
            {
                if (array == null)
                {
                    throw new ArgumentNullException("array");
                }
                foreach (MetroListViewColumnHeader current in this)
                {
                    array[arrayIndex++] = current;
                }
            }

            public virtual bool Remove(MetroListViewColumnHeader listViewColumn)
            {
                var index = IndexOf(listViewColumn);
                if (index > -1)
                {
                    RemoveAt(index);
                }
                return index > -1;
            }

            #endregion

            #region IEnumerable<ColumnHeader> Members

            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion

            /// <summary>
            /// Yields only the columns. GetSorting returns the pairs together with their sort
            /// orders.
            /// </summary>
            public IEnumerator<MetroListViewColumnHeader> GetEnumerator()
            {
                return _InternalList.Select(x => x.Key).GetEnumerator();
            }

            #endregion

            #region IList Members

            bool IList.IsFixedSize
            {
                get { return ((IList) _InternalList).IsFixedSize; }
            }

            /// <summary>
            /// The untyped getter returns the boxed pair, not the column that the typed indexer
            /// returns.
            /// </summary>
            object IList.this[int index]
            {
                get { return _InternalList[index]; }

                // A bare column is treated as ascending. A pair carries its own order, and
                // SortOrder.None removes the entry through SetColumn.
                set
                {
                    if (value is KeyValuePair<MetroListViewColumnHeader, SortOrder>)
                    {
                        KeyValuePair<MetroListViewColumnHeader, SortOrder> keyValuePair = (KeyValuePair<MetroListViewColumnHeader, SortOrder>)value;
                        SetColumn(index, keyValuePair.Key, keyValuePair.Value);
                    }
                    else
                    {
                        MetroListViewColumnHeader item = value as MetroListViewColumnHeader;
                        if (item != null)
                        {
                            SetColumn(index, item, SortOrder.Ascending);
                        }
                        else
                        {
                            throw new ArgumentException("value");
                        }
                    }
                }
            }

            int IList.Add(object value)
            {
                if (value is KeyValuePair<MetroListViewColumnHeader, SortOrder>)
                {
                    KeyValuePair<MetroListViewColumnHeader, SortOrder> keyValuePair = (KeyValuePair<MetroListViewColumnHeader, SortOrder>)value;
                    Add(keyValuePair.Key, keyValuePair.Value);
                }
                else
                {
                    MetroListViewColumnHeader item = value as MetroListViewColumnHeader;
                    if (item != null)
                    {
                        Add(item);
                    }
                    else
                    {
                        throw new ArgumentException("value");
                    }
                }
                // The index is looked up after the add. A pair added with SortOrder.None removes
                // the column, so the result is -1 in that case.
                return ((IList) this).IndexOf(value);
            }

            bool IList.Contains(object value)
            {
                return ((IList) this).IndexOf(value) > -1;
            }

            /// <summary>
            /// A pair matches only when its column is present with the same order, while a bare
            /// column matches whatever its order. Anything else, null included, throws, so
            /// IList.Contains(null) throws as well.
            /// </summary>
            int IList.IndexOf(object value)
            {
                var result = 0;
                if (value is KeyValuePair<MetroListViewColumnHeader, SortOrder>)
                {
                    var keyValuePair = (KeyValuePair<MetroListViewColumnHeader, SortOrder>)value;
                    result = IndexOf(keyValuePair.Key, keyValuePair.Value);
                }
                else
                {
                    MetroListViewColumnHeader key = value as MetroListViewColumnHeader;
                    if (key != null)
                    {
                        result = IndexOf(key);
                    }
                    else
                    {
                        throw new ArgumentException("value");
                    }
                }
                return result;
            }

            void IList.Insert(int index, object value)
            {
                if (value is KeyValuePair<MetroListViewColumnHeader, SortOrder>)
                {
                    KeyValuePair<MetroListViewColumnHeader, SortOrder> keyValuePair = (KeyValuePair<MetroListViewColumnHeader, SortOrder>)value;
                    Insert(index, keyValuePair.Key, keyValuePair.Value);
                }
                else if (value is MetroListViewColumnHeader)
                {
                    Insert(index, (MetroListViewColumnHeader) value);
                }
                else
                {
                    throw new ArgumentException("value");
                }
            }

            void IList.Remove(object value)
            {
                if (value is KeyValuePair<MetroListViewColumnHeader, SortOrder>)
                {
                    KeyValuePair<MetroListViewColumnHeader, SortOrder> keyValuePair = (KeyValuePair<MetroListViewColumnHeader, SortOrder>) value;
                    int index = IndexOf(keyValuePair.Key, keyValuePair.Value);
                    if (index > -1)
                    {
                        RemoveAt(index);
                    }
                }
                else
                {
                    var item = value as MetroListViewColumnHeader;
                    if (item != null)
                    {
                        Remove(item);
                    }
                    else
                    {
                        throw new ArgumentException("value");
                    }
                }
            }

            /// <summary>
            /// List positions follow sort priority, not view column indices.
            /// </summary>
            public virtual void RemoveAt(int index)
            {
                _InternalList.RemoveAt(index);
                Refresh();
            }

            /// <summary>
            /// The old position is found before the append, and the append goes to the end, so the
            /// old index is still valid for the removal. Example: from [A asc, B desc], Add(A,
            /// Descending) gives [A asc, B desc, A desc], then index 0 is removed, leaving [B desc,
            /// A desc]. Add(A, None) only removes A.
            /// </summary>
            public virtual void Add(MetroListViewColumnHeader value, SortOrder sortOrder)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                EnsureValidColumn(value);
                var refResh = false;
                var index = IndexOf(value);
                if (sortOrder != SortOrder.None)
                {
                    _InternalList.Add(new KeyValuePair<MetroListViewColumnHeader, SortOrder>(value, sortOrder));
                    refResh = true;
                }
                if (index > -1)
                {
                    _InternalList.RemoveAt(index);
                    refResh = true;
                }
                if (refResh)
                {
                    Refresh();
                }
            }

            /// <summary>
            /// The index is checked against the view's Columns and then looked up there, so it is a
            /// view column index, not a position in this list.
            /// </summary>
            public virtual void Add(int index, SortOrder sortOrder)
            {
                EnsureValidColumn(index);
                Add(ListView.Columns[index], sortOrder);
            }

            public virtual void Add(int index)
            {
                Add(index, SortOrder.Ascending);
            }

            public bool Contains(MetroListViewColumnHeader value, SortOrder sortOrder)
            {
                return IndexOf(value, sortOrder) > -1;
            }

            public virtual bool ContainsKey(string key)
            {
                return IndexOfKey(key) > -1;
            }

            /// <summary>
            /// Only columns that belong to the owner list view may be sorted on. Anything else
            /// throws InvalidOperationException.
            /// </summary>
            private void EnsureValidColumn(MetroListViewColumnHeader listViewColumn)
            {
                if (!ListView.Columns.Contains(listViewColumn))
                {
                    throw new InvalidOperationException("Invalid column header");
                }
            }

            private void EnsureValidColumn(int index)
            {
                if (index < 0 || index >= ListView.Columns.Count)
                {
                    throw new InvalidOperationException("Invalid column index");
                }
            }

            /// <summary>
            /// Returns the live internal list, so later changes to this collection show through it.
            /// </summary>
            public IEnumerable<KeyValuePair<MetroListViewColumnHeader, SortOrder>> GetSorting()
            {
                return _InternalList;
            }

            public SortOrder GetSortOrder(MetroListViewColumnHeader value)
            {
                int index = IndexOf(value);
                if (index < 0)
                {
                    throw new InvalidOperationException("Invalid column");
                }
                return GetSortOrder(index);
            }

            /// <summary>
            /// The value is a position in the sort list, not a view column index.
            /// </summary>
            public SortOrder GetSortOrder(int value)
            {
                return _InternalList[value].Value;
            }


            public int IndexOf(MetroListViewColumnHeader value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                var result = -1;
                for (var i = 0; i < _InternalList.Count; i++)
                {
                    if (_InternalList[i].Key == value)
                    {
                        result = i;
                        break;
                    }
                }
                return result;
            }

            public int IndexOf(MetroListViewColumnHeader value, SortOrder sortOrder)
            {
                int index = IndexOf(value);
                return index > -1 && _InternalList[index].Value == sortOrder ? index : -1;
            }

            /// <summary>
            /// The first entry whose column Name matches the key exactly, by ordinal comparison,
            /// wins. No match gives -1.
            /// </summary>
            public virtual int IndexOfKey(string key)
            {
                var result = -1;
                for (var i = 0; i < _InternalList.Count; i++)
                {
                    if (string.Equals(_InternalList[i].Key.Name, key, StringComparison.Ordinal))
                    {
                        result = i;
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// The old entry is removed after the insert, and its index moves up by one when the
            /// insert lands at or before it. Example: from [A, B, C], Insert(0, C, Ascending) finds
            /// C at 2, inserts to get [C, A, B, C], shifts the old index to 3 and removes it,
            /// leaving [C, A, B].
            /// </summary>
            public void Insert(int index, MetroListViewColumnHeader value, SortOrder sortOrder)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                EnsureValidColumn(value);
                var refresh = false;
                var index2 = IndexOf(value);
                if (sortOrder != SortOrder.None)
                {
                    _InternalList.Insert(index, new KeyValuePair<MetroListViewColumnHeader, SortOrder>(value, sortOrder));
                    if (index2 > -1 && index2 >= index)
                    {
                        index2++;
                    }
                    refresh = true;
                }
                if (index2 > -1)
                {
                    _InternalList.RemoveAt(index2);
                    refresh = true;
                }
                if (refresh)
                {
                    Refresh();
                }
            }

            public void Insert(int index, MetroListViewColumnHeader value)
            {
                Insert(index, value, SortOrder.Ascending);
            }

            /// <summary>
            /// Goes through MetroListView.Sort, so while OnColumnClick holds sorting back these
            /// changes do not re-sort until its own Sort call.
            /// </summary>
            private void Refresh()
            {
                ListView.Sort();
            }

            /// <summary>
            /// Replaces the entry at index, or removes it when sortOrder is None, and then drops
            /// any other entry for the same column. When a removal at index comes first, a later
            /// old index is one lower. Example: from [A, B, C], SetColumn(0, C, Descending) gives
            /// [C desc, B, C], then 2 is removed, leaving [C desc, B]. SetColumn(0, C, None)
            /// removes A to give [B, C], then removes C at 2-1=1, leaving [B].
            /// </summary>
            public void SetColumn(int index, MetroListViewColumnHeader listViewColumn, SortOrder sortOrder)
            {
                if (listViewColumn == null)
                {
                    throw new ArgumentNullException("listViewColumn");
                }
                EnsureValidColumn(listViewColumn);
                if (listViewColumn != _InternalList[index].Key || sortOrder != _InternalList[index].Value)
                {
                    var oldIndex = IndexOf(listViewColumn);
                    var oldSortOrder = oldIndex > -1 ? _InternalList[oldIndex].Value : SortOrder.None;
                    if (sortOrder == SortOrder.None)
                    {
                        _InternalList.RemoveAt(index);
                    }
                    else
                    {
                        _InternalList[index] = new KeyValuePair<MetroListViewColumnHeader, SortOrder>(listViewColumn, sortOrder);
                    }
                    if (oldSortOrder != SortOrder.None && oldIndex > -1 && oldIndex != index)
                    {
                        var removeIndex = sortOrder == SortOrder.None && oldIndex > index ? oldIndex - 1 : oldIndex;
                        _InternalList.RemoveAt(removeIndex);
                    }
                    Refresh();
                }
            }

            /// <summary>
            /// Unlike GetSortOrder, this does not throw: a null or unsorted column gives false with
            /// SortOrder.None.
            /// </summary>
            public bool TryGetSortOrder(MetroListViewColumnHeader value, out SortOrder result)
            {
                var result2 = false;
                result = SortOrder.None;
                if (value != null)
                {
                    int index = IndexOf(value);
                    if (index > -1)
                    {
                        result = _InternalList[index].Value;
                        result2 = true;
                    }
                }
                return result2;
            }

            #endregion
        }

        /// <summary>
        /// Typed column list over the control's base columns, plus access to the native header
        /// window. The header-related members throw InvalidOperationException whenever HasHeader is
        /// false.
        /// </summary>
        [ListBindable(false)]
        internal class MetroColumnHeaderCollection : IList<MetroListViewColumnHeader>
        {
            /// <summary>
            /// _Handle caches the native header window handle once it has been found, and it keeps
            /// that value afterwards.
            /// </summary>
            private IntPtr _Handle;
            private WeakValue<MetroListView> _Owner;


            public Rectangle Bounds
            {
                get { return Win32.GetWindowRect(Handle); }
            }

            private ListView.ColumnHeaderCollection Columns
            {
                get { return Owner.BaseColumns; }
            }

            public IntPtr Handle
            {
                get
                {
                    EnsureHandle();
                    return _Handle;
                }
            }

            /// <summary>
            /// A header exists only in Details view with a visible header style, at least one
            /// column and a created window handle.
            /// </summary>
            public bool HasHeader
            {
                get
                {
                    MetroListView owner = Owner;
                    return owner.View == View.Details && owner.HeaderStyle != ColumnHeaderStyle.None && owner.BaseColumns.Count > 0 && owner.IsHandleCreated;
                }
            }

            private MetroListView Owner
            {
                get { return _Owner.Value; }
            }

            internal MetroColumnHeaderCollection(MetroListView owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }
                _Owner = new WeakValue<MetroListView>(owner);
            }

            #region IList Members

            [Browsable(false)]
            public int Count
            {
                get { return Columns.Count; }
            }

            public bool IsReadOnly
            {
                get { return Columns.IsReadOnly; }
            }

            public void Add(MetroListViewColumnHeader item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                Columns.Add(item);
            }

            public virtual void Clear()
            {
                Columns.Clear();
            }

            public bool Contains(MetroListViewColumnHeader value)
            {
                return Columns.Contains(value);
            }

            public void CopyTo(MetroListViewColumnHeader[] array, int arrayIndex)
            {
                if (array == null)
                {
                    throw new ArgumentNullException("array");
                }
                foreach (MetroListViewColumnHeader metUiControlListViewColumnHeader in Columns)
                {
                    array[arrayIndex++] = metUiControlListViewColumnHeader;
                }
            }

            public bool Remove(MetroListViewColumnHeader item)
            {
                var index = IndexOf(item);
                if (index > -1)
                {
                    Columns.RemoveAt(index);
                }
                return index > -1;
            }

            #endregion

            #region IEnumerable<ColumnHeader> Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return Columns.GetEnumerator();
            }

            public IEnumerator<MetroListViewColumnHeader> GetEnumerator()
            {
                return Columns.Cast<MetroListViewColumnHeader>().GetEnumerator();
            }

            #endregion

            #region IList Members

            public virtual MetroListViewColumnHeader this[int index]
            {
                get { return (MetroListViewColumnHeader) Columns[index]; }

                // The setter removes the old column and inserts the new one at the same position.
                set
                {
                    Columns.RemoveAt(index);
                    Columns.Insert(index, value);
                }
            }

            public int IndexOf(MetroListViewColumnHeader value)
            {
                return Columns.IndexOf(value);
            }

            public void Insert(int index, MetroListViewColumnHeader value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                Columns.Insert(index, value);
            }

            public virtual void RemoveAt(int index)
            {
                Columns.RemoveAt(index);
            }

            #endregion

            /// <summary>
            /// The handle is looked up only while it is still zero and the list view's window
            /// exists.
            /// </summary>
            private void EnsureHandle()
            {
                EnsureHasHeader();
                if (_Handle == IntPtr.Zero && Owner.IsHandleCreated)
                {
                    _Handle = GetHeaderHandle(Owner.Handle);
                }
            }

            private void EnsureHasHeader()
            {
                if (!HasHeader)
                {
                    throw new InvalidOperationException();
                }
            }

            /// <summary>
            /// A negative index throws before the header is touched. An index the header does not
            /// know yields Rectangle.Empty through GetHeaderRect.
            /// </summary>
            public Rectangle GetItemRect(int index)
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                EnsureHasHeader();
                return GetHeaderRect(Handle, index);
            }

            private Font GetListHeaderFont(IntPtr hWnd)
            {
                var headerHandle = GetHeaderHandle(hWnd);
                var intPtr = Win32.SendMessage(headerHandle, Win32.WM_GETFONT, IntPtr.Zero, IntPtr.Zero);
                return Font.FromHfont(intPtr);
            }

            public int HitTest(Point location)
            {
                EnsureHasHeader();
                return HeaderHitTest(Handle, location);
            }

            private static IntPtr GetHeaderHandle(IntPtr listViewHwnd)
            {
                return Win32.ListView_GetHeader(listViewHwnd);
            }

            private static Rectangle GetHeaderRect(IntPtr headerHwnd, int index)
            {
                Rectangle rectangle;
                if (Win32.Header_GetItemRect(headerHwnd, index, out rectangle))
                {
                    return rectangle;
                }
                return Rectangle.Empty;
            }

            /// <summary>
            /// The point is placed in an HDHITTESTINFO and the header's hit-test result is returned
            /// as the column index. TryGetColumnHeaderAt treats a negative result as no header.
            /// </summary>
            private static int HeaderHitTest(IntPtr headerHwnd, Point location)
            {
                var headerTestInfo = new HDHITTESTINFO {pt = location};
                return Win32.Header_HitTest(headerHwnd, ref headerTestInfo);
            }
        }
    }
}
