/*
 * Describes items that open a drop-down: the drop-down object itself, the direction it opens in,
 * and its item collection.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolStripDropDownItem"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripDropDownItem : IMetroToolStripItem, IRelayThemeChanged {

		/// <summary>
		/// ReferenceConverter lets the property grid pick an existing drop-down component on the
		/// form by name instead of editing the object inline.
		/// </summary>
		[TypeConverter(typeof(ReferenceConverter))]
		ToolStripDropDown DropDown { get; set; }

		[Browsable(false)]
		ToolStripDropDownDirection DropDownDirection { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		ToolStripItemCollection DropDownItems { get; }

		[Browsable(false)]
		bool HasDropDownItems { get; }

	}

}
