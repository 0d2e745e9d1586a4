/*
 * Defines the list view contract as a set of properties whose attributes drive the Windows Forms
 * property grid and the code the designer generates. DefaultValue marks values the designer leaves
 * out of generated code. Browsable(false) together with Hidden visibility keeps run-time state,
 * such as selections and the focused item, out of both the grid and the generated code. Content
 * visibility on Columns, Groups and Items makes the designer write out each element instead of the
 * collection reference. Items, CheckedItems, SelectedItems and SortedColumns use collection types
 * nested in MetroListView, while the index collections reuse ListView's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroListView : IMetroControl
    {
        [DefaultValue(ItemActivation.Standard)]
        ItemActivation Activation { get; set; }
        /// <summary>
        /// Alignment is Localizable, so in a localized form its value is read from per-culture
        /// resources instead of being fixed in code.
        /// </summary>
        [DefaultValue(ListViewAlignment.Top)]
        [Localizable(true)]
        ListViewAlignment Alignment { get; set; }
        [DefaultValue(false)]
        bool AllowColumnReorder { get; set; }
        [DefaultValue(true)]
        bool AutoArrange { get; set; }
        [DefaultValue(false)]
        bool BackgroundImageTiled { get; set; }
        [DefaultValue(false)]
        bool CheckBoxes { get; set; }
        /// <summary>
        /// CheckedIndices is a ListView collection, while CheckedItems is a MetroListView
        /// collection, so checked indices and checked item objects come from different types.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        ListView.CheckedIndexCollection CheckedIndices { get; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        MetroListView.CheckedMetroListViewItemCollection CheckedItems { get; }
        /// <summary>
        /// Columns is typed as an IList of MetroListViewColumnHeader rather than as a ListView
        /// column collection, yet it keeps the stock column header editor. MergableProperty(false)
        /// hides it when several controls are selected together in the designer.
        /// </summary>
        [MergableProperty(false)]
        [Editor("System.Windows.Forms.Design.ColumnHeaderCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        IList<MetroListViewColumnHeader> Columns { get; }
        /// <summary>
        /// FocusedItem and TopItem are typed as plain ListViewItem, unlike Items, which yields a
        /// Metro item collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        ListViewItem FocusedItem { get; }
        [DefaultValue(false)]
        bool FullRowSelect { get; set; }
        [DefaultValue(false)]
        bool GridLines { get; set; }
        /// <summary>
        /// Groups reuses the standard ListViewGroupCollection and its editor, and Content
        /// visibility makes the designer emit each group.
        /// </summary>
        [Localizable(true)]
        [MergableProperty(false)]
        [Editor("System.Windows.Forms.Design.ListViewGroupCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        ListViewGroupCollection Groups { get; }
        [DefaultValue(ColumnHeaderStyle.Clickable)]
        ColumnHeaderStyle HeaderStyle { get; set; }
        [DefaultValue(true)]
        bool HideSelection { get; set; }
        [DefaultValue(false)]
        bool HotTracking { get; set; }
        [DefaultValue(false)]
        bool HoverSelection { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        ListViewInsertionMark InsertionMark { get; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        [MergableProperty(false)]
        [Editor("System.Windows.Forms.Design.ListViewItemCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        MetroListView.MetroListViewItemCollection Items { get; }
        [DefaultValue(false)]
        bool LabelEdit { get; set; }
        [DefaultValue(true)]
        [Localizable(true)]
        bool LabelWrap { get; set; }
        [DefaultValue(null)]
        ImageList LargeImageList { get; set; }
        /// <summary>
        /// The sorter is a non-generic IComparer; because it is Hidden and not browsable, it can
        /// only be assigned in code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        IComparer ListViewItemSorter { get; set; }
        [DefaultValue(true)]
        bool MultiSelect { get; set; }
        [DefaultValue(false)]
        [Localizable(true)]
        bool RightToLeftLayout { get; set; }
        [DefaultValue(true)]
        bool Scrollable { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        ListView.SelectedIndexCollection SelectedIndices { get; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        MetroListView.SelectedMetroListViewItemCollection SelectedItems { get; }
        [DefaultValue(true)]
        bool ShowGroups { get; set; }
        [DefaultValue(false)]
        bool ShowItemToolTips { get; set; }
        [DefaultValue(null)]
        ImageList SmallImageList { get; set; }
        MetroListView.SortedMetroColumnCollection SortedColumns { get; }
        [DefaultValue(null)]
        ImageList StateImageList { get; set; }
        [Browsable(true)]
        Size TileSize { get; set; }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        ListViewItem TopItem { get; set; }
        /// <summary>
        /// EditorBrowsable Advanced hides this member from ordinary code completion and
        /// Browsable(false) hides it from the grid, but its serialization visibility is not Hidden,
        /// so the designer can still write it out.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        bool UseCompatibleStateImageBehavior { get; set; }
        [DefaultValue(View.LargeIcon)]
        View View { get; set; }
        /// <summary>
        /// VirtualListSize and VirtualMode use RefreshProperties.Repaint, so the property grid
        /// redraws after either one changes.
        /// </summary>
        [DefaultValue(0)]
        [RefreshProperties(RefreshProperties.Repaint)]
        int VirtualListSize { get; set; }
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        bool VirtualMode { get; set; }
        Size DefaultImageSize { get; set; }
    }
}
