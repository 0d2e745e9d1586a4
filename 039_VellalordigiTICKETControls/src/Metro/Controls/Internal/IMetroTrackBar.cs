/*
 * Describes a Metro track bar that combines the control, ranged-value and orientation contracts
 * with tick settings.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {

	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="MetroTrackBar"/> as an interface.
	/// </summary>
	internal interface IMetroTrackBar : IMetroControl, IMetroRangedValue, IMetroOrientation {

		/// <summary>
		/// A tick frequency of 1 and BottomRight ticks are the values the designer treats as
		/// unchanged.
		/// </summary>
		[DefaultValue(1)]
		int TickFrequency { get; set; }

		[DefaultValue(TickStyle.BottomRight)]
		TickStyle TickStyle { get; set; }

	}

}
