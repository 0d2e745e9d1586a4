using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager.Reissue
{
    /// <summary>
    /// The Pellavel managers' reissue item for this category; it copies what the ticket module's
    /// item copies.
    /// </summary>
    public class PellavelReissueActivity : ReissueActivity
    {
        public PellavelReissueActivity()
        {
        }

        public PellavelReissueActivity(bool defaultSelected)
            : base(defaultSelected)
        {
        }
    }
}
