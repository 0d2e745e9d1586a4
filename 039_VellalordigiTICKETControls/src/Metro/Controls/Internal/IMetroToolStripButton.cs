namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolStripButton"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripButton : IMetroToolStripItem, IRelayThemeChanged {

		/// <summary>
		/// Gets or sets a value indicating whether the
		/// <see cref="ToolStripButton"/> is checked.
		/// </summary>
		[DefaultValue(false)]
		bool Checked { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a <see cref="ToolStripButton"/>'s
		/// <see cref="Checked"/> state changes when the button is clicked.
		/// </summary>
		[DefaultValue(false)]
		bool CheckOnClick { get; set; }

		/// <summary>
		/// Gets or sets the check state of the <see cref="ToolStripButton"/>.
		/// </summary>
		[DefaultValue(System.Windows.Forms.CheckState.Unchecked)]
		System.Windows.Forms.CheckState CheckState { get; set; }

	}

}
