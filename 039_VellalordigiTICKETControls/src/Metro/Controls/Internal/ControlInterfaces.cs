/*
 * Declares the contracts for the Metro tree view and its image list items. The designer attributes
 * tell the Windows Forms property grid and code serializer how to show, default and persist each
 * property. Members marked new hide a same-named member inherited through the base interface, so a
 * caller typed as this interface binds to the redeclared member.
 */
#region Using Directives

using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

  internal interface IMetroTreeViewImageListItem : IMetroImageListItem {

    #region Properties

    /// <summary>
    /// The new modifier hides any same-named member of IMetroImageListItem for callers that use
    /// this interface.
    /// </summary>
    new IMetroImageListItem TreeViewImageListItem {
      get;
      set;
    }

    #endregion

  }

  internal interface IMetroTreeView : IMetroControl {

    #region Properties

    Size DefaultImageSize {
      get;
      set;
    }

    /// <summary>
    /// DefaultValue does not set the value. The designer compares the current value against it to
    /// decide whether to serialize the property and show it as changed, so an implementation has to
    /// start with the same value.
    /// </summary>
    [DefaultValue(false)]
    new bool CheckBoxes {
      get;
      set;
    }

    [DefaultValue(false)]
    bool FullRowSelect {
      get;
      set;
    }

    [DefaultValue(true)]
    bool HideSelection {
      get;
      set;
    }

    [DefaultValue(false)]
    bool HotTracking {
      get;
      set;
    }

    /// <summary>
    /// The editor is named by an assembly-qualified string so it is loaded only at design time.
    /// RelatedImageList points it at the ImageList property, whose pictures it offers for choosing
    /// an index.
    /// </summary>
    [Editor(
      "System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor)), LocalizableAttribute(true), RelatedImageList("ImageList")]
    [DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
    new int ImageIndex {
      get;
      set;
    }

    [TypeConverter(typeof(ImageKeyConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
    [Localizable(true), RelatedImageList("ImageList"), RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue("")]
    new string ImageKey {
      get;
      set;
    }

    [RefreshProperties(RefreshProperties.Repaint), DefaultValue(null)]
    new ImageList ImageList {
      get;
      set;
    }

    [LocalizableAttribute(true)]
    int Indent {
      get;
      set;
    }

    int ItemHeight {
      get;
      set;
    }

    [DefaultValue(false)]
    bool LabelEdit {
      get;
      set;
    }

    /// <summary>
    /// The default is given as a type and a string, which the designer converts to Color.Black
    /// through the Color type converter.
    /// </summary>
    [DefaultValue(typeof(Color), "Black")]
    Color LineColor {
      get;
      set;
    }

    /// <summary>
    /// Content visibility makes the designer write out the nodes inside the collection rather than
    /// assign the property itself, so only a getter is needed.
    /// </summary>
    [LocalizableAttribute(true), MergableProperty(false), DesignerSerializationVisibility(
      DesignerSerializationVisibility.Content)]
    MetroTreeNodeCollection Nodes {
      get;
    }

    /// <summary>
    /// The escaped literal is a single backslash.
    /// </summary>
    [DefaultValue("\\")]
    string PathSeparator {
      get;
      set;
    }

    Color PlusMinusColor {
      get;
      set;
    }

    [DefaultValue(true)]
    bool Scrollable {
      get;
      set;
    }

    [Editor(
      "System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor)), DefaultValue(-1), LocalizableAttribute(true), RelatedImageList("ImageList")]
    new int SelectedImageIndex {
      get;
      set;
    }

    [Editor(
      "System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(UITypeEditor)), RelatedImageList("ImageList"), DefaultValue(""), RefreshProperties(RefreshProperties.Repaint), TypeConverter(typeof(ImageKeyConverter))]
    [Localizable(true)]
    new string SelectedImageKey {
      get;
      set;
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    new TreeNode SelectedNode {
      get;
      set;
    }

    [DefaultValue(true)]
    bool ShowLines {
      get;
      set;
    }

    [DefaultValue(false)]
    bool ShowNodeToolTips {
      get;
      set;
    }

    [DefaultValue(true)]
    bool ShowPlusMinus {
      get;
      set;
    }

    [DefaultValue(true)]
    bool ShowRootLines {
      get;
      set;
    }

    /// <summary>
    /// EditorBrowsableState.Never and Browsable false hide this from code completion and the
    /// property grid, though it can still be called.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(
      false), Browsable(false)]
    new bool Sorted {
      get;
      set;
    }

    [DefaultValue(null)]
    ImageList StateImageList {
      get;
      set;
    }

    /// <summary>
    /// Browsable false together with Hidden serialization keeps these runtime-only values out of
    /// the property grid and out of generated designer code.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    new TreeNode TopNode {
      get;
      set;
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    new IComparer TreeViewNodeSorter {
      get;
      set;
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    new int VisibleCount {
      get;
    }
    #endregion

  }

}
