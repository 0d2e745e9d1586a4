using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>Represents any MetroFramework component that inherits from MetroStandardUserControl as well as IMetroText</summary>
	internal interface IMetroRenderedText
	{
		/// <inheritdoc cref="MetroClasses.StandardRenderableText.CurrentFont"/>
		Font CurrentFont { get; }
	}
}
