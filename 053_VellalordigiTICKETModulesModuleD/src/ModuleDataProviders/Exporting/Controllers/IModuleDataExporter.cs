/*
 * Declares the exporter controller that lists imported items, tracks a selection of them and
 * exports a given set asynchronously with the Begin/End pattern.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Controllers
{
  internal interface IModuleDataExporter : INestedController, IChildOf<IController>, IVisualController,
                                           INotifySelectedItemsChanged<IImportedItem>
  {
    IEnumerable<IImportedItem> Items { get; }

    /// <summary>
    /// Redeclared with new so that callers here get a settable list.
    /// </summary>
    new IList<IImportedItem> SelectedItems { get; set; }

    IAsyncResult BeginExport([NotNull] IEnumerable<IImportedItem> items, AsyncCallback callback, Object state);

    /// <summary>
    /// Completes a BeginExport call and reports any failure through the error out parameter.
    /// </summary>
    void EndExport(IAsyncResult ar, out Exception error);
  }
}
