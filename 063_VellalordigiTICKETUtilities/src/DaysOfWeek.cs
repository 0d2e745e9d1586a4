using System;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Gives each weekday its own bit, from Sunday (1) to Saturday (64), so days can be combined;
	/// for example Monday | Friday is 34.
	/// </summary>
	[Flags]
	public enum DaysOfWeek
	{
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
	}
}
