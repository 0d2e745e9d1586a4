using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue
{
    /// <summary>
    /// Reissue category for the defendant.
    /// </summary>
    public class ReissueDefendant : ReissueItemBase<Incident>
    {
        protected override string Text
        {
            get { return "Defendant"; }
        }

        public ReissueDefendant()
        {
        }

        public ReissueDefendant(bool defaultSelected)
            : base(defaultSelected)
        {
        }

        /// <summary>
        /// The target gets a clone, so editing the reissued defendant leaves the source as it was.
        /// </summary>
        protected override void Reissue(Incident source, Incident target)
        {
            target.Defendant = source.Defendant.Clone();
        }

        public static bool IncludeItem(Incident value)
        {
            return value.Defendant != null;
        }
    }
}
