using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that represents the sliding thumb portion of scroll bars</summary>
	internal interface IMetroThumb : IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroChildStyle
	{
		/// <inheritdoc cref="MetroClasses.StandardThumb.Orientation"/>
		System.Windows.Forms.Orientation Orientation { get; }
	}
}
