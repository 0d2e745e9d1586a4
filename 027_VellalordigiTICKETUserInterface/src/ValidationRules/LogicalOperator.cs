/*
 * Two operators for combining conditions: And and Or.
 */
namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
	public enum LogicalOperator
	{
		And,
		Or
	}
}
