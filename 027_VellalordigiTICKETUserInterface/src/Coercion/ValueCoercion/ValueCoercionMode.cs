/*
 * Modes a value coercion can run in: one way, one time, two way.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion
{
	public enum ValueCoercionMode
	{
		OneWay,
		OneTime,
		TwoWay,
	}
}
