/*
 * Declares the manager contract: a header controller that can carry extensions, exposing the
 * importer list, the modules session and a call to show the data provider. Importers implement
 * IExtension of this interface, so they attach through that extension mechanism.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers
{
  public interface IModuleDataProviderManager : IHeaderController, System.ServiceModel.IExtensibleObject<IModuleDataProviderManager>
  {
    IList<IModuleDataImporter> Importers { get; }

    IModulesSession Session { get; }

    void ShowModuleDataProvider();
  }
}
