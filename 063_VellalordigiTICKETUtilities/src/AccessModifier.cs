/*
 * Lists the C# accessibility levels as plain numbered values, from 0 for Private to 4 for Public.
 */
namespace Vellalor.digiTICKET.Utilities
{
	public enum AccessModifier
	{
		Private = 0,
		Protected = 1,
		Internal = 2,
		ProtectedInternal = 3,
		Public = 4,
	}
}
