/*
 * Puts a "View Returns" button on the summary-items toolbar. The button runs the module data
 * provider manager's ShowModuleDataProvider and is added only while that manager has at least one
 * importer. The session is found by walking from Owner through its ancestors, and the manager is
 * looked up among that session's extensions. The command is built once, on first use, from that
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers
{
  /// <summary>ExtensionToolBarItem is used to expose the ViewReturnsCommand on the toolbar.</summary>
  public class ViewResultsExtensionToolBarItem : ToolBarExtensionBase<ISummaryItems>
  {
    private const String VIEW_RETURNS_TEXT = "View Returns";

    private EnableableCommand _ViewReturnsCommand;

    private IModuleDataProviderManager ModuleDataProviderManager
    {
      // Yields null when there is no session; the members below dereference the result, so a
      // manager must exist whenever the command or a toolbar band is requested.
      get { return Session?.Extensions.Find<IModuleDataProviderManager>(); }
    }

    /// <value>Gets the modules session.</value>
    public IModulesSession Session
    {
      // First() throws if neither Owner nor any of its ancestors is an IModulesSession; a null
      // Owner gives null.
      get { return Owner != null ? Owner.GetAncestorsAndSelf().OfType<IModulesSession>().First() : null; }
    }

    public ICommand ViewReturnsCommand
    {
      get
      {
        EnsureViewReturnsCommand();

        return _ViewReturnsCommand;
      }
    }

    /// <summary>Creates the view returns command if it has not been created.</summary>
    private void EnsureViewReturnsCommand()
    {
      if (_ViewReturnsCommand == null)
      {
        // The command is bound to the manager instance found at this moment and is reused for
        // every later request.
        _ViewReturnsCommand = new EnableableCommand(ModuleDataProviderManager.ShowModuleDataProvider);
      }
    }

    protected override Boolean TryCreateToolBarBandItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
    { 
      // An importer count of 0 gives a null result, so the method reports false and no button is
      // added.
      result = ModuleDataProviderManager.Importers.Count > 0 ? new List<IVisualToolItem> { CreateViewReturnsVisualToolItem(context, ViewReturnsCommand, true) } : null;

      return result != null;
    }

    /// <summary>Creates the view returns VisualToolItem.</summary>
    private static IVisualToolItem CreateViewReturnsVisualToolItem(ViewContext context, ICommand command, Boolean visible)
    {
      return VisualToolItemFactory.CreateButton(context, Images.ModuleDataProvider, VIEW_RETURNS_TEXT, command, visible);
    }
  }
}
