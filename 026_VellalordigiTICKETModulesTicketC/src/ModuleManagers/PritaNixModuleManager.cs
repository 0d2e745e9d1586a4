/*
 * Chooses the ticket module and the reissue items for the PritaNix customer. The reissue items
 * come back lazily, in a fixed order, and each one is filtered by its own static check against the
 * incident.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers
{
  /// <summary>
  /// Module manager for the PritaNix customer only.
  /// </summary>
  [IsValidForCustomers("PritaNix")]
  public class PritaNixModuleManager : TicketModuleManager
  {
    /// <summary>
    /// Supplies the module that this manager hosts, and passes the manager itself to it.
    /// </summary>
    protected override IModule CreateModule()
    {
      return new Module(this);
    }

    /// <summary>
    /// This is an iterator, so no IncludeItem check runs until the caller enumerates it. Items keep
    /// the order written here, and an item is skipped when its check returns false.
    /// </summary>
    protected override IEnumerable<IReissueItem> CreateReissueItems(Incident value)
    {
      if (ReissueDefendant.IncludeItem(value))
        yield return new ReissueDefendant();

      if (ReissueVehicle.IncludeItem(value))
        yield return new ReissueVehicle();

      if (ReissueAtOrNear.IncludeItem(value))
        yield return new ReissueAtOrNear();

      if (PritaNixReissueActivity.IncludeItem(value))
        yield return new PritaNixReissueActivity();

      if (ReissueIncidentComments.IncludeItem(value))
        yield return new ReissueIncidentComments();
    }
  }
}
