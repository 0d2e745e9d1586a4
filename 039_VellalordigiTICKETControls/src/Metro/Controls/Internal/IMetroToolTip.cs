/*
 * Describes a Metro tooltip component on top of the text contract, following the Windows Forms
 * ToolTip with its delays, balloon style, icon and title.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
	using System.ComponentModel;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>
	/// Represents the <see cref="ToolTip"/> as an interface.
	/// </summary>
	internal interface IMetroToolTip : IMetroText {

		[DefaultValue(true)]
		bool Active { get; set; }

		/// <summary>
		/// In the Windows Forms ToolTip, setting AutomaticDelay also sets the other three delays.
		/// For example, 500 gives AutoPopDelay 5000, InitialDelay 500 and ReshowDelay 100, which is
		/// why RefreshProperties.All makes the grid reread them.
		/// </summary>
		[DefaultValue(500)]
		[RefreshProperties(RefreshProperties.All)]
		int AutomaticDelay { get; set; }

		[RefreshProperties(RefreshProperties.All)]
		int AutoPopDelay { get; set; }

		[RefreshProperties(RefreshProperties.All)]
		int InitialDelay { get; set; }

		[DefaultValue(false)]
		bool IsBalloon { get; set; }

		[RefreshProperties(RefreshProperties.All)]
		int ReshowDelay { get; set; }

		[DefaultValue(false)]
		bool ShowAlways { get; set; }

		[DefaultValue(false)]
		[Browsable(true)]
		bool StripAmpersands { get; set; }

		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(false)]
		[TypeConverter(typeof(StringConverter))]
		object Tag { get; set; }

		[DefaultValue(ToolTipIcon.None)]
		ToolTipIcon ToolTipIcon { get; set; }

		[DefaultValue("")]
		string ToolTipTitle { get; set; }

		[Browsable(true)]
		[DefaultValue(true)]
		bool UseAnimation { get; set; }

		[Browsable(true)]
		[DefaultValue(true)]
		bool UseFading { get; set; }

	}

}
