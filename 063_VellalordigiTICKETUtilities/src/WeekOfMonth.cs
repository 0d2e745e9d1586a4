namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Single week; Last is 5 and separate from Fourth even in months with four weeks.
	/// </summary>
	public enum WeekOfMonth
	{
		First = 1,
		Second = 2,
		Third = 3,
		Fourth = 4,
		Last = 5,
	}
}
