namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Collections;

	/// <summary>Exposes properties of a standard Windows Forms <c>ComboBox</c> or <c>ListBox</c> control.</summary>
	internal interface IMetroSearchableListControl : IMetroListControl, IMetroControl, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, Messages.MessageRelaying.IRelayThemeChanged, System.Windows.Forms.IWin32Window
	{
		/// <inheritdoc cref="MetroClasses.StandardSearchableListControl.Items"/>
		IList Items { get; }
	}
}
