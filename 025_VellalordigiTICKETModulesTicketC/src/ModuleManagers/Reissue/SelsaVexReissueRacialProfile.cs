/*
 * Builds the racial-profile reissue item for the SelsaVex customer, which copies the base
 * racial-profile data plus the male passenger count, and decides through IncludeItem whether an
 * incident should offer this item at all.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers.Reissue
{
	public class SelsaVexReissueRacialProfile : ReissueRacialProfile
	{
		protected override string Text
		{
			get => "Reason/Search";
		}

		public SelsaVexReissueRacialProfile() { }

		public SelsaVexReissueRacialProfile(bool defaultSelected)
			: base(defaultSelected) { }

		/// <summary>
		/// Runs the base copy first and then copies MalePassengers from the source incident onto
		/// the target.
		/// </summary>
		protected override void Reissue(Incident source, Incident target)
		{
			base.Reissue(source, target);
			target.MalePassengers = source.MalePassengers;
		}
		/// <summary>
		/// Hides the base IncludeItem with `new`, so callers get this rule only when they call it
		/// through this class. A null incident returns false. The item is included when any of
		/// these hold: MalePassengers is above zero, either racial-profile category id or category
		/// is set, or the first recorded search is marked conducted.
		/// </summary>
		public new static bool IncludeItem(Incident value)
		{
			bool result = false;

			if (value != null)
			{
				if (value.MalePassengers != null && value.MalePassengers.Value > 0)
				{
					result = true;
				}
				else
				{
					if (!(
						value.RacialProfile != null &&
						(
							value.RacialProfile.Category1ParameterId.HasValue ||
							value.RacialProfile.Category1 != null ||
							value.RacialProfile.Category2ParameterId.HasValue ||
							value.RacialProfile.Category2 != null
						)
					))
					{

						if (!(
							value.RacialProfile != null &&
							value.RacialProfile.Searches != null &&
							value.RacialProfile.Searches.Count > 0 &&
							value.RacialProfile.Searches[0].IsConducted == true
						))
						{
							return result;
						}
					}
					result = true;
				}
			}
			return result;
		}

	}
}
