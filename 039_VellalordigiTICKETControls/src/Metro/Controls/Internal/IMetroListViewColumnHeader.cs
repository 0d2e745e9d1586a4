/*
 * Defines a list view column header contract that is selectable text. It exposes the header's
 * display order, image selection by index or by key, its owning ListView, a sort order and a tag.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroListViewColumnHeader : IMetroSelectableText
    {
        [Localizable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        int DisplayIndex { get; set; }
        /// <summary>
        /// ImageIndex and ImageKey both pick an image, one by position and one by key. Both are
        /// Hidden, so neither is written into designer code, and both make the grid repaint when
        /// they change.
        /// </summary>
        [TypeConverter(typeof(ImageIndexConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(-1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        int ImageIndex { get; set; }
        [TypeConverter(typeof(ImageKeyConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.Repaint)]
        string ImageKey { get; set; }
        [Browsable(false)]
        ImageList ImageList { get; }
        [Browsable(false)]
        int Index { get; }
        /// <summary>
        /// ListView here is the stock ListView type, not MetroListView as on the item and sub-item
        /// contracts.
        /// </summary>
        [Browsable(false)]
        ListView ListView { get; }
        [Browsable(false)]
        string Name { get; set; }

        /// <summary>
        /// SortOrder has no setter and carries no attributes.
        /// </summary>
        SortOrder SortOrder { get; }
        [Localizable(false)]
        [TypeConverter(typeof(StringConverter))]
        [Bindable(true)]
        [DefaultValue(null)]
        object Tag { get; set; }
    }
}
