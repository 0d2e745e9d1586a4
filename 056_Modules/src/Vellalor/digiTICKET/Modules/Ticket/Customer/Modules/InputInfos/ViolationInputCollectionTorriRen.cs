/*
 * Customer-specific violation input set that replaces the base grant type and grant flag inputs
 * with a separate grant collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class ViolationInputCollectionTorriRen : ViolationInputCollection
    {
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                // Except removes GrantType and IsGrant and also drops duplicate base inputs; the
                // grant collection's inputs are appended last.
                return base.AllInputs.Except(new IInputInfo[] { GrantType, IsGrant }).Concat(Grant);
            }
        }

        private GrantInputCollectionTorriRen _grant;
        
        public GrantInputCollectionTorriRen Grant
        {
            get { return _grant; }
            private set { _grant = value; }
        }

        /// <summary>
        /// Creates a new grant collection on the same controller.
        /// </summary>
        public ViolationInputCollectionTorriRen([NotNull] IInputElementsController controller) :
            this(controller, new GrantInputCollectionTorriRen(controller))
        {
            
        }

        public ViolationInputCollectionTorriRen([NotNull] IInputElementsController controller, [NotNull] GrantInputCollectionTorriRen grant) :
            base(controller)
        {
            // The base constructor has already run by the time a null grant is rejected here.
            if (grant == null)
            {
                throw new ArgumentNullException("grant");
            }

            Grant = grant;
        }
    }
}
