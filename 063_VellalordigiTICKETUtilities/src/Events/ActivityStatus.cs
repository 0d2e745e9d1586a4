/*
 * Whether an activity notifier is currently idle or working.
 */
namespace Vellalor.digiTICKET.Utilities.Events
{
	public enum ActivityStatus
	{
		Idle,
		Working
	}
}
