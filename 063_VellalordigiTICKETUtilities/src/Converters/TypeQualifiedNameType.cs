/*
 * Three options that select a style of type-qualified name.
 */
namespace Vellalor.digiTICKET.Utilities.Converters
{
	public enum TypeQualifiedNameType
	{
		Assembly,
		Namespace,
		NamespaceChecked
	}
}
