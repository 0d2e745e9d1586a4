/*
 * Marks whether an activity is beginning or ending.
 */
namespace Vellalor.digiTICKET.Utilities.Events
{
	public enum ActivityAction
	{
		Begin,
		End
	}
}
