namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Read-Only Component/Control that has limited setter support for Metro UI styling, matches System.Windows.Forms.ScrollableControl</summary>
	internal interface IMetroScrollableControl : IMetroControl, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, System.Windows.Forms.IWin32Window
	{
		/// <inheritdoc cref="MetroClasses.StandardScrollableControl.AutoScroll"/>
		[DefaultValue(false), Localizable(true)]
		bool AutoScroll { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardScrollableControl.AutoScrollMargin"/>
		[Localizable(true)]
		Size AutoScrollMargin { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardScrollableControl.AutoScrollMinSize"/>
		[Localizable(true)]
		Size AutoScrollMinSize { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardScrollableControl.AutoScrollPosition"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		Point AutoScrollPosition { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardScrollableControl.DockPadding"/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		ScrollableControl.DockPaddingEdges DockPadding { get; }

		/// <inheritdoc cref="MetroClasses.StandardScrollableControl.HorizontalScroll"/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Always)]
		HScrollProperties HorizontalScroll { get; }

		/// <inheritdoc cref="MetroClasses.StandardScrollableControl.VerticalScroll"/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Always)]
		VScrollProperties VerticalScroll { get; }
	}
}
