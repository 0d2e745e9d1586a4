namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Answer chosen for a question; the valid subset depends on QuestionType.
	/// </summary>
	public enum QuestionResult
	{
		Ok,
		Cancel,
		Abort,
		Retry,
		Ignore,
		Yes,
		No,
		// The callers' name for the answer taken as yes.
		Button2 = Yes
	}
}
