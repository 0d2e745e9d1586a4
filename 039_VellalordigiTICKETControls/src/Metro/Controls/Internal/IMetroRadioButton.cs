using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms RadioButton</summary>
	/// <remarks>
	/// All non-Metro, non-IButtonControl events, properties, and methods are inherited from IMetroButtonBase
	/// </remarks>
	internal interface IMetroRadioButton : IMetroButtonBase, IMetroControl, System.Windows.Forms.IWin32Window, IMetroTextImageRelation, IMetroImage, IMetroText, IMetroRenderedText, IMetroCheckable, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="MetroClasses.StandardRadioButton.Appearance"/>
		[DefaultValue(Appearance.Normal), Localizable(true)]
		Appearance Appearance { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardRadioButton.AutoCheck"/>
		[DefaultValue(true)]
		bool AutoCheck { get; set; }
	}
}
