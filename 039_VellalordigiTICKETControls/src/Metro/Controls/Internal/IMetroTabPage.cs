using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using System.Drawing.Design;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms TabPage</summary>
	/// <remarks>All non-Metro-related setters and methods are inherited from IMetroPanel</remarks>
	internal interface IMetroTabPage : IMetroPanel, IMetroScrollableControl, IMetroControl, System.Windows.Forms.IWin32Window, IMetroText, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, Messages.MessageRelaying.IRelayThemeChanged, IMetroRenderedText
	{
		/// <inheritdoc cref="MetroClasses.StandardTabPage.ImageIndex"/>
		[RefreshProperties(RefreshProperties.Repaint), Localizable(true), DefaultValue(-1), TypeConverter(typeof(ImageIndexConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		int ImageIndex { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabPage.ImageKey"/>
		[RefreshProperties(RefreshProperties.Repaint), Localizable(true), DefaultValue(""), TypeConverter(typeof(ImageKeyConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		string ImageKey { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabPage.Index"/>
		int Index { get; }

		/// <inheritdoc cref="MetroClasses.StandardTabPage.TabControl"/>
		IMetroTabControl TabControl { get; }

		/// <inheritdoc cref="MetroClasses.StandardTabPage.ToolTipText"/>
		[DefaultValue(""), Localizable(true)]
		string ToolTipText { get; set; }
	}
}
