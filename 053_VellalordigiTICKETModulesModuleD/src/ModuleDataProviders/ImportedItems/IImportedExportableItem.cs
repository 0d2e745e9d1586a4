/*
 * Adds a decoded object form of the value to an imported data item, and restates its inherited
 * interfaces.
 */
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
  internal interface IImportedExportableItem : IImportedDataItem, IImportedItem, IChildOf<IModuleDataImporter>
  {
    IDecodedObject DecodedValue { get; }
  }
}
