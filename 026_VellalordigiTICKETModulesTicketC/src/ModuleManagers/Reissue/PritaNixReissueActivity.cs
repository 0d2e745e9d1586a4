using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers.Reissue
{
    internal class PritaNixReissueActivity : ReissueItemBase<Incident>
    {
        /// <summary>
        /// Gets the text shown to the user.
        /// </summary>
        protected override string Text { get { return "Activity"; } }

        /// <summary>
        /// Creates a new instance of <see cref="PritaNixReissueActivity"/>.
        /// </summary>
        public PritaNixReissueActivity()
        {

        }

        /// <summary>
        /// Creates a new instance of <see cref="PritaNixReissueActivity"/>.
        /// </summary>
        /// <param name="defaultSelected">Whether this item should be selected by default.</param>
        public PritaNixReissueActivity(bool defaultSelected) : base(defaultSelected)
        {
        }

        protected override void Reissue(Incident source, Incident target)
        {
            // Only the first ticket's school-zone flag is copied; both incidents must hold at
            // least one ticket or the index throws.
            target.Tickets[0].IsSchoolZone = source.Tickets[0].IsSchoolZone;
        }

        /// <summary>
        /// Every incident is offered for this reissue item, whatever its content.
        /// </summary>
        public static bool IncludeItem(Incident value)
        {
            return true;
        }
    }
}
