using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
	using System.Drawing;

	/// <summary>A Metro-style Windows Forms StatusStrip Component</summary>
	/// <remarks>All non-Metro properties, methods, and events are inherited from IMetroToolStrip</remarks>
	internal interface IMetroStatusStrip : IMetroToolStrip, IMetroScrollableControl, IMetroControl, IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, Messages.MessageRelaying.IRelayThemeChanged, System.Windows.Forms.IWin32Window
	{
		/// <inheritdoc cref="MetroClasses.StandardStatusStrip.SizeGripBounds"/>
		[Browsable(false)]
		System.Drawing.Rectangle SizeGripBounds { get; }

		/// <inheritdoc cref="MetroClasses.StandardStatusStrip.SizingGrip"/>
		[DefaultValue(true)]
		bool SizingGrip { get; set; }
	}
}
