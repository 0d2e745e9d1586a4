/*
 * Supplies only the display text describing an import session.
 */
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
  internal interface ISessionDescriptor
  {
    string Text { get; }
  }
}
