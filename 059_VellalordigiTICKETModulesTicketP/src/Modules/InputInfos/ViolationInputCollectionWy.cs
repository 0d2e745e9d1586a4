/*
 * Extends the violation inputs with three more: a must-appear check box, a speed-zone selection
 * and an ordinance-type selection. The short constructor creates them from the name constants and
 * passes them to the long one, which checks them for null and stores them. AllInputs appends them
 * after the base violation inputs.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos
{
    /// <summary>
    /// A collection of inputs related to the violation of a citation.
    /// </summary>
    public class ViolationInputCollectionWy : ViolationInputCollection
    {
        #region CONSTANTS

        public const string MUST_APPEAR_CHECKBOX_INPUT_NAME = "chkMustAppear";
        public const string SPEED_ZONE_INPUT_NAME = "ddlSpeedingZone";
        public const string ORDINANCE_TYPE_INPUT_NAME = "ddlOrdinanceType";

        #endregion

        #region PROPERTIES

        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                return base.AllInputs.Concat(
                    SpeedZone,
                    IsMustAppear,
                    OrdinanceType);
            }
        }

        public IInputInfo<bool> IsMustAppear { get; private set; }

        public IInputInfo<IParameter> SpeedZone { get; private set; }

        public IInputInfo<IParameter> OrdinanceType { get; private set; }



        #endregion

        /// <summary>
        /// Argument order is ordinance type, must-appear, speed zone. The two parameter-valued
        /// inputs share a type, so swapping them would compile but give each property the other
        /// element.
        /// </summary>
        public ViolationInputCollectionWy([NotNull] IInputElementsController controller)
            : this(controller, new InputInfo<IParameter>(controller, ORDINANCE_TYPE_INPUT_NAME), new InputInfo<bool>(controller, MUST_APPEAR_CHECKBOX_INPUT_NAME), new InputInfo<IParameter>(controller, SPEED_ZONE_INPUT_NAME))
        {
        }

        /// <summary>
        /// Unlike the commercial-vehicle collection, a null here raises ArgumentNullException; the
        /// check runs only after the base constructor has already run with the controller.
        /// </summary>
        public ViolationInputCollectionWy([NotNull] IInputElementsController controller, [NotNull] IInputInfo<IParameter> ordinanceType, [NotNull] IInputInfo<bool> isMustAppear, [NotNull] IInputInfo<IParameter> speedZone) : base(controller)
        {
            if (isMustAppear == null) throw new ArgumentNullException("isMustAppear");
            if (speedZone == null) throw new ArgumentNullException("speedZone");
            if (ordinanceType == null) throw new ArgumentNullException("ordinanceType");

            IsMustAppear = isMustAppear;
            SpeedZone = speedZone;
            OrdinanceType = ordinanceType;
        }
    }
}
