using System.Drawing.Design;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that exposes the ProgressSpinner-type controls</summary>
	internal interface IMetroProgressSpinner : IMetroControl, System.Windows.Forms.IWin32Window, IMetroText, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroRenderedText
	{
		/// <inheritdoc cref="MetroClasses.StandardProgressSpinner.Angle"/>
		float Angle { get; }

		/// <inheritdoc cref="MetroClasses.StandardProgressSpinner.Backwards"/>
		bool Backwards { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressSpinner.BarColor"/>
		Color BarColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressSpinner.Maximum"/>
		int Maximum { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressSpinner.Minimum"/>
		int Minimum { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressSpinner.Speed"/>
		float Speed { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardProgressSpinner.Value"/>
		int Value { get; set; }
	}
}
