using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers
{
	/// <summary>
	/// DorveTra's ticket module manager: it creates DorveTra's module, reissues the witnesses too,
	/// and keeps the at-or-near type of a reissued ticket for the new ticket's defaults.
	/// </summary>
	[IsValidForCustomers("DorveTra")]
	public class DorveTraTicketModuleManager : TicketModuleManager
	{
		private IParameter _ReissueAtOrNearType;

		public IParameter ReissueAtOrNearType
		{
			get { return _ReissueAtOrNearType; }
		}

		public void ClearReissueAtOrNearType()
		{
			_ReissueAtOrNearType = null;
		}

		protected override IModule CreateModule()
		{
			return new Module(this);
		}

		protected override IEnumerable<IReissueItem> CreateReissueItems(Incident value)
		{
			foreach (var item in base.CreateReissueItems(value))
			{
				if (item is ReissueAtOrNear)
					_ReissueAtOrNearType = value.AtOrNear.Type;
				yield return item;
			}

			if (DorveTraReissueWitnesses.IncludeItem(value))
				yield return new DorveTraReissueWitnesses();
		}
	}
}
