/*
 * Describes the common member set of a Metro tool strip item, following the Windows Forms
 * ToolStripItem, on top of the selectable-text and image contracts. Every more specific item
 * interface in this group builds on it. Ownership is split: Owner is typed as the Metro strip
 * interface, while OwnerItem stays a plain ToolStripItem and Parent is only an IMetroComponent.
 * The attributes steer the designer, deciding what shows in the property grid, what is localized
 * per culture, and what is written to generated code.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolStripItem"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripItem : IMetroSelectableText, IMetroImage, IRelayThemeChanged {

		[DefaultValue(ToolStripItemAlignment.Left)]
		ToolStripItemAlignment Alignment { get; set; }

		/// <summary>
		/// Anchor and Dock are hidden from the grid and, for Anchor, from serialization, so the
		/// strip's layout rather than designer settings positions the item.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(AnchorStyles.Top | AnchorStyles.Left)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		AnchorStyles Anchor { get; set; }

		/// <summary>
		/// RefreshProperties.All makes the property grid reread every property after a change,
		/// since toggling auto-sizing can alter size-related values.
		/// </summary>
		[DefaultValue(true)]
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		bool AutoSize { get; set; }

		[DefaultValue(false)]
		bool AutoToolTip { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool Available { get; set; }

		[DefaultValue(null)]
		[Localizable(true)]
		Image BackgroundImage { get; set; }

		[Localizable(true)]
		[DefaultValue(ImageLayout.Tile)]
		ImageLayout BackgroundImageLayout { get; set; }

		[Browsable(false)]
		bool CanSelect { get; }

		[Browsable(false)]
		Rectangle ContentRectangle { get; }

		ToolStripItemDisplayStyle DisplayStyle { get; set; }

		[DefaultValue(DockStyle.None)]
		[Browsable(false)]
		DockStyle Dock { get; set; }

		[DefaultValue(false)]
		bool DoubleClickEnabled { get; set; }

		/// <summary>
		/// RelatedImageList points the index editor at the owner's ImageList, the property declared
		/// on IMetroToolStrip, so the editor lists images only when an owner with a list is set.
		/// </summary>
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		[RelatedImageList("Owner.ImageList")]
		[Editor("System.Windows.Forms.Design.ToolStripImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		int ImageIndex { get; set; }

		/// <summary>
		/// ImageKeyConverter offers the keys of the same owner image list; ImageKey and ImageIndex
		/// are two ways of picking one image from it.
		/// </summary>
		[Browsable(false)]
		[TypeConverter(typeof(ImageKeyConverter))]
		[Editor("System.Windows.Forms.Design.ToolStripImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		[Localizable(true)]
		[RelatedImageList("Owner.ImageList")]
		[RefreshProperties(RefreshProperties.Repaint)]
		string ImageKey { get; set; }

		[Localizable(true)]
		[DefaultValue(ToolStripItemImageScaling.SizeToFit)]
		ToolStripItemImageScaling ImageScaling { get; set; }

		[Localizable(true)]
		Color ImageTransparentColor { get; set; }

		[Browsable(false)]
		bool IsOnDropDown { get; }

		[Browsable(false)]
		bool IsOnOverflow { get; }

		[DefaultValue(MergeAction.Append)]
		MergeAction MergeAction { get; set; }

		/// <summary>
		/// Used together with MergeAction when strips are merged; -1 is the value the designer
		/// treats as unchanged.
		/// </summary>
		[DefaultValue(-1)]
		int MergeIndex { get; set; }

		[DefaultValue(null)]
		[Browsable(false)]
		string Name { get; set; }

		[DefaultValue(ToolStripItemOverflow.AsNeeded)]
		ToolStripItemOverflow Overflow { get; set; }

		/// <summary>
		/// Typed as the Metro strip interface, so the owner can be swapped only for another
		/// IMetroToolStrip, not for an arbitrary ToolStrip.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		IMetroToolStrip Owner { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		ToolStripItem OwnerItem { get; }

		IMetroComponent Parent { get; }

		[Browsable(false)]
		ToolStripItemPlacement Placement { get; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool Pressed { get; }

		[DefaultValue(false)]
		[Localizable(true)]
		bool RightToLeftAutoMirrorImage { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool Selected { get; }

		/// <summary>
		/// StringConverter lets the grid edit Tag as text, though the property itself holds any
		/// object.
		/// </summary>
		[Bindable(true)]
		[Localizable(false)]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		object Tag { get; set; }

		ToolStripTextDirection TextDirection { get; set; }

		[DefaultValue(TextImageRelation.ImageBeforeText)]
		[Localizable(true)]
		TextImageRelation TextImageRelation { get; set; }

		/// <summary>
		/// MultilineStringEditor lets tooltip text span several lines in the designer.
		/// </summary>
		[Localizable(true)]
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		string ToolTipText { get; set; }

	}

}
