using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>Represents any Windows Forms Control/Component that is a ranged value control</summary>
	internal interface IMetroRangedValue : IMetroOrientation, IMetroComponent, IComponent, System.IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged
	{
		/// <inheritdoc cref="MetroClasses.RangedValueControl.FlowDirection"/>
		MetroRangeFlowDirection FlowDirection { get; set; }

		/// <inheritdoc cref="MetroClasses.RangedValueControl.LargeChange"/>
		[DefaultValue(5)]
		int LargeChange { get; set; }

		/// <inheritdoc cref="MetroClasses.RangedValueControl.Maximum"/>
		[DefaultValue(10), RefreshProperties(RefreshProperties.All)]
		int Maximum { get; set; }

		/// <inheritdoc cref="MetroClasses.RangedValueControl.Minimum"/>
		[DefaultValue(0), RefreshProperties(RefreshProperties.All)]
		int Minimum { get; set; }

		/// <inheritdoc cref="MetroClasses.RangedValueControl.SmallChange"/>
		[DefaultValue(1)]
		int SmallChange { get; set; }

		/// <inheritdoc cref="MetroClasses.RangedValueControl.Value"/>
		[DefaultValue(0), Bindable(true)]
		int Value { get; set; }
	}
}
