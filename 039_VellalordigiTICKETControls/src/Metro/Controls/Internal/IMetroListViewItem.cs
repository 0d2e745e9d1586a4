/*
 * Defines a list view item contract that is both selectable text and checkable. It covers
 * grouping, image choice by index, by key or from the state list, indentation, position,
 * sub-items, tag, tool tip, and a lookup that maps x and y coordinates to a sub-item. ListView and
 * SubItems use Metro types, while Group stays the stock ListViewGroup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroListViewItem : IMetroSelectableText, IMetroCheckable
    {
        /// <summary>
        /// Group is Localizable, so a localized form can assign items to groups per culture.
        /// </summary>
        [DefaultValue(null)]
        [Localizable(true)]
        ListViewGroup Group { get; set; }
        [Localizable(true)]
        [DefaultValue(-1)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        int ImageIndex { get; set; }
        [Localizable(true)]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(ImageKeyConverter))]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        string ImageKey { get; set; }
        [Browsable(false)]
        ImageList ImageList { get; }
        [DefaultValue(0)]
        int IndentCount { get; set; }
        [Browsable(false)]
        int Index { get; }
        [Browsable(false)]
        MetroListView ListView { get; }
        [Localizable(true)]
        string Name { get; set; }
        /// <summary>
        /// Position is run-time only: it is not browsable and it is Hidden, so the designer does
        /// not save it into generated code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        Point Position { get; set; }
        /// <summary>
        /// RelatedImageList ties StateImageIndex to the owning list view's StateImageList, so the
        /// designer's image editor reads images from there rather than from ImageList.
        /// </summary>
        [Localizable(true)]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("ListView.StateImageList")]
        [DefaultValue(-1)]
        int StateImageIndex { get; set; }
        /// <summary>
        /// SubItems is Hidden rather than Content, so the designer does not write sub-items out
        /// through this property.
        /// </summary>
        [Editor("System.Windows.Forms.Design.ListViewSubItemCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        MetroListViewItem.MetroListViewSubItemCollection SubItems { get; }
        [Localizable(false)]
        [TypeConverter(typeof(StringConverter))]
        [Bindable(true)]
        [DefaultValue(null)]
        object Tag { get; set; }
        [DefaultValue("")]
        string ToolTipText { get; set; }
        [DefaultValue(true)]
        bool UseItemStyleForSubItems { get; set; }

        MetroListViewSubItem GetSubItemAt(int x, int y);
    }
}
