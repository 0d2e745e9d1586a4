using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Control that has a RawStyleName property</summary>
	internal interface IMetroRawStyleName
	{
		/// <inheritdoc cref="MetroClasses.StandardRenderableControl.RawStyleName"/>
		string RawStyleName { get; }
	}
}
