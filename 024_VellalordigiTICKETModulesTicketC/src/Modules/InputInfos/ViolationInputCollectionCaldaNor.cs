/*
 * Extends the Wy violation inputs with a seatbelt checkbox. The short constructor binds the
 * checkbox to "chkSeatbelt" and chains to the full one, which null-checks and stores it. AllInputs
 * adds it after the base inputs.
 */
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    /// <summary>
    /// Pellavel violation inputs plus a seatbelt checkbox.
    /// </summary>
    public class ViolationInputCollectionCaldaNor : ViolationInputCollectionWy
    {
        public const string HAS_SEATBELT_INPUT_NAME = "chkSeatbelt";

        protected override IEnumerable<IInputInfo> AllInputs
        {
            get { return base.AllInputs.Concat(HasSeatbelt); }
        }

        public IInputInfo<bool> HasSeatbelt { get; private set; }

        public ViolationInputCollectionCaldaNor([NotNull] IInputElementsController controller)
            : this(controller, new InputInfo<bool>(controller, HAS_SEATBELT_INPUT_NAME))
        {
        }

        /// <summary>
        /// The base is built from the controller alone; only the seatbelt input can be supplied
        /// from outside.
        /// </summary>
        public ViolationInputCollectionCaldaNor([NotNull] IInputElementsController controller,
            [NotNull] IInputInfo<bool> hasSeatbelt)
            : base(controller)
        {
            // The check runs after the base has been built; once construction succeeds,
            // HasSeatbelt is never null.
            if (hasSeatbelt == null) throw new ArgumentNullException("Parameter: hasSeatbelt");

            HasSeatbelt = hasSeatbelt;
        }
    }
}
