/*
 * Adds to the shared drop-down item contract only the switch that decides whether the drop-down
 * arrow is drawn, and re-lists theme-change relaying.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolStripDropDownButton"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripDropDownButton : IMetroToolStripDropDownItem, IRelayThemeChanged {

		[DefaultValue(true)]
		bool ShowDropDownArrow { get; set; }

	}

}
