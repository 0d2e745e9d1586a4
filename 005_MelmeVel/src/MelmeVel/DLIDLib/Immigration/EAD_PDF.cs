/*
 * Declares an EAD subclass that is built internally from an EAD string.
 */
namespace MelmeVel.DLIDLib.Immigration
{
	public class EAD_PDF : EAD
	{
		internal EAD_PDF(string ead)
		{
		}
	}
}
