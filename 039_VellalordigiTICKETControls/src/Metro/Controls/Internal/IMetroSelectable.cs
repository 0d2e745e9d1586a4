using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Component/Control that displays selectability information</summary>
	internal interface IMetroSelectable : IMetroComponent, System.ComponentModel.IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="MetroClasses.StandardSelectableControl.IsSelected"/>
		bool IsSelected { get; }

		/// <inheritdoc cref="MetroClasses.StandardSelectableControl.SelectedBackColor"/>
		Color SelectedBackColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardSelectableControl.SelectedBorderColor"/>
		BorderColors SelectedBorderColor { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardSelectableControl.SelectedBorderThickness"/>
		Padding SelectedBorderThickness { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardSelectableControl.SelectedForeColor"/>
		Color SelectedForeColor { get; set; }
	}
}
