using System.Collections.Generic;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that displays information about possible tab headers to show in a TabControl</summary>
	internal interface IMetroTabHeader : IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="StandardTabHeader.FirstVisibleIndex" />
		int FirstVisibleIndex { get; }

		/// <inheritdoc cref="StandardTabHeader.Items" />
		IReadOnlyList<IMetroTabHeaderItem> Items { get; }

		/// <inheritdoc cref="StandardTabHeader.ItemSize" />
		Size ItemSize { get; }

		/// <inheritdoc cref="StandardTabHeader.ItemSizeSet" />
		bool ItemSizeSet { get; }

		/// <inheritdoc cref="StandardTabHeader.MinTabWidth" />
		int MinTabWidth { get; }

		/// <inheritdoc cref="StandardTabHeader.TabControl" />
		IMetroTabControl TabControl { get; }

		/// <inheritdoc cref="StandardTabHeader.TabControlPadding" />
		Point TabControlPadding { get; }
	}
}
