/*
 * Names the button sets a question can offer, one per answer combination.
 */
namespace Vellalor.digiTICKET.Utilities
{
	public enum QuestionType
	{
		OkCancel,
		AbortRetryIgnore,
		YesNoCancel,
		YesNo,
		RetryCancel,
		// Asked as Yes/No.
		Default = YesNo
	}
}
