/*
 * Declares two menu contracts. The base menu is a component and an IWin32Window with child
 * MenuItems, an MDI list item, a name and a tag. The menu item adds selectable text, check state,
 * layout breaks, merge rules, a shortcut and MDI window listing. Because IMetroMenuItem inherits
 * IMetroMenu, every item also carries its own MenuItems collection.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// ListBindable(false) keeps the designer from offering the menu as a list data source.
    /// </summary>
    [ListBindable(false)]
    internal interface IMetroMenu : IMetroComponent, IWin32Window
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        bool IsParent { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        MenuItem MdiListItem { get; }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        Menu.MenuItemCollection MenuItems { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        string Name { get; set; }

        [Bindable(true)]
        [DefaultValue(null)]
        [Localizable(false)]
        [TypeConverter(typeof(StringConverter))]
        object Tag { get; set; }
    }

    /// <summary>
    /// DesignTimeVisible(false) and ToolboxItem(false) keep menu items out of the toolbox and off
    /// the design surface.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    internal interface IMetroMenuItem : IMetroMenu, IMetroSelectableText, IMetroCheckable
    {
        [DefaultValue(false)]
        [Browsable(false)]
        bool BarBreak { get; set; }
        [Browsable(false)]
        [DefaultValue(false)]
        bool Break { get; set; }
        [DefaultValue(false)]
        bool DefaultItem { get; }
        [Browsable(false)]
        int Index { get; set; }
        [DefaultValue(false)]
        bool MdiList { get; set; }
        [DefaultValue(0)]
        int MergeOrder { get; set; }
        [DefaultValue(MenuMerge.Add)]
        MenuMerge MergeType { get; set; }
        [Browsable(false)]
        char Mnemonic { get; }
        [Browsable(false)]
        Menu Parent { get; }
        [DefaultValue(false)]
        bool RadioCheck { get; set; }
        [DefaultValue(Shortcut.None)]
        [Localizable(true)]
        Shortcut Shortcut { get; set; }
        [DefaultValue(true)]
        [Localizable(true)]
        bool ShowShortcut { get; set; }
    }
}
