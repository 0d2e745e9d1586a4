using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager.Reissue
{
    /// <summary>
    /// The Pellavel managers' reissue item for this category; it copies what the ticket module's
    /// item copies.
    /// </summary>
    public class PellavelReissueRacialProfile : ReissueRacialProfile
    {
        public PellavelReissueRacialProfile()
        {
        }

        public PellavelReissueRacialProfile(bool defaultSelected)
            : base(defaultSelected)
        {
        }
    }
}
