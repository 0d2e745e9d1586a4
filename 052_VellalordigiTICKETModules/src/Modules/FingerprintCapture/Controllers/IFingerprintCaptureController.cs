/*
 * Specializes the multi-capture controller interface to Fingerprint items and adds no members of
 * its own.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.MultiCapture.Controllers;

namespace Vellalor.digiTICKET.Modules.Modules.FingerprintCapture.Controllers
{
	public interface IFingerprintCaptureController : IMultiCaptureController<Fingerprint>
	{
	}
}
