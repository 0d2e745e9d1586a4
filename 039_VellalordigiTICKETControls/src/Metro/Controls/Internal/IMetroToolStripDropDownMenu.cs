/*
 * Adds two switches to the drop-down contract for the margins that hold check marks and item
 * images; the designer treats a shown image margin and a hidden check margin as unchanged.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls;

	/// <summary>
	/// Represents the <see cref="ToolStripDropDownMenu"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripDropDownMenu : IMetroToolStripDropDown {

		[DefaultValue(false)]
		bool ShowCheckMargin { get; set; }

		[DefaultValue(true)]
		bool ShowImageMargin { get; set; }

	}

}
