/*
 * Names three ways a type name is qualified: Assembly, Namespace, NamespaceChecked.
 */
namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
  public enum TypeQualifiedNameType
  {
    Assembly,
    Namespace,
    NamespaceChecked
  }
}
