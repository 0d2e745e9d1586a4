using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class IncidentInputCollectionBelraVio 
        : IncidentInputCollectionWy
    {
        #region properties
        /// <summary>
        /// Re-exposes the base violation inputs under the Pellavel collection type so callers here
        /// get that type without a cast.
        /// </summary>
        public new ViolationInputCollectionWy Violation
        {
            get
            {
                return base.Violation;
            }
        }
        #endregion

        #region constructors
        public IncidentInputCollectionBelraVio(
            [NotNull] IInputElementsController controller
            )
            : base(
            controller
            )
        {
        }

        #endregion
    }
}
