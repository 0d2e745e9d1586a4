using System.Drawing.Design;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms TabHeader item</summary>
	internal interface IMetroTabHeaderItem : IMetroSelectableText, IMetroText, IMetroRenderedText, IMetroSelectable, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="StandardTabHeaderItem.Header" />
		IMetroTabHeader Header { get; }

		/// <inheritdoc cref="StandardTabHeaderItem.ImageIndex" />
		[RefreshProperties(RefreshProperties.Repaint), Localizable(true), DefaultValue(-1), TypeConverter(typeof(ImageIndexConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		int ImageIndex { get; set; }

		/// <inheritdoc cref="StandardTabHeaderItem.ImageList" />
		ImageList ImageList { get; }

		/// <inheritdoc cref="StandardTabHeaderItem.Index" />
		int Index { get; }

		/// <inheritdoc cref="StandardTabHeaderItem.TabControl" />
		IMetroTabControl TabControl { get; }

		/// <inheritdoc cref="StandardTabHeaderItem.ToolTipText" />
		[DefaultValue(""), Localizable(true)]
		string ToolTipText { get; set; }

		/// <inheritdoc cref="StandardTabHeaderItem.InvalidateLocation" />
		void InvalidateLocation(bool notifyNext);
	}
}
