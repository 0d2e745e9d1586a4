using System;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Flags, so First | Last is 17.
	/// </summary>
	[Flags]
	public enum WeeksOfMonth
	{
		First = 1,
		Second = 2,
		Third = 4,
		Fourth = 8,
		Last = 16,
	}
}
