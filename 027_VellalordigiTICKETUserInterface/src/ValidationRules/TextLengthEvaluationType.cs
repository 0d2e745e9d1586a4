/*
 * Comparisons for length checks: equal, not equal, greater, less, and their inclusive forms.
 */
namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
	public enum TextLengthEvaluationType
	{
		Equal,
		NotEqual,
		Greater,
		GreaterEqual,
		Less,
		LessEqual,
	}
}
