namespace Vellalor.digiTICKET.Utilities.Collections
{
	/// <summary>
	/// Names the three positions of an enumeration: before the first element, iterating, and past
	/// the last.
	/// </summary>
	public enum EnumeratorState
	{
		BeforeBegin = 0,
		Iterating = 1,
		AfterEnd = 2,
	}
}
