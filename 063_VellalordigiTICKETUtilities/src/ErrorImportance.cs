namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Ordered by severity, so values can be compared numerically.
	/// </summary>
	public enum ErrorImportance
	{
		Ignore = 0,
		Low = 1,
		Normal = 2,
		Fatal = 3,

		// Named by callers for their context; each is handled as the level it equals.
		Debug = Ignore,
		Expected = Ignore,
		Inconsequential = Ignore,
		High = Normal,
		ApplicationInitialization = Fatal,
	}
}
