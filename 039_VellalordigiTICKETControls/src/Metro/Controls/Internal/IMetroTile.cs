using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
	using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	///	A Metro-style Windows Forms Component/Control, similar in style to buttons, that additionally
	///	displays a counter, an image, and text
	///	</summary>
	internal interface IMetroTile : IMetroButton, IMetroButtonBase, IMetroControl, System.Windows.Forms.IWin32Window, IMetroTextImageRelation, IMetroImage, IMetroSelectableText, IMetroText, IMetroRenderedText, IMetroSelectable, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, Messages.MessageRelaying.IRelayThemeChanged, System.Windows.Forms.IButtonControl
	{
		/// <inheritdoc cref="MetroClasses.StandardTile.DisplayTileCount"/>
		bool DisplayTileCount { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTile.TileCount"/>
		int TileCount { get; }

		/// <inheritdoc cref="MetroClasses.StandardTile.TileImage"/>
		Image TileImage { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardTile.TileImageAlign"/>
		ContentAlignment TileImageAlign { get; set; }
	}
}
