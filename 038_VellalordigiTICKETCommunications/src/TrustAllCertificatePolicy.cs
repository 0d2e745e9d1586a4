/*
 * Certificate policy that accepts a server certificate only when the reported problem code is
 * zero.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Vellalor.digiTICKET.Communications
{
	internal class TrustAllCertificatePolicy : ICertificatePolicy
	{
		public bool CheckValidationResult(ServicePoint sp, X509Certificate cert, WebRequest req, int problem)
		{
			return problem == 0;
		}
	}
}
