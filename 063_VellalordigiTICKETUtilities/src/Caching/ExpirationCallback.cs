/*
 * Signature of a callback that is handed the ExpirationPolicy it concerns.
 */
namespace Vellalor.digiTICKET.Utilities.Caching
{
	public delegate void ExpirationCallback(ExpirationPolicy policy);
}
