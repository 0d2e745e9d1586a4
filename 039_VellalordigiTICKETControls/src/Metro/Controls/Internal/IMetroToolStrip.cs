/*
 * Declares the members a Metro-styled tool strip exposes on top of its control, theming and
 * scrolling contracts, following the public surface of the Windows Forms ToolStrip. The attributes
 * are designer and serialization metadata only. DefaultValue tells the property grid and code
 * serializer which value counts as unchanged; it does not set that value, so an implementation
 * must start at the same value or the designer will treat it as modified.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro;
	using Vellalor.digiTICKET.Controls.Metro.Controls;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	internal interface IMetroToolStrip : IMetroScrollableControl, IMetroControl, IMetroComponent, IComponent, IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, IWin32Window {

		[DefaultValue(false)]
		bool AllowItemReorder { get; set; }

		[DefaultValue(true)]
		bool AllowMerge { get; set; }

		[DefaultValue(true)]
		bool CanOverflow { get; set; }

		[Browsable(false)]
		ToolStripDropDownDirection DefaultDropDownDirection { get; set; }

		Color GripDarkColor { get; set; }

		Color GripLightColor { get; set; }

		Padding GripMargin { get; set; }

		[Browsable(false)]
		Rectangle GripRectangle { get; }

		[DefaultValue(ToolStripGripStyle.Visible)]
		ToolStripGripStyle GripStyle { get; set; }

		[Browsable(false)]
		[DefaultValue(null)]
		ImageList ImageList { get; set; }

		[DefaultValue(typeof(Size), "16,16")]
		Size ImageScalingSize { get; set; }

		[Browsable(false)]
		bool IsDropDown { get; }

		/// <summary>
		/// Content visibility makes the designer serialize each item inside the collection rather
		/// than the collection reference, which is why no setter is needed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		ToolStripItemCollection Items { get; }

		[AmbientValue(ToolStripLayoutStyle.StackWithOverflow)]
		ToolStripLayoutStyle LayoutStyle { get; set; }

		[Browsable(false)]
		Orientation Orientation { get; }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		ToolStripOverflowButton OverflowButton { get; }

		/// <summary>
		/// Hidden keeps the designer from writing this object into generated code, so a renderer
		/// set here is not persisted and has to be assigned at run time.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		ToolStripRenderer Renderer { get; set; }

		ToolStripRenderMode RenderMode { get; set; }

		[DefaultValue(true)]
		bool ShowItemToolTips { get; set; }

		[DefaultValue(false)]
		bool Stretch { get; set; }

		[DefaultValue(ToolStripTextDirection.Horizontal)]
		ToolStripTextDirection TextDirection { get; set; }

	}

}
