/*
 * An imported item that is a session, with a settable active flag.
 */
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
  internal interface IImportedSession : IImportedItem
  {
    bool IsActive { get; set; }
  }
}
