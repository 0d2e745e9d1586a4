using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms TabControl</summary>
	internal interface IMetroTabControl : IMetroControl, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, System.Windows.Forms.IWin32Window
	{
		/// <inheritdoc cref="MetroClasses.StandardTabControl.Alignment" />
		[RefreshProperties(RefreshProperties.All), Localizable(true), DefaultValue(TabAlignment.Top)]
		TabAlignment Alignment { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.HotTrack" />
		[DefaultValue(false)]
		bool HotTrack { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.ImageList" />
		ImageList ImageList { get; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.ItemSize" />
		[Localizable(true)]
		System.Drawing.Size ItemSize { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.Multiline" />
		[DefaultValue(false)]
		bool Multiline { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.RowCount" />
		int RowCount { get; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.SelectedIndex" />
		int SelectedIndex { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.ShowToolTips" />
		[DefaultValue(false), Localizable(true)]
		bool ShowToolTips { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.SizeMode" />
		[DefaultValue(TabSizeMode.Normal), RefreshProperties(RefreshProperties.Repaint)]
		TabSizeMode SizeMode { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.TabCount" />
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		int TabCount { get; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.TabPages" />
		[Editor("System.Windows.Forms.Design.TabPageCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)), MergableProperty(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		MetroTabControl.MetroTabPageCollection TabPages { get; }

		/// <inheritdoc cref="MetroClasses.StandardTabControl.GetTabRect" />
		Rectangle GetTabRect(int index);

		/// <inheritdoc cref="MetroClasses.StandardTabControl.DefaultImageSize" />
		Size DefaultImageSize { get; set; }
	}
}
