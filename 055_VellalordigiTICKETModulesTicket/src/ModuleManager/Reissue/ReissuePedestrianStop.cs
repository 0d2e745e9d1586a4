using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue
{
    /// <summary>
    /// Reissue category for the pedestrian stop details.
    /// </summary>
    public class ReissuePedestrianStop : ReissueItemBase<Incident>
    {
        protected override string Text
        {
            get { return "Pedestrian Stop"; }
        }

        public ReissuePedestrianStop()
        {
        }

        public ReissuePedestrianStop(bool defaultSelected)
            : base(defaultSelected)
        {
        }

        protected override void Reissue(Incident source, Incident target)
        {
            target.PedestrianStop = source.PedestrianStop.Clone();
        }

        /// <summary>
        /// Offered only when the stop has a reason (its first category).
        /// </summary>
        public static bool IncludeItem(Incident value)
        {
            return value.PedestrianStop != null && value.PedestrianStop.Category1ParameterId.HasValue;
        }
    }
}
