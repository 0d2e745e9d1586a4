using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue
{
    /// <summary>
    /// Reissue category for the racial profile (stop reason and searches).
    /// </summary>
    public class ReissueRacialProfile : ReissueItemBase<Incident>
    {
        protected override string Text
        {
            get { return "Racial Profile"; }
        }

        public ReissueRacialProfile()
        {
        }

        public ReissueRacialProfile(bool defaultSelected)
            : base(defaultSelected)
        {
        }

        protected override void Reissue(Incident source, Incident target)
        {
            target.RacialProfile = source.RacialProfile.Clone();
        }

        /// <summary>
        /// Offered when a category is set, or when the first search is marked as conducted.
        /// </summary>
        public static bool IncludeItem(Incident value)
        {
            var profile = value.RacialProfile;
            return profile != null
                   && (profile.Category1ParameterId.HasValue || profile.Category1 != null
                       || profile.Category2ParameterId.HasValue || profile.Category2 != null
                       || (profile.Searches != null && profile.Searches.Count > 0 && profile.Searches[0].IsConducted == true));
        }
    }
}
