/*
 * Describes a Metro tool strip label that can also act as a link, following the Windows Forms
 * ToolStripLabel.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolStripLabel"/> as an interface.
	/// </summary>
	internal interface IMetroToolStripLabel : IMetroToolStripItem, IRelayThemeChanged {

		/// <summary>
		/// As in ToolStripLabel, the link colours and link behaviour take effect only while IsLink
		/// is true.
		/// </summary>
		Color ActiveLinkColor { get; set; }

		[DefaultValue(false)]
		bool IsLink { get; set; }

		[DefaultValue(LinkBehavior.SystemDefault)]
		LinkBehavior LinkBehavior { get; set; }

		Color LinkColor { get; set; }

		[DefaultValue(false)]
		bool LinkVisited { get; set; }

		Color VisitedLinkColor { get; set; }

	}

}
