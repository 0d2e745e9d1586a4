using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Utilities.Attributes;
using Module = Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.Controllers.Module;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.ModuleManager
{
	/// <summary>
	/// ZaldaNia's ticket module manager: it creates ZaldaNia's module and keeps the at-or-near
	/// type of a reissued ticket for the new ticket's defaults.
	/// </summary>
	[IsValidForCustomers("ZaldaNia")]
	public class ZaldaNiaTicketModuleManager : TicketModuleManager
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

		/// <summary>
		/// True for the pedestrian stop ordinance (its Category1 key), which the Stop Type drop-down
		/// adds and removes.
		/// </summary>
		public bool IsPedestrianStop(IOrdinance value)
		{
			return value != null && value.Category1 != null
			       && string.Equals(value.Category1.Key, Module.PEDESTRIAN_STOP_ORDINANCE_CATEGORY1_KEY, StringComparison.OrdinalIgnoreCase);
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
		}
	}
}
