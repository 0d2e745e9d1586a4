/*
 * Declares the tree node contract that pairs with IMetroTreeView. Navigation members and child
 * collections are typed as IMetroTreeNode and MetroTreeNodeCollection, so walking the tree stays
 * within Metro types. Selectable text, checking and theme relaying come from the base interfaces.
 * The On methods let the owning tree view hand collapse, expand, drawing and change notifications
 * to a single node. RelatedImageList paths such as TreeView.ImageList lead the designer from the
 * node, through its TreeView property, to the list its image properties index into.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

  internal interface IMetroTreeNode : IMetroSelectableText, IMetroCheckable, IRelayThemeChanged {

    #region Properties

    /// <summary>
    /// ContextMenu and ContextMenuStrip are redeclared with new and default to null for the
    /// designer, so only an assigned menu is serialized.
    /// </summary>
    [DefaultValue(null)]
    new ContextMenu ContextMenu {
      get;
      set;
    }

    [DefaultValue(null)]
    new ContextMenuStrip ContextMenuStrip {
      get;
      set;
    }

    IMetroTreeNode FirstNode {
      get;
    }

    [Browsable(false)]
    string FullPath {
      get;
    }

    [Browsable(false)]
    new IntPtr Handle {
      get;
    }

    [DefaultValue(-1), LocalizableAttribute(true), RelatedImageList("TreeView.ImageList")]
    [TypeConverter(typeof(TreeViewImageIndexConverter))]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    int ImageIndex {
      get;
      set;
    }

    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor)), TypeConverter(typeof(TreeViewImageKeyConverter)), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
    [Localizable(true), RelatedImageList("TreeView.ImageList")]
    string ImageKey {
      get;
      set;
    }

    int Index {
      get;
    }

    [Browsable(false)]
    bool IsEditing {
      get;
    }

    [Browsable(false)]
    bool IsExpanded {
      get;
    }

    [Browsable(false)]
    bool IsVisible {
      get;
    }

    IMetroTreeNode LastNode {
      get;
    }

    [Browsable(false)]
    int Level {
      get;
    }

    string Name {
      get;
      set;
    }

    IMetroTreeNode NextNode {
      get;
    }

    IMetroTreeNode NextVisibleNode {
      get;
    }

    [ListBindable(false), Browsable(false)]
    MetroTreeNodeCollection Nodes {
      get;
    }

    /// <summary>
    /// Parent is typed as IMetroComponent rather than as a node, so code walking upward has to
    /// check what kind of owner it gets back.
    /// </summary>
    IMetroComponent Parent {
      get;
    }

    MetroTreeNodeCollection ParentNodes {
      get;
    }

    IMetroTreeNode PrevNode {
      get;
    }

    IMetroTreeNode PrevVisibleNode {
      get;
    }

    Rectangle RowBounds {
      get;
    }

    [DefaultValue(-1), LocalizableAttribute(true), RelatedImageList("TreeView.ImageList")]
    [TypeConverter(typeof(TreeViewImageIndexConverter))]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    int SelectedImageIndex {
      get;
      set;
    }

    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor)), TypeConverter(typeof(TreeViewImageKeyConverter)), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
    [Localizable(true), RelatedImageList("TreeView.ImageList")]
    string SelectedImageKey {
      get;
      set;
    }

    /// <summary>
    /// State images come from the tree view's StateImageList, not from ImageList like the node's
    /// other image properties.
    /// </summary>
    [DefaultValue(-1), LocalizableAttribute(true), RelatedImageList("TreeView.StateImageList")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor))]
    int StateImageIndex {
      get;
      set;
    }

    [TypeConverter(typeof(ImageKeyConverter)), DefaultValue(""), Editor(
      "System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor)), LocalizableAttribute(true), RelatedImageList("TreeView.StateImageList"), RefreshProperties(RefreshProperties.Repaint)]
    string StateImageKey {
      get;
      set;
    }

    /// <summary>
    /// StringConverter lets the property grid edit the object as plain text. LocalizableAttribute
    /// false keeps it out of resource files.
    /// </summary>
    [DefaultValue(null), LocalizableAttribute(false), BindableAttribute(true)]
    [TypeConverter(typeof(StringConverter))]
    object Tag {
      get;
      set;
    }

    [DefaultValue(""), LocalizableAttribute(false)]
    string ToolTipText {
      get;
      set;
    }

    [Browsable(false)]
    IMetroTreeView TreeView {
      get;
    }

    #endregion

    #region Methods

    void BeginEdit();

    void Collapse();

    void Collapse(bool ignoreChildren);

    void EndEdit(bool cancel);

    void EnsureVisible();

    void Expand();

    void ExpandAll();

    int GetNodeCount(bool includeSubTrees);

    /// <summary>
    /// OnCollapse, OnExpand and OnDrawNode take the same argument types as the Windows Forms
    /// TreeView events, so the tree view can pass its event arguments straight through to the node.
    /// </summary>
    void OnCollapse(TreeNodeActionEventArgs e);

    void OnContextMenuChanged(EventArgs e);

    void OnContextMenuStripChanged(EventArgs e);

    void OnDrawNode(DrawTreeNodeEventArgs e);

    void OnEnabledChanged(EventArgs e);

    void OnExpand(TreeNodeActionEventArgs e);

    void Remove();

    void Toggle();

    #endregion

  }

}
