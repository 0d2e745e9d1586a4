/*
 * Extends the base vehicle reissue so that, after the base copy from source to target incident,
 * the towed and seatbelt flags are also carried over.
 */
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers.Reissue
{
	public class SelsaVexReissueVehicle : Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue.ReissueVehicle
	{
		public SelsaVexReissueVehicle()
		{ }

		public SelsaVexReissueVehicle(bool defaultSelected)
			: base(defaultSelected)
		{ }

		protected override void Reissue(Incident source, Incident target)
		{
			base.Reissue(source, target);

			target.IsTowed = source.IsTowed;
			target.IsSeatbelt = source.IsSeatbelt;
		}

		/// <summary>
		/// Hides the base static method with new, and returns the same inclusion result as the
		/// base.
		/// </summary>
		public new static bool IncludeItem(Incident value)
		{
			return Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue.ReissueVehicle.IncludeItem(value);
		}
	}
}
