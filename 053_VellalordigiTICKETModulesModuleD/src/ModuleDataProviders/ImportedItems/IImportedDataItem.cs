/*
 * Declares an imported item that carries data from one importer: the importer, its name, the raw
 * bytes and an object value.
 */
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
  internal interface IImportedDataItem : IImportedItem, IChildOf<IModuleDataImporter>
  {
    IModuleDataImporter Importer { get; }

    string ImporterName { get; }

    byte[] RawValue { get; }

    object Value { get; }
  }
}
