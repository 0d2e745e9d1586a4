/*
 * Declares a sealed ConsularID type whose constructor adds nothing to the base.
 */
#pragma warning disable
namespace MelmeVel.DLIDLib.Consular
{
	public sealed class ConsularID_MX : ConsularID
	{
		
		public ConsularID_MX() : 
				base()
		{
		}
	}
}
