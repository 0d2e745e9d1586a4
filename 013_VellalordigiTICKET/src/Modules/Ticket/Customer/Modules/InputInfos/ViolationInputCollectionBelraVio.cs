/*
 * Adds a seatbelt checkbox and a statute-lookup input, both bool-valued, to the Pellavel violation
 * input set. The one-argument constructor creates both inputs from the constant control names and
 * forwards to the full constructor. That constructor builds the base set from the controller,
 * rejects null inputs and stores them. AllInputs appends the two after the base inputs.
 */
using System;

using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    /// <summary>
    /// Violation inputs with seatbelt and statute-lookup controls added to the Pellavel set.
    /// </summary>
    public class ViolationInputCollectionBelraVio : 
        ViolationInputCollectionWy
    {
        #region fields
        public const string HAS_SEATBELT_INPUT_NAME = "chkSeatbelt";
        public const string STATUTE_LOOKUP_INPUT_NAME = "btnStatuteLookup";
        #endregion

        #region properties
        protected override System.Collections.Generic.IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                return base.AllInputs.Concat(new IInputInfo[] { HasSeatbelt, StatuteLookup });
            }
        }

        public IInputInfo<bool> HasSeatbelt { get; private set; }

        public IInputInfo<bool> StatuteLookup { get; private set; }
        #endregion

        #region constructors
        public ViolationInputCollectionBelraVio(
            [NotNull] IInputElementsController controller
            )
            : this(
            controller,
            new InputInfo<bool>(controller, HAS_SEATBELT_INPUT_NAME),
            new InputInfo<bool>(controller, STATUTE_LOOKUP_INPUT_NAME)
            )
        {
        }

        /// <summary>
        /// Lets callers pass their own two inputs, while the base set is still created from the
        /// controller alone.
        /// </summary>
        public ViolationInputCollectionBelraVio(
            [NotNull] IInputElementsController controller,
            [NotNull] IInputInfo<bool> hasSeatbelt,
            [NotNull] IInputInfo<bool> statuteLookup
            )
            : base(
            controller
            )
        {
            // Checked after the base constructor has run; either null throws
            // ArgumentNullException, so no object is created with a missing input.
            if (hasSeatbelt == null)
            {
                throw new ArgumentNullException("Parameter: hasSeatbelt");
            }
            
            if (statuteLookup == null)
            {
                throw new ArgumentNullException("Parameter: statuteLookup");
            }

            HasSeatbelt = hasSeatbelt;
            StatuteLookup = statuteLookup;
        }
        #endregion
    }
}
