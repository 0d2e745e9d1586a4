using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that has text</summary>
	/// <remarks>Exposes a <see cref="System.Drawing.Font"/>, a <see cref="string"/> text, and a <see cref="System.Drawing.ContentAlignment"/> TextAlign setter</remarks>
	internal interface IMetroText : IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroRenderedText
	{
		/// <inheritdoc cref="MetroClasses.StandardText.Font"/>
		Font Font { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardText.Text"/>
		string Text { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardText.TextAlign"/>
		ContentAlignment TextAlign { get; set; }
	}
}
