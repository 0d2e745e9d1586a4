/*
 * Extends the vehicle input collection with one more string input for a decal number, bound to the
 * element named by the constant. The short constructor builds that input from the controller and
 * passes it to the full constructor. The override of AllInputs appends it after the inherited
 * inputs, so it is included wherever that sequence is used.
 */
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class VehicleInputCollectionPritaNix : VehicleInputCollection
    {
        #region Members

        public new const string DECAL_NUMBER_INPUT_NAME = "txtDecalNumber";

        public new IInputInfo<string> DecalNumber { get; private set; }

        #endregion


        #region C-Tors

        public VehicleInputCollectionPritaNix([NotNull] IInputElementsController controller) :
            this(controller, new InputInfo<string>(controller, DECAL_NUMBER_INPUT_NAME))
        {}

        public VehicleInputCollectionPritaNix([NotNull] IInputElementsController controller,  [NotNull] IInputInfo<string> decalNumber) :
            base(controller)
        {
            // This check runs after base(controller), so a null decal input throws only once the
            // base constructor has finished.
            if (decalNumber == null)
                throw new System.ArgumentNullException(nameof(decalNumber));
            
            DecalNumber = decalNumber;
        }

        #endregion


        #region Functions

        protected override IEnumerable<IInputInfo> AllInputs => base.AllInputs.Concat(new IInputInfo[] { DecalNumber });

        #endregion
    }
}
