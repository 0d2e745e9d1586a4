/*
 * Declares the nested, visual data-provider controller that has a toolbar and takes part in close
 * approval. It ties one exporter to a sequence of importers and keeps a reference to the manager
 * that owns them.
 */
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Utilities;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Controllers
{
  internal interface IModuleDataProvider : INestedController, IChildOf<IController>, IVisualController, IToolBarController,
                                           ICloseApprover
  {
    IModuleDataExporter Exporter { get; }

    IEnumerable<IModuleDataImporter> Importers { get; }

    /// <summary>
    /// Reference back to the manager, which also holds its own list of importers.
    /// </summary>
    IModuleDataProviderManager Manager { get; }
  }
}
