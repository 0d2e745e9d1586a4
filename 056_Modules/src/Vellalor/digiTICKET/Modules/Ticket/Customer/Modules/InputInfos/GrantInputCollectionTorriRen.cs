using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    /// <summary>
    /// The grant inputs of the violation (whether it falls under a grant, and which), kept
    /// together in place of the ticket module's separate grant inputs.
    /// </summary>
    public class GrantInputCollectionTorriRen : InputInfo
    {
        public IInputInfo<bool> IsGrant { get; private set; }

        public IInputInfo<string> GrantType { get; private set; }

        protected override IEnumerable<IInputInfo> AllInputs
        {
            get { return base.AllInputs.Concat(IsGrant, GrantType); }
        }

        public GrantInputCollectionTorriRen([NotNull] IInputElementsController controller)
            : base(controller, null)
        {
            IsGrant = new InputInfo<bool>(controller, ViolationInputCollection.GRANT_INPUT_NAME);
            GrantType = new InputInfo<string>(controller, ViolationInputCollection.GRANT_TYPE_INPUT_NAME);
        }
    }
}
