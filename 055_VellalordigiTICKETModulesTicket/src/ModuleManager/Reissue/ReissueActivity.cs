/*
 * Copies the activity details of one incident to another during a reissue. These are the
 * incident-level flags, zone and highway type, plus the circumstance flags of each incident's
 * first ticket.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue {
	public class ReissueActivity : ReissueItemBase<Incident> {
		protected override string Text { get { return "Activity"; } }

		public ReissueActivity() {
		}

		public ReissueActivity(bool defaultSelected) : base(defaultSelected) {
		}

		/// <summary>
		/// Both incidents need at least one ticket, because the flags are read from and written to
		/// Tickets[0]. Any further tickets are left untouched.
		/// </summary>
		protected override void Reissue(Incident source, Incident target) {
			target.UnlawfulActivity = source.UnlawfulActivity;
			target.TicketZone = source.TicketZone;
			target.HighwayType = source.HighwayType;
			target.HasInjuries = source.HasInjuries;
			target.HasDamage = source.HasDamage;
			target.HasFatality = source.HasFatality;
			target.IsDwiBac = source.IsDwiBac;
			target.Tickets[0].IsConstruction = source.Tickets[0].IsConstruction;
			target.Tickets[0].IsSchoolZone = source.Tickets[0].IsSchoolZone;
			target.Tickets[0].IsWorkerPresent = source.Tickets[0].IsWorkerPresent;
			target.Tickets[0].IsSafetyCorridor = source.Tickets[0].IsSafetyCorridor;
			target.Tickets[0].IsAiding = source.Tickets[0].IsAiding;
			target.Tickets[0].IsAttempt = source.Tickets[0].IsAttempt;
			target.Tickets[0].IsDomesticViolence = source.Tickets[0].IsDomesticViolence;
		}

		/// <summary>
		/// Offers this item for every incident, since the value is never inspected.
		/// </summary>
		public static bool IncludeItem(Incident value) {
			return true;
		}
	}
}
