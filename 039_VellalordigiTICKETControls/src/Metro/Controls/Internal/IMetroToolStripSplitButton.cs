/*
 * Describes a Metro split button: a main button part and a drop-down part separated by a splitter,
 * each reporting its own bounds, pressed state and selected state.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolStripSplitButton"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripSplitButton : IMetroToolStripDropDownItem, IRelayThemeChanged {

		/// <summary>
		/// The part rectangles are read-only and hidden from the grid because they are layout
		/// results, not design-time settings.
		/// </summary>
		[Browsable(false)]
		Rectangle ButtonBounds { get; }

		[Browsable(false)]
		bool ButtonPressed { get; }

		[Browsable(false)]
		bool ButtonSelected { get; }

		[DefaultValue(null)]
		[Browsable(false)]
		ToolStripItem DefaultItem { get; }

		[Browsable(false)]
		Rectangle DropDownButtonBounds { get; }

		[Browsable(false)]
		bool DropDownButtonPressed { get; }

		[Browsable(false)]
		bool DropDownButtonSelected { get; }

		/// <summary>
		/// The only settable member here; in ToolStripSplitButton the drop-down part's width also
		/// determines where the button part ends.
		/// </summary>
		int DropDownButtonWidth { get; set; }

		[Browsable(false)]
		Rectangle SplitterBounds { get; }

	}

}
