using System;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.InputInfos
{
    /// <summary>Represents a collection of <see cref="IInputInfo"/> ticket information.</summary>
    public class IncidentInputCollectionZaldaNia : IncidentInputCollection
    {
        /// <summary>The element used for the input for <see cref="IsTwprd"/>.</summary>
        public const String IS_TWPRD_INPUT_NAME = "chkTWPRD";
        /// <summary>The element used for the input for <see cref="IsUrbanDistrict"/>.</summary>
        public const String IS_URBAN_DISTRICT_INPUT_NAME = "chkUrbanDistrict";
        /// <summary>The element used for the input for <see cref="StopType"/>.</summary>
        public const String STOP_TYPE_INPUT_NAME = "ddlStopType";
        public const String ABC = "chkDrugTransaction";
        public const String XYZ = "chkPatDownFriskConducted";
        /// <summary>The element used for the input for <see cref="DefendantNotify"/>.</summary>
        public const String DEFENDANT_NOTIFY_INPUT_NAME = "chkDefendantNotify";

        /// <summary>Gets the racial profile information.</summary>
        /// <value>The racial profile information.</value>
        [NotNull]
        new public RacialProfileInputCollectionZaldaNia RacialProfile => (RacialProfileInputCollectionZaldaNia)base.RacialProfile;

        /// <summary>Gets the <see cref="ViolationInputCollection"/> for this instance.</summary>
        /// <value>The <see cref="ViolationInputCollection"/> for this instance.</value>
        [NotNull]
        new public ViolationInputCollectionZaldaNia Violation => (ViolationInputCollectionZaldaNia)base.Violation;

        /// <summary>
        /// Appends the demo-specific inputs to the base set; Abc and Xyz are not included in this
        /// list.
        /// </summary>
        [NotNull]
        protected override IEnumerable<IInputInfo> AllInputs => base.AllInputs.Concat(IsTwprd, IsUrbanDistrict, StopType, Printing);

        /// <summary>Gets the input information for whether or not this Stop is in a TWPRD location.</summary>
        /// <value>The input information for whether or not this Stop is in a TWPRD location.</value>
        [NotNull]
        public IInputInfo<Boolean> IsTwprd { get; private set; }

        /// <summary>Gets the input information for whether or not this Stop is an urban district.</summary>
        /// <value>The input information for whether or not this Stop is an urban district.</value>
        [NotNull]
        public IInputInfo<Boolean> IsUrbanDistrict { get; private set; }

        [NotNull]
        public IInputInfo<Boolean> Abc { get; private set; }

        [NotNull]
        public IInputInfo<Boolean> Xyz { get; private set; }

        /// <summary>Gets the input information for whether or not the defendant is to be notified.</summary>
        [NotNull]
        public IInputInfo<Boolean> DefendantNotify { get; private set; }

        /// <summary>Gets the stop type.</summary>
        /// <value>The stop type.</value>
        [NotNull]
        public IInputInfo<IParameter> StopType { get; private set; }

        /// <summary>
        /// Builds each demo-specific input from its element name on the same controller.
        /// </summary>
        public IncidentInputCollectionZaldaNia([NotNull] IInputElementsController controller)
                : this(
                    controller,
                    new InputInfo<Boolean>(controller, IS_TWPRD_INPUT_NAME),
                    new InputInfo<Boolean>(controller, IS_URBAN_DISTRICT_INPUT_NAME),
                    new InputInfo<IParameter>(controller, STOP_TYPE_INPUT_NAME),
                    new InputInfo<Boolean>(controller, ABC),
                    new InputInfo<Boolean>(controller, XYZ)
                )
        {
        }

        /// <summary>Initializes a new instance of the <see cref="IncidentInputCollectionZaldaNia"/> class.</summary>
        /// <param name="controller">The <see cref="IInputElementsController"/> that allows for controlling the visual appearance of the UI.</param>
        /// <param name="stopType">The input information associated with the input to identify the type of stop.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="isTwprd"/> is <see langword="null" />.<br />
        /// -or-<br />
        /// <paramref name="isUrbanDistrict"/> is <see langword="null" />.
        /// </exception>
        public IncidentInputCollectionZaldaNia([NotNull] IInputElementsController controller, [NotNull] IInputInfo<Boolean> isTwprd, [NotNull] IInputInfo<Boolean> isUrbanDistrict, [NotNull] IInputInfo<IParameter> stopType, [NotNull] IInputInfo<Boolean> abc, [NotNull] IInputInfo<Boolean> xyz)
            : base(
                controller,
                new DefendantInputCollection(controller),
                new DriverLicenseInputCollection(controller),
                new VehicleInputCollection(controller),

                new DateTimeInputCollection(controller, null, "spnTicketHour", "spnTicketMinute", "calIncidentDate"),
                new InputInfo<IParameter>(controller, "ddlActivity"),
                new InputInfo<String>(controller, "ddlArea"),
                new InputInfo<IParameter>(controller, "ddlHwyType"),
                new AtOrNearInputCollection(controller),
                new InputInfo<Boolean>(controller, "chkIsSeatbelt"),
                new InputInfo<Boolean>(controller, "chkFatality"),
                new InputInfo<Boolean>(controller, "chkPersonalInjury"),
                new InputInfo<Boolean>(controller, "chkPropertyDamage"),
                new InputInfo<Boolean>(controller, "chkRestitution"),
                new InputInfo<String>(controller, "txtIncidentNumber"),
                new InputInfo<String>(controller, "txtIncidentNumber2"),

                new ViolationInputCollectionZaldaNia(controller),
                new DateTimeInputCollection(controller, null, "spnCourtHour", "spnCourtMinute", "clnCourtDate"),
                new InputInfo<IParameter>(controller, "ddlResolution"),

                new PrintingInputCollection(controller),
                new InputInfo<Stream>(controller, "cpxSignature"),
                new ValuelessInputInfo(controller, "btnClearSig"),
                new ValuelessInputInfo(controller, "btnPhoto"),
                new ValuelessInputInfo(controller, "btnFingerPrint"),
                new InputInfo<String>(controller, "txtComments"),
                new InputInfo<String>(controller, "cboEmployer"),
                new ValuelessInputInfo(controller, "btnShowVoiceNotes"),

                new RacialProfileInputCollectionZaldaNia(controller),
                new ValuelessInputInfo(controller, "btnFinished")
            )
        {
            // Only isTwprd and isUrbanDistrict are null-checked here; stopType, abc and xyz are
            // assigned as given, despite their NotNull annotations.
            if (isTwprd == null)
                throw new ArgumentNullException(nameof(isTwprd));
            if (isUrbanDistrict == null)
                throw new ArgumentNullException(nameof(isUrbanDistrict));

            IsTwprd = isTwprd;
            IsUrbanDistrict = isUrbanDistrict;
            StopType = stopType;

            Abc = abc;
            Xyz = xyz;
            DefendantNotify = new InputInfo<Boolean>(controller, DEFENDANT_NOTIFY_INPUT_NAME);
        }
    }
}
