/*
 * Copies the At or Near value from a source incident onto a reissued incident, shown as the "At or
 * Near" reissue option; IncludeItem says whether a source incident has a value worth offering.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue
{
    public class ReissueAtOrNear : ReissueItemBase<Incident>
    {
        protected override string Text
        {
            get { return "At or Near"; }
        }

        public ReissueAtOrNear()
        {
        }

        public ReissueAtOrNear(bool defaultSelected)
            : base(defaultSelected)
        {
        }

        protected override void Reissue(Incident source, Incident target)
        {
            target.AtOrNear = source.AtOrNear.Clone();
        }

        public static bool IncludeItem(Incident value)
        {
            // A TypeParameterId of 0 counts as unset, so such a value is not offered.
            return value.AtOrNear != null && value.AtOrNear.TypeParameterId != 0;
        }
    }
}
