using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers
{
	/// <summary>
	/// TorriRen's ticket module manager; it creates TorriRen's <see cref="Module"/>.
	/// </summary>
	[IsValidForCustomers("TorriRen")]
	public class TorriRenTicketModuleManager : TicketModuleManager
	{
		protected override IModule CreateModule()
		{
			return new Module(this);
		}
	}
}
