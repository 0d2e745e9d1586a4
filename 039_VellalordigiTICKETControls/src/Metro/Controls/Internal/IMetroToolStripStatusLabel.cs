namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls;

	/// <summary>
	/// Represents the <see cref="ToolStripStatusLabel"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripStatusLabel : IMetroToolStripLabel {

		/// <summary>
		/// When true the label grows to take up the strip's leftover width, which is why it
		/// defaults to off.
		/// </summary>
		[DefaultValue(false)]
		bool Spring { get; set; }

	}

}
