/*
 * Copies an incident's activity details (zone, unlawful activity, highway type, injury, damage,
 * fatality, DWI/BAC and victim flags) onto a target incident, as the reissue item whose Text is
 * "Activity".
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers.Reissue
{
	public class SelsaVexReissueActivity : ReissueItemBase<Incident>
	{
		protected override string Text
		{
			get { return "Activity"; }
		}

		public SelsaVexReissueActivity() { }
		public SelsaVexReissueActivity(bool defaultSelected)
			: base(defaultSelected) { }

		protected override void Reissue(Incident source, Incident target)
		{
		    target.TicketZone = source.TicketZone;
			target.UnlawfulActivity = source.UnlawfulActivity;
			target.HighwayType = source.HighwayType;
			target.HasInjuries = source.HasInjuries;
			target.HasDamage = source.HasDamage;
			target.HasFatality = source.HasFatality;
			target.IsDwiBac = source.IsDwiBac;
			target.IsVictimInvolved = source.IsVictimInvolved;
			target.IsVictimNotified = source.IsVictimNotified;

			// Category1 is copied only when the DWI/BAC flag just taken from the source is true; a
			// null or false flag leaves the target's own Category1 unchanged.
			if (target.IsDwiBac.HasValue && target.IsDwiBac.Value)
				target.Category1 = source.Category1;
      // Only the first ticket of each incident is read or written, so both ticket collections need
      // at least one entry or the index throws.
      target.Tickets[0].IsConstruction = source.Tickets[0].IsConstruction;
      target.Tickets[0].IsSchoolZone = source.Tickets[0].IsSchoolZone;
		}

		/// <summary>
		/// This returns true for every incident, null included, and never reads value.
		/// </summary>
		public static bool IncludeItem(Incident value)
		{
			return true;
		}
	}
}
