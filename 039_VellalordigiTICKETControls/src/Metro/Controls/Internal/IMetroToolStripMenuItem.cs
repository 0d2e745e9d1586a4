/*
 * Describes a checkable Metro menu item with shortcut keys and an optional custom shortcut text,
 * following the Windows Forms ToolStripMenuItem.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolStripMenuItem"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripMenuItem : IMetroToolStripDropDownItem, IRelayThemeChanged {

		/// <summary>
		/// Checked and CheckState describe the same state, so RefreshProperties.All makes the grid
		/// reread the other after either changes, and Bindable lets both take part in data binding.
		/// </summary>
		[DefaultValue(false)]
		[Bindable(true)]
		[RefreshProperties(RefreshProperties.All)]
		bool Checked { get; set; }

		[DefaultValue(false)]
		bool CheckOnClick { get; set; }

		[Bindable(true)]
		[DefaultValue(CheckState.Unchecked)]
		[RefreshProperties(RefreshProperties.All)]
		CheckState CheckState { get; set; }

		[Browsable(false)]
		bool IsMdiWindowListEntry { get; }

		[Localizable(true)]
		[DefaultValue(null)]
		string ShortcutKeyDisplayString { get; set; }

		[Localizable(true)]
		[DefaultValue(Keys.None)]
		Keys ShortcutKeys { get; set; }

		[Localizable(true)]
		[DefaultValue(true)]
		bool ShowShortcutKeys { get; set; }

	}

}
