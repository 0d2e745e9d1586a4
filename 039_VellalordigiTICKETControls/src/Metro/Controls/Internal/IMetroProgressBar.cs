
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Windows.Forms;
	using System.ComponentModel;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms ProgressBar</summary>
	internal interface IMetroProgressBar : IMetroControl, System.Windows.Forms.IWin32Window, IMetroText, IMetroRenderedText, IMetroNcComponent, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="MetroClasses.StandardProgressBar.BarColor"/>
		Color BarColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressBar.MarqueeAnimationSpeed"/>
		[DefaultValue(100)]
		int MarqueeAnimationSpeed { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressBar.Maximum"/>
		[DefaultValue(100), RefreshProperties(RefreshProperties.Repaint)]
		int Maximum { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressBar.Minimum"/>
		[DefaultValue(0), RefreshProperties(RefreshProperties.Repaint)]
		int Minimum { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressBar.ProgressBarStyle"/>
		[DefaultValue(ProgressBarStyle.Blocks), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		ProgressBarStyle ProgressBarStyle { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressBar.RightToLeftLayout"/>
		[DefaultValue(false), Localizable(true)]
		bool RightToLeftLayout { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressBar.Step"/>
		[DefaultValue(10)]
		int Step { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressBar.Value"/>
		[DefaultValue(0), Bindable(true)]
		int Value { get; set; }
	}
}
