using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that has text and selectability capabilities</summary>
	internal interface IMetroSelectableText : IMetroText, IMetroRenderedText, IMetroSelectable, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="MetroClasses.SelectableText.SelectedFont"/>
		Font SelectedFont { get; set; }
	}
}
