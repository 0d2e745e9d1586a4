using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Collections.Generic;
	using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that exposes information about its current style state</summary>
	internal interface IMetroRendered : IRelayThemeChanged
	{
		/// <inheritdoc cref="MetroClasses.StandardUserControl.ChildRenderers"/>
		IEnumerable<IMetroComponent> ChildRenderers { get; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.CurrentBackColor"/>
		Color CurrentBackColor { get; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.CurrentBorderColor"/>
		BorderColors CurrentBorderColor { get; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.CurrentBorderThickness"/>
		Padding CurrentBorderThickness { get; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.CurrentForeColor"/>
		Color CurrentForeColor { get; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.DisplayFocus"/>
		bool DisplayFocus { get; set; }
	}
}
