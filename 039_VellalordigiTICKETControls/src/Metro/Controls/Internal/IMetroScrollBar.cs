using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms ScrollBar</summary>
	internal interface IMetroScrollBar : IMetroRangedValue, IMetroOrientation, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="MetroClasses.StandardScrollBar.HighlightOnWheel"/>
		bool HighlightOnWheel { get; set; }
	}
}
