/*
 * Assembles the CaldaNor incident form inputs on top of IncidentInputCollectionWy. The short
 * constructor builds the CaldaNor defendant and violation collections and the plain inputs, then
 * chains to the full constructor. The full constructor passes eleven arguments to the base and
 * then null-checks and stores county, the secondary-address checkbox and the secondary-address
 * state. The Violation and Defendant properties hide the base ones and cast the stored collections
 * back to their CaldaNor types. AllInputs adds the three new inputs after the base sequence.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    /// <summary>
    /// Pellavel incident inputs plus county and secondary-address fields. The defendant and
    /// violation collections are the CaldaNor versions.
    /// </summary>
    public class IncidentInputCollectionCaldaNor : IncidentInputCollectionWy
    {
        public const string COUNTY_INPUT_NAME = "ddlCounty";
        public const string SECONDARY_ADDRESS_CHECKBOX_INPUT_NAME = "chkDefendantSecondaryAddress";
        /// <summary>
        /// This is the same control name the CaldaNor defendant collection uses for its
        /// secondary-address state, so both inputs bind to "ddlSecondaryState".
        /// </summary>
        public const string SECONDARY_ADDRESS_STATE_INPUT_NAME = "ddlSecondaryState";

        /// <summary>
        /// This cast only holds because both constructors take a ViolationInputCollectionCaldaNor. A
        /// base collection built any other way would throw here.
        /// </summary>
        public new ViolationInputCollectionCaldaNor Violation
        {
            // Because this property hides the base one and does not override it, a caller holding
            // an IncidentInputCollectionWy reference gets the base-typed property, not this one.
            get { return (ViolationInputCollectionCaldaNor)base.Violation; }
        }

        /// <summary>
        /// Same rule as Violation: the constructors only accept DefendantInputCollectionCaldaNor,
        /// which keeps this cast valid.
        /// </summary>
        public new DefendantInputCollectionCaldaNor Defendant
        {
            get { return (DefendantInputCollectionCaldaNor)base.Defendant; }
        }

        /// <summary>
        /// The base inputs come first, followed by county, the secondary-address checkbox and the
        /// secondary-address state.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get { return base.AllInputs.Concat(County, SecondaryAddressCheckbox, SecondaryAddressState); }
        }

        public IInputInfo<IParameter> County { get; private set; }

        public IInputInfo<bool> SecondaryAddressCheckbox { get; private set; }

        public IInputInfo<IParameter> SecondaryAddressState { get; private set; }

        /// <summary>
        /// Builds every collection from the same controller, so all inputs bind through a single
        /// controller.
        /// </summary>
        public IncidentInputCollectionCaldaNor([NotNull] IInputElementsController controller)
            : this(
                controller, new DefendantInputCollectionCaldaNor(controller), new DriverLicenseInputCollection(controller),
                new VehicleInputCollection(controller), new ViolationInputCollectionCaldaNor(controller),
                new RacialProfileInputCollection(controller), new InputInfo<IParameter>(controller, "ddlCourtType"),
                new InputInfo<string>(controller, "txtChemTestValue"),
                new InputInfo<IParameter>(controller, "ddlChemTest"), new CommVehInputCollectionWy(controller),
                new InputInfo<string>(controller, "txtGFLic"), new InputInfo<IParameter>(controller, COUNTY_INPUT_NAME),
                new InputInfo<bool>(controller, SECONDARY_ADDRESS_CHECKBOX_INPUT_NAME),
                new InputInfo<IParameter>(controller, SECONDARY_ADDRESS_STATE_INPUT_NAME))
        {
        }

        /// <summary>
        /// Callers can supply their own inputs here. courtType must be the concrete
        /// InputInfo&lt;IParameter&gt;, not the interface. defendant and violation must be the
        /// CaldaNor types.
        /// </summary>
        public IncidentInputCollectionCaldaNor([NotNull] IInputElementsController controller,
            [NotNull] DefendantInputCollectionCaldaNor defendant,
            [NotNull] DriverLicenseInputCollection driverLicense, [NotNull] VehicleInputCollection vehicle,
            [NotNull] ViolationInputCollectionCaldaNor violation, [NotNull] RacialProfileInputCollection racialProfile,
            [NotNull] InputInfo<IParameter> courtType, [NotNull] IInputInfo<string> chemTestValue,
            [NotNull] IInputInfo<IParameter> chemTestType, [NotNull] CommVehInputCollectionWy commVeh,
            [NotNull] IInputInfo<string> commGfLic, [NotNull] IInputInfo<IParameter> county,
            [NotNull] IInputInfo<bool> secondaryAddressCheckbox, [NotNull] IInputInfo<IParameter> secondaryAddressState)
            : base(
                controller, defendant, driverLicense, vehicle, violation, racialProfile, courtType, chemTestValue,
                chemTestType, commVeh,
                commGfLic)
        {
            // The base constructor has already run when these checks fail.
            if (county == null) throw new ArgumentNullException("Argument: county");
            if (secondaryAddressCheckbox == null) throw new ArgumentNullException("Argument: secondaryAddressCheckbox");
            if (secondaryAddressState == null) throw new ArgumentNullException("Argument: secondaryAddressState");

            // The setters are private, so these three inputs never change after construction.
            County = county;
            SecondaryAddressCheckbox = secondaryAddressCheckbox;
            SecondaryAddressState = secondaryAddressState;
        }
    }
}
