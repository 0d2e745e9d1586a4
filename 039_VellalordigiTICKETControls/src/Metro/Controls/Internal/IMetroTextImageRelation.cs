using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that displays text and an image relative to one another</summary>
	internal interface IMetroTextImageRelation : IMetroImage, IMetroText, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroRenderedText
	{
		/// <inheritdoc cref="MetroClasses.StandardTextImageRelation.TextImageRelation"/>
		TextImageRelation TextImageRelation { get; set; }
	}
}
