using System.Drawing.Design;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Panel with limited setter support for Metro UI styling, matches System.Windows.Forms.Panel</summary>
	internal interface IMetroPanel : IMetroScrollableControl, IMetroControl, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, System.Windows.Forms.IWin32Window
	{
		/// <inheritdoc cref="MetroClasses.StandardPanel.AutoSizeMode"/>
		[DefaultValue(AutoSizeMode.GrowOnly), Localizable(true), Browsable(true)]
		System.Windows.Forms.AutoSizeMode AutoSizeMode { get; set; }
	}
}
