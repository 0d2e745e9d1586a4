using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.MultiCapture.Controllers;

namespace Vellalor.digiTICKET.Modules.Modules.AudioCapture.Controllers
{
	/// <summary>
	/// Controllers that implement <see cref="IAudioCaptureController"/> manage recorded voice notes.
	/// </summary>
	public interface IAudioCaptureController : IMultiCaptureController<VoiceNote>, IFormController
	{
		/// <summary>
		/// Volume is a byte, so it ranges from 0 to 255.
		/// </summary>
		byte Volume { get; set; }
	}
}
